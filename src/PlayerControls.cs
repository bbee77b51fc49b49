/*
 * Turns mouse, touch, keyboard or gamepad input into a target position and a fire state for the
 * Player on the same object. Start configures the device, borders, camera and axes, waits half a
 * second, then takes the current position as the target and sets ready. Each Update, the branch
 * for controlDevice moves movingPosition inside the borders and sends a fire state (0 idle, 1
 * pressed, 2 held, 3 released) to Player.DoWeapon. FixedUpdate then drives the Rigidbody2D toward
 * that target. borders[0] is the lower-left corner and borders[1] the upper-right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InControl;

public class PlayerControls : MonoBehaviour
{
    public int playerNr = 1;
    public LayerMask layerMask;

    Camera camera;
    GameConfig gameConfig;

    public ControlDevice controlDevice;

    [Header("Device")]
    public curDevice curDevice;

    [Header("Axis and Fire")]
    public string xAxis = "Horizontal";
    public string yAxis = "Vertical";
    public string fireKey = "FireKeyboard";

    public InputDevice device;

    [Header("Movement")]
    public Vector2 movingPosition;
    Vector2 velocity;
    Vector2 moveRef;
    public Vector2 smoothing;

    public float speed;

    Vector2 lastPositionTouch;
    bool relativeTouch = true;
    bool touched;

    [Header("2D")]
    public bool onlyHorizontal;
    public Transform fixedY;

    [Header("Restrictions")]
    Transform[] borders = new Transform[2];

    [Header("Player")]
    public Transform playerObject;
    Player playerScript;
    public Rigidbody2D playerRB;

    [Header("Abstand zum Finger")]
    public float yPadding;

    [Header("Wait On Start")]
    public bool ready;

    [Header("angle")]
    public float angle;

    public void Awake()
    {
        playerObject = gameObject.transform;
        playerScript = gameObject.GetComponent<Player>();
        playerRB = gameObject.GetComponent<Rigidbody2D>();
        gameConfig = GameConfig.instance;
    }

    public IEnumerator Start()
    {
        relativeTouch = GlobalConfig.instance.relativeTouch;
        controlDevice = DeviceManager.instance.controlDevice;

        SetDevice();
        SetBorders();
        SetCamera();
        SetAxis();
        // Movement and firing stay off until ready is set after this delay.
        yield return new WaitForSeconds(.5f);
        movingPosition = transform.position;
        ready = true;
        yield break;
    }

    void Update()
    {
        if (!ready) return;

        if (playerObject == false) return;

        if (controlDevice == ControlDevice.Mouse)
        {
            MouseControls();
            float x = Input.GetAxis("mouse x");
            Tilt(x);
        }
        else
        if (controlDevice == ControlDevice.Touch)
        {
            TouchControls();
        }
        else
        if (controlDevice == ControlDevice.Keyboard)
        {
            KeyboardAndJoystickControls();
        }
        else
        if (controlDevice == ControlDevice.Gamepad)
        {
            JoystickControls();
        }
    }

    /// <summary>
    /// Banks the object about the y axis. Input of 1 or more eases angle toward -45 by 2 degrees
    /// per call, -1 or less eases it toward 45, and anything between returns it to 0 by 5. From 0,
    /// full right input reaches -45 after 23 calls.
    /// </summary>
    void Tilt(float x)
    {
        if(x>=1)
        {
            angle = Mathf.MoveTowards(angle, -45, 2f);
        }
        else
        if(x<= -1)
        {
            angle = Mathf.MoveTowards(angle, 45, 2);
        }
        else
        {
            angle = Mathf.MoveTowards(angle, 0, 5);
        }

        transform.rotation = Quaternion.Euler(0,angle,0);
    }

    private void FixedUpdate()
    {
        // Nothing moves while the game is paused or before Start finishes; the velocity is not
        // updated here in those cases.
        if (gameConfig.gamePaused) return;
        if (!ready) return;

        MovePlayer();
    }

    void SetDevice()
    {
        if (DeviceManager.instance == null)
        {
            return;
        }
        curDevice = DeviceManager.instance.device;

        // Touch input gets a 3-unit offset above the finger for absolute positioning.
        if (controlDevice == ControlDevice.Touch) yPadding = 3f;
    }

    void SetBorders()
    {
        borders[0] = GameConfig.instance.borders[0];
        borders[1] = GameConfig.instance.borders[1];

        fixedY = GameConfig.instance.fixedYPosition;
    }

    void SetAxis()
    {
        if (controlDevice == ControlDevice.Gamepad)
        {
            if (playerNr == 1)
            {
                xAxis = "Joystick1Horizontal";
                yAxis = "Joystick1Vertical";
                fireKey = "FireJoystick1";
                // Player 1 always takes the first InControl device.
                device = InputManager.Devices[0];

            }
            else
            if (playerNr == 2)
            {
                xAxis = "Joystick2Horizontal";
                yAxis = "Joystick2Vertical";
                fireKey = "FireJoystick2";
                // If player 1 already holds the first device, player 2 takes the second.
                if (gameConfig.player.GetComponent<PlayerControls>().device == InputManager.Devices[0])
                {
                    device = InputManager.Devices[1];
                }
                else
                {
                    device = InputManager.Devices[0];
                }
            }
        }
    }

    void SetCamera()
    {
        camera = GameConfig.instance.gameCamera;
    }

    void MouseControls()
    {
        float x = Input.GetAxis("mouse x");
        float y = Input.GetAxis("mouse y");

        float curX = movingPosition.x;
        float curY = movingPosition.y;

        // Each axis steps toward the matching border by 0.1 times its magnitude. For example, x =
        // -2 moves up to 0.2 units left, and MoveTowards never passes the border.
        if (x < 0)
        {
            curX = Mathf.MoveTowards(curX, borders[0].position.x, .1f * -x);
        }
        else
        if(x>0)
        {
            curX = Mathf.MoveTowards(curX, borders[1].position.x, .1f * x);
        }

        if (y < 0)
        {
            curY = Mathf.MoveTowards(curY, borders[0].position.y, .1f * -y);
        }
        else
        if (y > 0)
        {
            curY = Mathf.MoveTowards(curY, borders[1].position.y, .1f * y);
        }

        // The y value is passed through GameConfig.MoveAccordingToSpeed before clamping.
        curY = gameConfig.MoveAccordingToSpeed(curY);

        Vector2 newPos = CheckBorders(new Vector2(curX, curY));

        // SmoothDamp eases movingPosition toward the clamped point per axis. The smooth time is
        // smoothing times deltaTime, and the velocity is kept in moveRef.
        movingPosition = new Vector2(Mathf.SmoothDamp(movingPosition.x, newPos.x, ref moveRef.x, smoothing.x * Time.deltaTime), Mathf.SmoothDamp(movingPosition.y, newPos.y, ref moveRef.y, smoothing.y * Time.deltaTime));

        // The press frame reports 1, not 2, because the checks run in this order. With no button
        // activity, 0 is sent every frame.
        if (Input.GetMouseButtonDown(0))
        {
            playerScript.DoWeapon(1);
        }
        else
        if (Input.GetMouseButton(0))
        {
            playerScript.DoWeapon(2);
        }
        else
        if (Input.GetMouseButtonUp(0))
        {
            playerScript.DoWeapon(3);
        }
        else
        {
            playerScript.DoWeapon(0);
        }

        if (Input.GetMouseButtonDown(1))
        {
        }
    }

    void TouchControls()
    {

        int state = 0;

        // With no touch, the target keeps its place apart from the speed adjustment on y. Relative
        // tracking resets, so the next touch starts with a zero delta.
        if (Input.touchCount == 0)
        {
            float curY = movingPosition.y;
            float curX = movingPosition.x;

            curY = gameConfig.MoveAccordingToSpeed(curY);

            movingPosition = CheckBorders(new Vector2(curX, curY));
            lastPositionTouch = Vector2.zero;
            touched = false;

            playerScript.DoWeapon(state);

            Tilt(0);
        }
        else
        {
            Touch touch = Input.GetTouch(0);

            // deltaPosition is in pixels, so a swipe of at least one pixel per frame counts as
            // full tilt input.
            Tilt(touch.deltaPosition.x);

            // A zero-direction raycast acts as a point test at the touch. Touches that are not on
            // a touchControlArea collider neither move the player nor fire.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero, Mathf.Infinity);

            if (hit.collider == null) return;
            if (hit.collider.tag != "touchControlArea") return;

            // Canceled and Ended both count as a release; Moved and Stationary both count as held.
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    state = 1;
                    break;
                case TouchPhase.Canceled:
                    state = 3;
                    break;
                case TouchPhase.Ended:
                    state = 3;
                    break;
                case TouchPhase.Moved:
                    state = 2;
                    break;
                case TouchPhase.Stationary:
                    state = 2;
                    break;
                default:
                    state = 0;
                    break;
            }

            TouchCheckPosition(state, hit, touch);
            playerScript.DoWeapon(state);
            // Near the bottom edge, under 100 pixels, the finger offset shrinks: a pointer at y =
            // 50 gives 50 / 100 * 3 + 2 = 3.5 instead of 5. The new offset applies from the next
            // frame, because the position was already computed above.
            if(touch.position.y < 100)
            {
                yPadding = Input.mousePosition.y/ 100 * 3f + 2f;
            }
            else
            {
                yPadding = 5f;
            }  
        }
    }

    void TouchCheckPosition(int state, RaycastHit2D hit, Touch curTouch)
    {
        Vector2 newPos = new Vector2();

        // Relative mode adds the finger's world movement since the last frame to the target. The
        // first frame of a touch adds nothing, because touched is still false.
        if (relativeTouch)
        {
            Vector2 curPos = camera.ScreenToWorldPoint(curTouch.position);

            newPos = movingPosition + GetDeltaTouchPos(curPos);

            touched = true;
            lastPositionTouch = curPos;
        }
        else
        {
            // Absolute mode puts the target under the finger, raised by yPadding.
            newPos = camera.ScreenToWorldPoint(curTouch.position);
            newPos += new Vector2(0, yPadding);
        }

        newPos = CheckBorders(newPos);

        movingPosition = new Vector2(Mathf.SmoothDamp(movingPosition.x, newPos.x, ref moveRef.x, smoothing.x * Time.deltaTime), Mathf.SmoothDamp(movingPosition.y, newPos.y, ref moveRef.y, smoothing.y * Time.deltaTime));
    }

    Vector2 GetDeltaTouchPos(Vector2 current)
    {
        if (!touched) return Vector2.zero;
        return current - lastPositionTouch;
    }

    void KeyboardAndJoystickControls()
    {
        float x = Input.GetAxis(xAxis);
        float y = Input.GetAxis(yAxis);

        float curX = movingPosition.x;
        float curY = movingPosition.y;

        // Same stepping as the mouse, but 0.4 per unit of axis and without SmoothDamp, so the
        // clamped point becomes the target directly.
        if (x < 0)
        {
            curX = Mathf.MoveTowards(curX, borders[0].position.x, .4f * -x);
        }
        else
        if (x > 0)
        {
            curX = Mathf.MoveTowards(curX, borders[1].position.x, .4f * x);
        }

        if (y < 0)
        {
            curY = Mathf.MoveTowards(curY, borders[0].position.y, .4f * -y);
        }
        else
        if (y > 0)
        {
            curY = Mathf.MoveTowards(curY, borders[1].position.y, .4f * y);
        }

        curY = gameConfig.MoveAccordingToSpeed(curY);

        movingPosition = CheckBorders(new Vector2(curX, curY));

        if (Input.GetButtonDown(fireKey))
        {
            playerScript.DoWeapon(1);
        }
        else
        if (Input.GetButton(fireKey))
        {
            playerScript.DoWeapon(2);
        }
        else
        if (Input.GetButtonUp(fireKey))
        {
            playerScript.DoWeapon(3);
            Debug.Log("fire!");
        }
        else
        {
            playerScript.DoWeapon(0);
        }
    }

    void JoystickControls()
    {
        // Reads the left stick of the device chosen in SetAxis.
        float x = device.LeftStickX.Value;
        float y = device.LeftStickY.Value;

        float curX = movingPosition.x;
        float curY = movingPosition.y;

        if (x < 0)
        {
            curX = Mathf.MoveTowards(curX, borders[0].position.x, .4f * -x);
        }
        else
        if (x > 0)
        {
            curX = Mathf.MoveTowards(curX, borders[1].position.x, .4f * x);
        }

        if (y < 0)
        {
            curY = Mathf.MoveTowards(curY, borders[0].position.y, .4f * -y);
        }
        else
        if (y > 0)
        {
            curY = Mathf.MoveTowards(curY, borders[1].position.y, .4f * y);
        }

        curY = gameConfig.MoveAccordingToSpeed(curY);

        movingPosition = CheckBorders(new Vector2(curX, curY));

        // Action1 maps to the same 1, 2, 3 and 0 states as the fire button.
        if (device.Action1.WasPressed)
        {
            playerScript.DoWeapon(1);
        }
        else
        if (device.Action1.IsPressed)
        {
            playerScript.DoWeapon(2);
        }
        else
        if (device.Action1.WasReleased)
        {
            playerScript.DoWeapon(3);
        }
        else
        {
            playerScript.DoWeapon(0);
        }
    }


    void MovePlayer()
    {
        if (playerObject == null)
        {
            return;
        }
        // Velocity grows with the distance to the target: a gap of (2, 0) with speed 100 and a
        // fixed step of 0.02 gives (4, 0).
        Vector2 difPos = new Vector2((movingPosition.x - playerObject.transform.position.x), (movingPosition.y - playerObject.transform.position.y));
        playerRB.velocity = difPos * speed * Time.deltaTime;
    }

    Vector2 CheckBorders(Vector2 pos)
    {
        float posX = pos.x;

        // Clamps x between the borders. y is pinned to fixedY when onlyHorizontal is set,
        // otherwise it is clamped the same way. With borders at x -5 and 5, x = 7 becomes 5.
        if (posX < borders[0].position.x)
        {
            posX = borders[0].position.x;
        }
        else
        if (posX > borders[1].position.x)
        {
            posX = borders[1].position.x;
        }

        float posY = pos.y;

        if (onlyHorizontal)
        {
            posY = fixedY.position.y;
        }
        else
        if (posY < borders[0].position.y)
        {
            posY = borders[0].position.y;
        }
        else if (posY > borders[1].position.y)
        {
            posY = borders[1].position.y;
        }

        pos.Set(posX, posY);

        return pos;
    }
}
