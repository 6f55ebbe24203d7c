using System;
using UnityEngine;
using UnityEngine.UI;

// the engine's and the scene's part: the crater, and frames for each input line
public static class Program {
    public static CharacterControls controls;

    public static void Scene() {
        PlayerLoop.components.Clear();
        PlayerLoop.coroutines.Clear();
        Time.frameCount = 0;
        Camera.main = new GameObject().AddComponent<Camera>();
        var player = new GameObject();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        controls = player.AddComponent<CharacterControls>();
        (controls.fuelTextObject = new GameObject()).AddComponent<Text>();
        (controls.alertTextObject = new GameObject()).AddComponent<Text>();
        controls.GroundCheck = player.transform;
        // Bit 8 matches the layer 8 that Ground gives every box, since OverlapCircleAll tests the
        // mask against 1 << layer.
        controls.geometry.value = 1 << 8;
        controls.jet = player.AddComponent<AudioSource>();
        controls.normal = new Sprite { name = "normal" };
        controls.thrust = new Sprite { name = "thrust" };
        controls.ragdoll = new Sprite { name = "ragdoll" };
        controls.BackGroundColor = new Color32 { r = 60, g = 30, a = 255 };
        controls.SkyColor = new Color32 { b = 255, a = 255 };
        controls.jumpPower = 25;
        controls.movementSpeed = 5;
        // the floor, a slope beside the spawn point, and a ledge every 6 up to 140
        Ground(-30, 30, -4, "Flat");
        Ground(3.5f, 4.5f, -3.5f, null);
        for (int i = 1; i <= 24; i++)
            Ground(-0.8f, 2.2f, 6 * i - 4, "Flat");
    }

    /// <summary>
    /// Each box is one unit tall, so Ground(-30, 30, -4, ...) spans y -5 to -4, and the physics
    /// step lands bodies only on a box's top edge.
    /// </summary>
    static void Ground(float left, float right, float top, string tag) {
        var box = new GameObject { tag = tag, layer = 8 }.AddComponent<Collider2D>();
        box.min = new Vector3(left, top - 1, 0);
        box.max = new Vector3(right, top, 0);
    }

    // <frames> [Jump] [Left|Right] [Esc]: what a player sees after them
    public static string Play(string line) {
        Input.axes["Jump"] = line.Contains("Jump") ? 1 : 0;
        Input.axes["Horizontal"] = line.Contains("Right") ? 1 : line.Contains("Left") ? -1 : 0;
        if (line.Contains("Esc"))
            Input.keysDown.Add(KeyCode.Escape);
        for (int i = int.Parse(line.Split(' ')[0]); i > 0; i--)
            PlayerLoop.Frame();
        var position = controls.transform.position;
        var renderer = controls._spirteRenderer;
        var alert = controls.alertTextObject.GetComponent<Text>();
        return $"x {position.x:0.00} y {position.y:0.00} | {controls.fuelTextObject.GetComponent<Text>().text} | {renderer.sprite?.name}"
            + $" facing {(renderer.flipX ? "left" : "right")} | jet {(controls.jet.isPlaying ? "on" : "off")} | camera y {Camera.main.transform.position.y}"
            + $" {(Camera.main.backgroundColor.Equals((Color)controls.SkyColor) ? "sky" : "crater")} | alert \"{alert.text}\" {alert.color.a:0.00}";
    }

    public static void Main() {
        Scene();
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Play(line));
    }
}
