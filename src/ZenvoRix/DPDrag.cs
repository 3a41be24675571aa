using System;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Base of the drag components. A drag follows the touch that one of its
    /// <see cref="DragSettings.raycastReceivers"/> received: with
    /// <see cref="DragSettings.autoStartStop"/> it starts at once (or as soon as the setting is
    /// turned on while the finger is still down), it moves with the finger, and it ends when the
    /// finger is lifted or <see cref="ForceStopDragging"/> is called.
    /// </summary>
    public abstract class DPDrag : MonoBehaviour
    {
        public enum DragState
        {
            Idle = 0,
            Dragging = 1
        }

        public delegate void DragHandler(DPDrag drag);

        /// <summary>
        /// Raised when the drag starts.
        /// </summary>
        public event DragHandler OnDragStart;

        /// <summary>
        /// Raised each frame the dragging finger is held or moving.
        /// </summary>
        public event DragHandler OnDragging;

        /// <summary>
        /// Raised when the drag ends.
        /// </summary>
        public event DragHandler OnDragEnd;

        /// <summary>
        /// Lets a point other than the object's origin sit under the finger.
        /// </summary>
        [Serializable]
        public class CustomPivot
        {
            /// <summary>
            /// When on, <see cref="pivot"/> is the point held under the finger.
            /// </summary>
            public bool enabled;

            /// <summary>
            /// The point held under the finger (a child of the dragged object, as a rule).
            /// </summary>
            public Transform pivot;
        }

        [Serializable]
        public class DragSettings
        {
            /// <summary>
            /// Start dragging when a receiver is touched and stop when the finger is lifted.
            /// When off, the touch is followed but the drag waits until the setting is turned on.
            /// </summary>
            public bool autoStartStop = true;

            /// <summary>
            /// The receivers whose touches drag this object; its own receiver when left empty.
            /// </summary>
            public DPRaycastReceiver[] raycastReceivers = new DPRaycastReceiver[0];

            /// <summary>
            /// Keep the distance on screen between finger and object the drag started with;
            /// when off, the object jumps under the finger.
            /// </summary>
            public bool keepInitialTouchScreenOffset = true;

            /// <summary>
            /// How quickly the object catches up with the finger: each second it covers all but
            /// e^(-10 x moveSpeed) of the remaining distance. 0 or less puts it under the finger
            /// at once.
            /// </summary>
            public float moveSpeed = 0.0f;

            public CustomPivot customPivot = new CustomPivot();

            /// <summary>
            /// Camera the finger is seen through; the receiver's camera when not set.
            /// </summary>
            public Camera raycastCamera;

            /// <summary>
            /// What the drag does with the finger's movement.
            /// </summary>
            public DPDragModeType dragMode = DPDragModeType.MoveTransform;
        }

        [SerializeField] private DragSettings settings = new DragSettings();

        DPRaycastReceiver[] hookedReceivers;
        DPTouch trackedTouch;
        Camera dragCamera;

        #region Properties
        public DragSettings Settings
        {
            get
            {
                FillReceivers();
                return settings;
            }
        }

        public DragState State { get; private set; }

        /// <summary>
        /// The camera of the touch being followed.
        /// </summary>
        protected Camera DragCamera { get { return dragCamera; } }
        #endregion

        protected virtual void OnEnable()
        {
            HookReceivers();
        }

        protected virtual void OnDestroy()
        {
            UnhookReceivers();
        }

        /// <summary>
        /// Ends the drag now (raising <see cref="OnDragEnd"/> if it was dragging) and lets go of
        /// the touch, so the rest of it does not drag again.
        /// </summary>
        public void ForceStopDragging()
        {
            trackedTouch = null;
            if (State == DragState.Dragging) StopDragging();
        }

        #region Receivers
        void FillReceivers()
        {
            if (settings.raycastReceivers == null || settings.raycastReceivers.Length == 0)
            {
                DPRaycastReceiver own = GetComponent<DPRaycastReceiver>();
                if (own != null) settings.raycastReceivers = new DPRaycastReceiver[] { own };
            }
        }

        void HookReceivers()
        {
            FillReceivers();
            if (hookedReceivers != null) return;
            hookedReceivers = (DPRaycastReceiver[])settings.raycastReceivers.Clone();
            foreach (DPRaycastReceiver receiver in hookedReceivers)
            {
                if (receiver == null) continue;
                receiver.OnTouch += HandleTouch;
                receiver.OnTouching += HandleTouching;
                receiver.OnRelease += HandleRelease;
            }
        }

        void UnhookReceivers()
        {
            if (hookedReceivers == null) return;
            foreach (DPRaycastReceiver receiver in hookedReceivers)
            {
                if (ReferenceEquals(receiver, null)) continue;
                receiver.OnTouch -= HandleTouch;
                receiver.OnTouching -= HandleTouching;
                receiver.OnRelease -= HandleRelease;
            }
            hookedReceivers = null;
        }

        void HandleTouch(DPRaycastHit hit)
        {
            if (!isActiveAndEnabled || trackedTouch != null || hit.touch == null) return;
            trackedTouch = hit.touch;
            dragCamera = settings.raycastCamera != null ? settings.raycastCamera : (hit.camera != null ? hit.camera : Camera.main);
            if (settings.autoStartStop) StartDragging();
        }

        void HandleTouching(DPRaycastHit hit)
        {
            if (hit.touch == null || hit.touch != trackedTouch || !isActiveAndEnabled) return;
            if (State != DragState.Dragging)
            {
                // The touch was followed with autoStartStop off; the drag starts once it is on.
                if (!settings.autoStartStop) return;
                StartDragging();
            }
            if (settings.raycastCamera != null) dragCamera = settings.raycastCamera;
            DragTo(trackedTouch);
            Raise(OnDragging);
        }

        void HandleRelease(DPRaycastHit hit)
        {
            if (hit.touch == null || hit.touch != trackedTouch) return;
            // The finger is gone, so the drag ends even while the component is disabled.
            trackedTouch = null;
            if (State == DragState.Dragging) StopDragging();
        }
        #endregion

        void StartDragging()
        {
            State = DragState.Dragging;
            BeginDrag(trackedTouch);
            Raise(OnDragStart);
        }

        void StopDragging()
        {
            State = DragState.Idle;
            EndDrag();
            Raise(OnDragEnd);
        }

        void Raise(DragHandler handler)
        {
            if (handler != null) handler(this);
        }

        /// <summary>
        /// The drag starts with this touch: note where finger and object are.
        /// </summary>
        protected abstract void BeginDrag(DPTouch touch);

        /// <summary>
        /// The finger moved (or is held): move the object after it.
        /// </summary>
        protected abstract void DragTo(DPTouch touch);

        /// <summary>
        /// The drag ended.
        /// </summary>
        protected virtual void EndDrag()
        {
        }
    }
}
