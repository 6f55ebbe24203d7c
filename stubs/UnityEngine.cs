// a plain stand-in for the unity engine: only the members that CharacterControls uses,
// plus the player loop, input and a plain physics step
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum KeyCode { Escape }

public struct Vector3(float x, float y, float z) {
    public float x = x, y = y, z = z;
    public static Vector3 zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    // a critically damped spring
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
        float omega = 2 / smoothTime, decay = MathF.Exp(-omega * Time.deltaTime);
        Vector3 change = current + target * -1, spring = (currentVelocity + change * omega) * Time.deltaTime;
        currentVelocity = (currentVelocity + spring * -omega) * decay;
        return target + (change + spring) * decay;
    }
}

public struct Color(float r, float g, float b, float a) {
    public float r = r, g = g, b = b, a = a;
}

public struct Color32 {
    public byte r, g, b, a;
    public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
}

public struct LayerMask {
    public int value;
}

public static class Mathf {
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time {
    /// <summary>
    /// Time.deltaTime is a fixed 0.02 here, and Frame runs exactly one FixedUpdate per Update. In
    /// Unity, deltaTime in Update follows the real frame time, and FixedUpdate may run zero or
    /// several times in a frame.
    /// </summary>
    public const float deltaTime = 0.02f;
    public static int frameCount;
}

// set by the host: buttons and axes held, keys pressed this frame
public static class Input {
    public static Dictionary<string, float> axes = new();
    public static HashSet<KeyCode> keysDown = new();
    public static bool GetButton(string name) => GetAxis(name) != 0;
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public class Transform {
    public Vector3 position;
}

public class GameObject {
    public string tag;
    public int layer;
    public Transform transform = new();
    /// <summary>
    /// A missing component throws here from First, whereas Unity's GetComponent returns null.
    /// </summary>
    public T GetComponent<T>() => PlayerLoop.components.Where(c => c.gameObject == this).OfType<T>().First();
    public T AddComponent<T>() where T : Component, new() {
        var component = new T { gameObject = this };
        PlayerLoop.components.Add(component);
        return component;
    }
}

public class Component {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Sprite {
    public string name;
}

public class SpriteRenderer : Component {
    public Sprite sprite;
    public bool flipX;
}

public class AudioSource : Component {
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Camera : Component {
    public static Camera main;
    public Color backgroundColor;
}

public class Rigidbody2D : Component {
    public Vector3 velocity;
}

public class Collider2D : Component {
    public Vector3 min, max;
}

public static class Physics2D {
    public static Collider2D[] OverlapCircleAll(Vector3 point, float radius, LayerMask layerMask) {
        return PlayerLoop.components.OfType<Collider2D>().Where(box => (layerMask.value & 1 << box.gameObject.layer) != 0
            && Math.Pow(point.x - Math.Clamp(point.x, box.min.x, box.max.x), 2) + Math.Pow(point.y - Math.Clamp(point.y, box.min.y, box.max.y), 2) <= radius * radius).ToArray();
    }

    // gravity and velocity; a body that comes down on a box stands on it
    public static void Step() {
        foreach (var body in PlayerLoop.components.OfType<Rigidbody2D>()) {
            body.velocity.y -= 9.81f * Time.deltaTime;
            Vector3 from = body.transform.position, to = from + body.velocity * Time.deltaTime;
            foreach (var box in PlayerLoop.components.OfType<Collider2D>())
                if (from.y >= box.max.y && to.y < box.max.y && box.min.x <= to.x && to.x <= box.max.x) {
                    to.y = box.max.y;
                    body.velocity.y = 0;
                }
            body.transform.position = to;
        }
    }
}

public class WaitForSeconds(float seconds) {
    public float seconds = seconds;
}

public class Coroutine {
    public IEnumerator routine;
    public int due;
}

public class MonoBehaviour : Component {
    public static void print(object message) => Console.WriteLine(message);

    public Coroutine StartCoroutine(IEnumerator routine) {
        var coroutine = new Coroutine { routine = routine };
        PlayerLoop.coroutines.Add(coroutine);
        PlayerLoop.Resume(coroutine);
        return coroutine;
    }

    public void StopCoroutine(Coroutine coroutine) => PlayerLoop.coroutines.Remove(coroutine);
}

// start, then each frame: fixed update, physics, update, coroutines; by name
public static class PlayerLoop {
    public static List<Component> components = new();
    public static List<Coroutine> coroutines = new();

    public static void Frame() {
        if (Time.frameCount == 0)
            Call("Start");
        Time.frameCount++;
        Call("FixedUpdate");
        Physics2D.Step();
        Call("Update");
        foreach (var coroutine in coroutines.ToList())
            if (coroutine.due <= Time.frameCount && coroutines.Contains(coroutine))
                Resume(coroutine);
        Input.keysDown.Clear();
    }

    public static void Resume(Coroutine coroutine) {
        if (!coroutine.routine.MoveNext())
            coroutines.Remove(coroutine);
        else
            coroutine.due = Time.frameCount + (coroutine.routine.Current is WaitForSeconds wait ? (int)MathF.Round(wait.seconds / Time.deltaTime) : 1);
    }

    static void Call(string name) {
        foreach (var behaviour in components.OfType<MonoBehaviour>())
            behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }
}
