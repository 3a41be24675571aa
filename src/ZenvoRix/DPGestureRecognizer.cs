using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Hands the touches of <see cref="DPInput"/> to the registered <see cref="DPGesture"/>s.
    /// Created on first use, like the input object.
    /// </summary>
    public class DPGestureRecognizer : MonoBehaviour
    {
        /// <summary>
        /// Screen density assumed when the device reports none.
        /// </summary>
        const float defaultDpi = 160.0f;

        const float centimetersPerInch = 2.54f;

        static DPGestureRecognizer instance;

        List<DPGesture> gestures = new List<DPGesture>();

        /// <summary>
        /// The input object the recognizer is listening to.
        /// </summary>
        DPInput listenedInput;

        #region Properties
        /// <summary>
        /// Access to the recognizer; made on first use.
        /// </summary>
        public static DPGestureRecognizer Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("DPGestureRecognizer");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DPGestureRecognizer>();
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Converts a distance on the screen in pixels to centimeters, by the screen's density.
        /// </summary>
        public static float ScreenPixelsToCM(float pixels)
        {
            float dpi = Screen.dpi > 0 ? Screen.dpi : defaultDpi;
            return pixels / dpi * centimetersPerInch;
        }

        /// <summary>
        /// Starts feeding a gesture; adding it twice has no effect.
        /// </summary>
        public void AddGesture(DPGesture gesture)
        {
            if (gesture != null && !gestures.Contains(gesture)) gestures.Add(gesture);
            Listen();
        }

        void Awake()
        {
            if (instance == null) instance = this;
        }

        void OnEnable()
        {
            Listen();
        }

        void OnDisable()
        {
            if (listenedInput != null)
            {
                listenedInput.OnTouchDown -= HandleTouchDown;
                listenedInput.OnTouching -= HandleTouching;
                listenedInput.OnTouchUp -= HandleTouchUp;
            }
            listenedInput = null;
        }

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        /// <summary>
        /// Subscribes to the input object once.
        /// </summary>
        void Listen()
        {
            if (ReferenceEquals(listenedInput, DPInput.Instance)) return;
            listenedInput = DPInput.Instance;
            listenedInput.OnTouchDown += HandleTouchDown;
            listenedInput.OnTouching += HandleTouching;
            listenedInput.OnTouchUp += HandleTouchUp;
        }

        void HandleTouchDown(DPTouch touch)
        {
            // A copy, so gestures may add or remove gestures while they are fed.
            foreach (DPGesture gesture in gestures.ToArray())
            {
                if (gesture.enabled) gesture.TouchDown(touch);
            }
        }

        void HandleTouching(DPTouch touch)
        {
            foreach (DPGesture gesture in gestures.ToArray())
            {
                if (gesture.enabled) gesture.Touching(touch);
            }
        }

        void HandleTouchUp(DPTouch touch)
        {
            // Touch up reaches disabled gestures too, so none keeps a finger that is gone.
            foreach (DPGesture gesture in gestures.ToArray())
            {
                gesture.TouchUp(touch);
            }
        }
    }
}
