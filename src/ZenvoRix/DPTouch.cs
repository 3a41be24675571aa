using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Describes a unique finger touch input.
    /// </summary>
    public class DPTouch
    {
        /// <summary>Unique ID of a finger touch input.</summary>
        public int fingerId;

        /// <summary>Describes a finger touch states during some period.</summary>
        public TouchPhase touchPhase;

        /// <summary>The position the finger is touching the Screen in pixel coordinates.</summary>
        public Vector2 touchPosition;

        /// <summary>The finger position delta since last change.</summary>
        public Vector2 deltaPosition;

        /// <summary>Amount of time that has passed since the last state change.</summary>
        public float deltaTime;

        /// <summary>flag to determine if it's a fake touch (not on mobile/standalone)</summary>
        public bool isFake;

        /// <summary>flag to determine if it's over an UI element</summary>
        public bool isOverUI;

        /// <summary>The raycast receiver hit (if any)</summary>
        public DPRaycastReceiver raycastReceiver;

        /// <summary>touch start position</summary>
        public Vector2 startPosition;

        /// <summary>Default constructor: Creates an empty touch with NO id and one that reports as invalid</summary>
        public DPTouch()
        {
            // int.MinValue marks an unused touch so it never matches a real, mouse or simulated
            // finger id.
            fingerId = int.MinValue;
        }

        /// <summary>Constructor: Creates a touch with the given id, phase and position</summary>
        public DPTouch(int fingerId, TouchPhase touchPhase, Vector2 touchPosition, Vector2 deltaPosition, float deltaTime, bool isOverUI, bool isFake = false)
        {
            this.fingerId = fingerId;
            this.touchPhase = touchPhase;
            this.touchPosition = touchPosition;
            this.deltaPosition = deltaPosition;
            this.deltaTime = deltaTime;
            this.isOverUI = isOverUI;
            this.isFake = isFake;
            // The start position is fixed at creation and later updates leave it alone, so
            // distance from the start can be measured.
            this.startPosition = touchPosition;
        }

        /// <summary>
        /// Same as the constructor but reuses a pooled object and returns it so the call can be
        /// chained after Pop.
        /// </summary>
        public DPTouch Init(int fingerId, TouchPhase touchPhase, Vector2 touchPosition, Vector2 deltaPosition, float deltaTime, bool isOverUI, bool isFake = false)
        {
            this.fingerId = fingerId;
            this.touchPhase = touchPhase;
            this.touchPosition = touchPosition;
            this.deltaPosition = deltaPosition;
            this.deltaTime = deltaTime;
            this.isOverUI = isOverUI;
            this.isFake = isFake;
            this.startPosition = touchPosition;
            return this;
        }

        /// <summary>
        /// Resets the touch back to its original state
        /// </summary>
        public void Reset()
        {
            // Clears the raycast receiver too, so a pooled touch does not keep a reference to an
            // object from its previous use.
            fingerId = int.MinValue;
            touchPhase = TouchPhase.Canceled;
            touchPosition = Vector2.zero;
            deltaPosition = Vector2.zero;
            deltaTime = 0.0f;
            startPosition = Vector2.zero;
            isFake = false;
            isOverUI = false;
            raycastReceiver = null;
        }

        public override string ToString()
        {
            return
            "finger id : " + fingerId +
            "\ntouchPhase : " + touchPhase +
            "\ntouchPosition : " + touchPosition +
            "\ndeltaPosition : " + deltaPosition +
            "\ndeltaTime : " + deltaTime +
            "\nisOverUI : " + isOverUI +
            "\nisFake : " + isFake;
        }
    }
}
