/*
 * A Unity 2D player controller for a jetpack climb. Each physics step classifies the ground under
 * the player, spends or refills fuel and eases the rigidbody toward a target velocity. Each frame
 * moves the camera one screen at a time, checks the win height, handles Escape and picks the
 * sprite. The standingOn string written by checkGround is read by both loops, and Reset must run
 * after Start caches the components it uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterControls : MonoBehaviour {
    /// <summary>
    /// Counts consecutive physics steps spent in "Air"; sideways steering only starts after 10.
    /// </summary>
    private int airTime;
    private float fuel;
    private int timeSinceLastBoost; // time since last boosting on flat ground
    public GameObject fuelTextObject;
    public GameObject alertTextObject;
    private Text fuelText;
    private Text alertText;
    public Color32 BackGroundColor;
    public Color32 SkyColor;

    // movement
    public float movementSpeed = 1F;
    public float jumpPower = 1F;

    private float movementSmoothing = .7F;
    private Vector3 velocity = Vector3.zero;
    public SpriteRenderer _spirteRenderer;
    public Sprite normal;
    public Sprite thrust;
    public Sprite ragdoll;
    public float maxFuel = 10;
    private Camera _camera;
    private Rigidbody2D _rigidbody;
    private string standingOn;
    public Transform GroundCheck;
    public LayerMask geometry;
    public AudioSource jet;
    private bool won;
    private Coroutine alertRoutine;

    // ground checks
    private void checkGround() {
        // Any geometry inside this 0.35-radius circle counts as contact.
        var colliders = Physics2D.OverlapCircleAll(GroundCheck.position, 0.35f, geometry);
        if (colliders == null || colliders.Length == 0) {
            // Leaving a slope yields "Falling", which persists until contact again, and thrust
            // requires "Air" or "Flat", so a player sliding off a slope cannot boost mid-fall.
            if (standingOn == "Falling" || standingOn == "Slope") {
                standingOn = "Falling";
            } else {
                standingOn = "Air";
            }
            return;
        }
        // Contact defaults to "Slope"; one overlapping collider tagged Flat is enough to override
        // it.
        standingOn = "Slope";
        foreach (var collider in colliders) {
            if (collider.gameObject.tag == "Flat") {
                standingOn = collider.gameObject.tag;
            }
        }
    }

    private Vector3 spawn = new Vector3(0.68f, -3.995024f, 0);

    private IEnumerator Alert(string message) {
        alertText.text = message;
        alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, 0);
        while (alertText.color.a < 1.0f) {
            // Alpha rises by deltaTime each frame, so the fade-in takes about 1 second, followed
            // by a 4 second hold and a 1 second fade-out.
            alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, alertText.color.a + (Time.deltaTime / 1f));
            yield return null;
        }
        yield return new WaitForSeconds(4);
        while (alertText.color.a > 0.0f) {
            alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, alertText.color.a - (Time.deltaTime / 1f));
            yield return null;
        }
        alertText.text = "";
    }
    private IEnumerator EndGame() {
        won = true;
        StartCoroutine(Alert("Made It"));
        inputEnabled = false;
        // The alert needs about 6 seconds to fade in, hold and fade out, so after 7 seconds its
        // text has been cleared before the prompt replaces it.
        yield return new WaitForSeconds(7);
        alertText.text = "Press Esc To Go Back";
        while (alertText.color.a < 1.0f) {
            alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, alertText.color.a + (Time.deltaTime / 1f));
            yield return null;
        }
    }
    private void Reset() {
        fuel = maxFuel;
        // Stops a previous alert so two fades do not fight over the same alpha.
        if (alertRoutine != null)
            StopCoroutine(alertRoutine);
        alertRoutine = StartCoroutine(Alert("Escape The Crater"));
        _rigidbody.transform.position = spawn;
        _spirteRenderer.flipX = true;
        _rigidbody.velocity = new Vector3(0, 0, 0);
        inputEnabled = true;
        won = false;
    }
    private bool inputEnabled = true;
    void Start() {
        _camera = Camera.main;
        _spirteRenderer = GetComponent<SpriteRenderer>();
        _rigidbody = GetComponent<Rigidbody2D>();
        fuelText = fuelTextObject.GetComponent<Text>();
        alertText = alertTextObject.GetComponent<Text>();
        print(":)");
        _camera.transform.position = new Vector3(0, 0.5f, -10);
        Reset();
    }
    void FixedUpdate() {
        checkGround();
        float verticalMove = 0;
        float horizontalMove = 0;
        if (inputEnabled) {
            // Each thrust step costs 0.25, so a full tank of 10 lasts 40 physics steps.
            if (Input.GetButton("Jump") && fuel > 0 && (standingOn == "Air" || standingOn == "Flat")) {
                verticalMove = 1;
                fuel = fuel - 0.25f;
                timeSinceLastBoost = 0;
                _spirteRenderer.sprite = thrust;
                // play a boost sound
                if (!jet.isPlaying)
                    jet.Play();
            } else {
                jet.Stop();
                // Refuelling waits on this counter, which only grows while idle on flat ground, so
                // the player must rest for more than 30 steps before fuel returns.
                if (standingOn == "Flat")
                    timeSinceLastBoost++;
                if (standingOn != "Falling" && standingOn != "Slope")
                    _spirteRenderer.sprite = normal;
            }
            // just air time
            if (standingOn == "Air") {
                airTime++;
                if (airTime > 10 && standingOn == "Air")
                    horizontalMove = Input.GetAxis("Horizontal");
            } else
                airTime = 0;
        }
        // refuelling time
        if (timeSinceLastBoost > 30 && fuel < maxFuel && standingOn == "Flat") // this is the amount of time-steps since have jumped (at least to remove a swooping, early jog like in mario kart)
            fuel = fuel + 0.25f;
        // update all GUI
        fuelText.text = "Fuel " + (fuel/maxFuel*100).ToString() + "%";

        // Vertical target is jumpPower while thrusting, otherwise 0; horizontal is non-zero only
        // after the airtime delay.
        Vector3 targetVelocity = new Vector3(horizontalMove * movementSpeed, verticalMove * jumpPower, 0);
        // SmoothDamp eases both axes over roughly 0.7 seconds, so a zero target also damps
        // existing motion rather than stopping it at once.
        _rigidbody.velocity = Vector3.SmoothDamp(_rigidbody.velocity, targetVelocity, ref velocity, movementSmoothing);
    }

    void Update() {
        // The camera snaps 12 units whenever the player is more than 6 units from its centre.
        // Example: starting at y 0.5, a player at y 6.6 moves the camera to 12.5.
        if (_camera.transform.position.y + 6 < _rigidbody.transform.position.y) {
            _camera.transform.position += new Vector3(0, 12, 0);
        } else if (_camera.transform.position.y - 6 > _rigidbody.transform.position.y) {
            _camera.transform.position += new Vector3(0, -12, 0);
        }
        // 144.5 is 0.5 plus twelve 12-unit screens, so the sky colour appears from the thirteenth
        // screen up.
        if (_camera.transform.position.y >= 144.5)
            _camera.backgroundColor = SkyColor;
        else
            _camera.backgroundColor = BackGroundColor;

        // win :)
        if (Mathf.Abs(_rigidbody.transform.position.y) > 139.8 && standingOn == "Flat" && !won)
            StartCoroutine(EndGame());

        // reset
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Reset();
        }

        // make sprite face right/left
        if (standingOn == "Slope" || standingOn == "Falling") {
            // While sliding or falling, facing follows velocity and the ragdoll sprite shows
            // instead of following input.
            if (_rigidbody.velocity.x < -0.0f)
                _spirteRenderer.flipX = true;
            else if (_rigidbody.velocity.x > 0.0f)
                _spirteRenderer.flipX = false;
            _spirteRenderer.sprite = ragdoll;
        } else if (inputEnabled) {
            if (Input.GetAxis("Horizontal") < -0.0f)
                _spirteRenderer.flipX = true;
            else if (Input.GetAxis("Horizontal") > 0.0f)
                _spirteRenderer.flipX = false;
        }
    }
}
