// Stand-in for the game engine's input: the host sets axes, buttons, the mouse and touches between frames; the
// engine reports presses and releases for the one frame in which they changed, and sends the mouse messages
// (OnMouseDown, OnMouseDrag, OnMouseUp, OnMouseUpAsButton) to the collider under the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> thisFrame = new HashSet<string>(), lastFrame = new HashSet<string>();
        static Touch[] touchList = new Touch[0];
        static Collider2D mouseTarget;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];

        /// <summary>
        /// An axis name that was never set reads 0 here, and the value is returned exactly as set.
        /// Unity throws for an axis missing from the input settings and smooths keyboard axes over
        /// time. An unknown button name likewise reads false here rather than throwing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => thisFrame.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => thisFrame.Contains(buttonName) && !lastFrame.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !thisFrame.Contains(buttonName) && lastFrame.Contains(buttonName);
        public static bool GetMouseButton(int button) => GetButton(Mouse(button));
        public static bool GetMouseButtonDown(int button) => GetButtonDown(Mouse(button));
        public static bool GetMouseButtonUp(int button) => GetButtonUp(Mouse(button));

        static string Mouse(int button) => "\u0001mouse" + button;

        // ---- host side ----

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetButton(string buttonName, bool pressed) { if (pressed) held.Add(buttonName); else held.Remove(buttonName); }
        public static void SetMouseButton(int button, bool pressed) => SetButton(Mouse(button), pressed);
        public static void SetMousePosition(Vector3 screenPosition) { mousePosition = screenPosition; }
        public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }

        internal static void Clear()
        {
            axes.Clear();
            held.Clear();
            thisFrame.Clear();
            lastFrame.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
            mouseTarget = null;
        }

        internal static void BeginFrame()
        {
            lastFrame = thisFrame;
            thisFrame = new HashSet<string>(held);
        }

        internal static void SendMouseMessages()
        {
            Camera cam = Camera.main;
            // Only 2D colliders under the main camera are hit here, and OnMouseEnter, OnMouseOver
            // and OnMouseExit are never sent, unlike Unity, which also tests 3D colliders and
            // sends those messages.
            Collider2D under = cam == null ? null : Physics2D.OverlapPoint(cam.ScreenToWorldPoint(mousePosition));
            if (GetMouseButtonDown(0))
            {
                mouseTarget = under;
                Send(mouseTarget, "OnMouseDown");
            }
            else if (GetMouseButton(0)) Send(mouseTarget, "OnMouseDrag");
            if (GetMouseButtonUp(0))
            {
                Collider2D target = mouseTarget;
                mouseTarget = null;
                Send(target, "OnMouseUp");
                if (target != null && target == under) Send(target, "OnMouseUpAsButton");
            }
        }

        static void Send(Collider2D c, string message)
        {
            if (c == null || !c.go.activeInHierarchy) return;
            foreach (Component comp in c.go.components.ToArray())
                if (comp is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, message);
        }
    }
}
