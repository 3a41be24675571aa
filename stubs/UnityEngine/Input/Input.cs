// Stand-in for the Unity engine: Input. One finger (id 0), mirrored by the mouse's left button, and the
// keyboard, all fed by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only one finger exists here, so Unity's multi-finger reporting never shows up in touches,
    /// touchCount is absent, and any gesture needing two touches cannot occur.
    /// </summary>
    public static class Input
    {
        private static bool wantDown;
        private static Vector2 wantPosition;
        private static bool isDown;
        private static bool wasDown;
        private static Vector2 position;
        private static Vector2 lastPosition;
        private static Touch[] current = new Touch[0];
        private static readonly HashSet<KeyCode> wantKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();

        /// <summary>
        /// Setting this changes nothing in this stub, which never reports more than one finger; in
        /// Unity, turning it off limits input to a single touch.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>Puts the finger down at a screen point; it counts from the next frame.</summary>
        public static void SimulateTouch(Vector2 screenPosition)
        {
            wantDown = true;
            wantPosition = screenPosition;
        }

        /// <summary>Moves the finger (or the mouse pointer) to a screen point.</summary>
        public static void SimulateMove(Vector2 screenPosition)
        {
            wantPosition = screenPosition;
        }

        /// <summary>Lifts the finger.</summary>
        public static void SimulateRelease()
        {
            wantDown = false;
        }

        /// <summary>Holds or lets go of a key.</summary>
        public static void SimulateKey(KeyCode key, bool down)
        {
            if (down) wantKeys.Add(key);
            else wantKeys.Remove(key);
        }

        internal static void ResetInput()
        {
            wantDown = isDown = wasDown = false;
            current = new Touch[0];
            wantKeys.Clear();
            keys.Clear();
            previousKeys.Clear();
        }

        internal static void BeginFrame()
        {
            wasDown = isDown;
            lastPosition = position;
            isDown = wantDown;
            position = wantPosition;
            previousKeys.Clear();
            previousKeys.UnionWith(keys);
            keys.Clear();
            keys.UnionWith(wantKeys);
            if (!isDown && !wasDown)
            {
                current = new Touch[0];
                return;
            }
            TouchPhase phase = !wasDown ? TouchPhase.Began
                : !isDown ? TouchPhase.Ended
                : position != lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
            // tapCount is always 1 here and Canceled is never produced, while Unity raises
            // tapCount for quick repeated taps on one spot.
            current = new[]
            {
                new Touch
                {
                    fingerId = 0,
                    position = position,
                    deltaPosition = wasDown ? position - lastPosition : Vector2.zero,
                    deltaTime = Time.deltaTime,
                    phase = phase,
                    tapCount = 1
                }
            };
        }

        internal static void EndFrame()
        {
        }

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static Vector3 mousePosition { get { return position; } }

        /// <summary>
        /// Only button 0 ever reads as pressed in this stub; Unity also reports the right (1) and
        /// middle (2) mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && isDown; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && isDown && !wasDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !isDown && wasDown; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !previousKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && previousKeys.Contains(key); }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
        D = 100,
        F = 102,
        G = 103,
        H = 104,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightAlt = 307
    }

    /// <summary>
    /// Unlike Unity, where width, height, dpi and safeArea are read-only and come from the device,
    /// all four can be set here, and the size starts at a fixed 1920 by 1080.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 320f;

        private static Rect? safeAreaOverride;

        /// <summary>The part of the screen no notch covers: the whole screen unless set.</summary>
        public static Rect safeArea
        {
            get { return safeAreaOverride ?? new Rect(0f, 0f, width, height); }
            set { safeAreaOverride = value; }
        }
    }
}
