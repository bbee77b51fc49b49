// Working replacement for the InControl gamepad input library: devices whose controls the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        /// <summary>The attached gamepads; the host adds and removes them.</summary>
        public static readonly List<InputDevice> Devices = new List<InputDevice>();
    }

    public class InputDevice
    {
        public readonly InputControl LeftStickX = new InputControl();
        public readonly InputControl LeftStickY = new InputControl();
        public readonly InputControl Action1 = new InputControl();
    }

    /// <summary>
    /// A stick axis or a button. The host calls SetValue between frames (buttons: 1 pressed, 0
    /// released); WasPressed and WasReleased then hold during the next frame only.
    /// </summary>
    public class InputControl
    {
        int pressedFrame = -1, releasedFrame = -1;

        public float Value { get; private set; }
        public bool IsPressed => Value != 0;
        public bool WasPressed => pressedFrame == Time.frameCount;
        public bool WasReleased => releasedFrame == Time.frameCount;

        public void SetValue(float value)
        {
            bool was = IsPressed;
            Value = value;
            if (!was && IsPressed) pressedFrame = Time.frameCount + 1;
            if (was && !IsPressed) releasedFrame = Time.frameCount + 1;
        }
    }
}
