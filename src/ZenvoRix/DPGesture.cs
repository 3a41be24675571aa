using System.Collections.Generic;

namespace ZenvoRix
{
    /// <summary>
    /// Base of the gestures fed by the <see cref="DPGestureRecognizer"/>. A gesture starts
    /// <see cref="DPGestureState.Ready"/>, tracks the touches it wants, and moves through its
    /// states with <see cref="SetState"/>; recognized states raise the gesture's event, and an
    /// ended or failed gesture goes back to Ready.
    /// </summary>
    public abstract class DPGesture
    {
        /// <summary>
        /// Current state of the gesture.
        /// </summary>
        protected DPGestureState state = DPGestureState.Ready;

        /// <summary>
        /// Touches this gesture follows.
        /// </summary>
        protected readonly List<DPTouch> trackedTouches = new List<DPTouch>();

        /// <summary>
        /// A disabled gesture receives no touches from the recognizer.
        /// </summary>
        public bool enabled = true;

        /// <summary>
        /// A touch began.
        /// </summary>
        protected internal abstract void TouchDown(DPTouch touch);

        /// <summary>
        /// A touch is held or moving.
        /// </summary>
        protected internal abstract void Touching(DPTouch touch);

        /// <summary>
        /// A touch ended or was cancelled.
        /// </summary>
        protected internal abstract void TouchUp(DPTouch touch);

        /// <summary>
        /// Raises the gesture's event with its current result.
        /// </summary>
        protected abstract void TriggerEvent();

        /// <summary>
        /// Brings the gesture back to Ready.
        /// </summary>
        protected virtual void Reset()
        {
            state = DPGestureState.Ready;
        }

        /// <summary>
        /// Moves to a new state. Recognized states raise the event; Recognized and FailedOrEnded
        /// finish the gesture and reset it to Ready.
        /// </summary>
        protected void SetState(DPGestureState newState)
        {
            state = newState;
            switch (newState)
            {
                case DPGestureState.RecognizedAndStillRecognizing:
                    TriggerEvent();
                    break;
                case DPGestureState.Recognized:
                    TriggerEvent();
                    Reset();
                    break;
                case DPGestureState.FailedOrEnded:
                    Reset();
                    break;
            }
        }
    }
}
