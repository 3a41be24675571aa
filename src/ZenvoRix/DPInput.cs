using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenvoRix
{
    /// <summary>
    /// Gathers the input state (touches). It handles updating a list of 
    /// <see cref="DPTouch"/> that contain all the required things for the 
    /// <see cref="DPGestureRecognizer"/>s to work.
    /// </summary>
    public class DPInput : MonoBehaviour
    {
        public delegate void DPInputHandler(DPTouch touch);

        /// <summary>
        /// called with the touch while it is held or moving
        /// </summary>
        public event DPInputHandler OnTouching;

        /// <summary>
        /// called with the touch when it begins
        /// </summary>
        public event DPInputHandler OnTouchDown;

        /// <summary>
        /// called with the touch when it ends or is cancelled
        /// </summary>
        public event DPInputHandler OnTouchUp;

        /// <summary>
        /// Used to simulate the fake touch in the editor
        /// </summary>
        const int mouseFingerId = -1;

        /// <summary>
        /// Only allows upto 16 touches at a given time. This is enforced 
        /// by current multi touch devices.
        /// </summary>
        const int maximumTouchesCount = 16;

        /// <summary>
        /// List of current active touches.
        /// </summary>
        List<DPTouch> touchList = new List<DPTouch>(maximumTouchesCount);

        /// <summary>
        /// Stack that let us re use the touches. So we don't create a new DPTouch
        /// instance on each new touch. When the touches do go up, we push them
        /// back on the stack, for next round.
        /// </summary>
        Stack<DPTouch> touchPool;

        /// <summary>
        /// Manages if we should update the input logic
        /// </summary>
        bool enableInput = true;

        /// <summary>
        /// Set only by Initialize, so the first access to Instance builds the object and the touch
        /// pool exactly once.
        /// </summary>
        static bool initialized;

        static DPInput instance;

        #region Properties
        /// <summary>
        /// Access to the input manager, since this is a singleton
        /// </summary>
        public static DPInput Instance
        {
            get
            {
                // Lazy creation means any caller, including the keyboard simulator, gets a live
                // instance without placing one in a scene.
                if (!initialized) Initialize();
                return instance;
            }
        }

        /// <summary>
        /// Access to the current active touches.
        /// </summary>
        public static List<DPTouch> Touches { get { return Instance.touchList; } }

        /// <summary>
        /// Current number of active touches.
        /// </summary>
        public static int TouchCount { get { return Instance.touchList.Count; } }

        #endregion

        /// <summary>
        /// Returns a touch
        /// </summary>
        /// <returns>The touch.</returns>
        public static DPTouch GetTouch(int fingerId)
        {
            // Linear scan is fine because the list never holds more than sixteen touches; returns
            // null when no touch has that finger id.
            foreach (DPTouch touch in Instance.touchList)
            {
                if (touch.fingerId == fingerId) return touch;
            }
            return null;
        }

        /// <summary>
        /// allow you to add a fake touch if you need to change the fingerIndex / position of a touch
        /// </summary>
        /// <param name="fakeTouch"></param>
        public void HandleFakeTouch(DPTouch fakeTouch)
        {
            // Fake touches bypass the pool: the caller owns the DPTouch object and reuses it
            // across phases, so only list membership changes here.
            switch (fakeTouch.touchPhase)
            {
                case TouchPhase.Began:
                    // A Began beyond sixteen touches is dropped silently, and its later Moved or
                    // Ended phases still fire events without it being listed.
                    if (Instance.touchList.Count < maximumTouchesCount)
                    {
                        Instance.touchList.Add(fakeTouch);
                        TriggerEvent(OnTouchDown, fakeTouch);
                    }
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    TriggerEvent(OnTouching, fakeTouch);
                    break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    TriggerEvent(OnTouchUp, fakeTouch);
                    // Remove runs after OnTouchUp so handlers can still find the touch in Touches
                    // while they react to it.
                    Instance.touchList.Remove(fakeTouch);
                    break;
            }

        }

        /// <summary>
        /// Initializes the touch input. Creates the stack of touches
        /// to limit garbage creation. 
        /// </summary>
        static void Initialize()
        {
            GameObject tempGO = new GameObject("DPInput");
            // Keeps the input object and its pooled touches alive across scene loads.
            DontDestroyOnLoad(tempGO);
            instance = tempGO.AddComponent<DPInput>();
            instance.touchPool = new Stack<DPTouch>(maximumTouchesCount);
            // Prefills sixteen touches so a new finger normally takes a pooled object instead of
            // allocating one.
            for (int i = 0; i < maximumTouchesCount; i++)
            {
                instance.touchPool.Push(new DPTouch());
            }
            initialized = true;
        }

        /// <summary>
        /// Enables the input.
        /// </summary>
        public void EnableInput()
        {
            enableInput = true;
        }

        /// <summary>
        /// Disables the input.
        /// 
        /// /// This is usefull in cases where you want to disable the input
        /// for a set period of time.  For example if you are moving an 
        /// object from one place to another, you might want to disable 
        /// input while that animation finishes.
        /// </summary>
        public void DisableInput()
        {
            enableInput = false;
            // Every held touch gets an OnTouchUp before removal so gesture detectors do not keep
            // tracking fingers that will never report again.
            while (touchList.Count > 0)
            {
                DPTouch touch = touchList[0];
                TriggerEvent(OnTouchUp, touch);
                RemoveTouch(touch);
            }
            touchList.Clear();
        }

        void Update()
        {
            // While disabled, device touches are not read at all, so a finger held across
            // EnableInput never produced a Began and is ignored until lifted.
            if (enableInput) UpdateInputInfo();
        }

        /// <summary>
        /// Updates the input info from the device touches.
        /// </summary>
        void UpdateInputInfo()
        {
            UpdateTouchInfoWithTouch();
        }

        /// <summary>
        /// Finds a touch by fingerID
        /// </summary>
        /// <param name="fingerID">Finger identifier.</param>
        DPTouch FindTouchByFingerID(int fingerID)
        {
            for (int i = 0; i < touchList.Count; i++)
            {
                if (touchList[i].fingerId == fingerID)
                {
                    return touchList[i];
                }
            }
            return null;
        }

        void RemoveTouch(DPTouch dpTouch)
        {
            touchList.Remove(dpTouch);
            dpTouch.Reset();
            // Caps the pool at sixteen; touches allocated when the pool was empty are dropped for
            // collection once the pool is full.
            if (touchPool.Count < maximumTouchesCount)
            {
                touchPool.Push(dpTouch);
            }
        }

        /// <summary>
        /// Updates the touch info with mouse. Simulare the iOS gathering
        /// of touch data
        /// </summary>
        void UpdateTouchInfoWithMouse()
        {
            bool overUI = false;
            if (EventSystem.current != null)
            {
                overUI = EventSystem.current.IsPointerOverGameObject();
            }

            if (Input.GetMouseButtonDown(0))
            {
                if (touchList.Count >= maximumTouchesCount)
                    return;

                // Pops without checking the pool, relying on the list limit above.
                DPTouch newTouch = touchPool.Pop().Init(mouseFingerId, TouchPhase.Began, Input.mousePosition, Vector2.zero, Time.deltaTime, overUI);
                touchList.Add(newTouch);
                TriggerEvent(OnTouchDown, newTouch);
            }
            else
            {
                DPTouch oldTouch = FindTouchByFingerID(mouseFingerId);

                if (oldTouch == null)
                    return;

                // Also ends the touch when the button is no longer held, covering a release that
                // happened while no update saw the button-up.
                if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
                {
                    oldTouch.touchPosition = Input.mousePosition;
                    oldTouch.touchPhase = TouchPhase.Ended;
                    oldTouch.deltaPosition = Vector2.zero;
                    oldTouch.deltaTime = Time.deltaTime;
                    oldTouch.isOverUI = overUI;
                    TriggerEvent(OnTouchUp, oldTouch);
                    RemoveTouch(oldTouch);
                }
                else
                {
                    Vector2 delta = (Vector2)Input.mousePosition;
                    delta -= oldTouch.touchPosition;
                    // Movement of one pixel or less counts as Stationary so tiny mouse jitter does
                    // not register as motion.
                    if (delta.magnitude > 1)
                        oldTouch.touchPhase = TouchPhase.Moved;
                    else
                        oldTouch.touchPhase = TouchPhase.Stationary;
                    oldTouch.touchPosition = Input.mousePosition;
                    oldTouch.deltaPosition = delta;
                    oldTouch.deltaTime = Time.deltaTime;
                    oldTouch.isOverUI = overUI;
                    TriggerEvent(OnTouching, oldTouch);
                }
            }
        }

        void UpdateTouchInfoWithTouch()
        {
            foreach (Touch touch in Input.touches)
            {
                bool overUI = false;
                if (EventSystem.current != null)
                {
                    overUI = EventSystem.current.IsPointerOverGameObject(touch.fingerId);
                }
                if (touch.phase == TouchPhase.Began)
                {
                    // Touches past the limit are skipped and, having no entry, their later phases
                    // are ignored by the lookup below.
                    if (touchList.Count >= maximumTouchesCount)
                        continue;

                    DPTouch newTouch;
                    // Falls back to allocation when the pool is empty, so a burst of touches never
                    // fails.
                    if (touchPool.Count > 0)
                        newTouch = touchPool.Pop();
                    else
                        newTouch = new DPTouch();

                    newTouch.Init(touch.fingerId, touch.phase, touch.position, Vector2.zero, Time.deltaTime, overUI);
                    touchList.Add(newTouch);
                    TriggerEvent(OnTouchDown, newTouch);
                }
                else
                {
                    DPTouch dpTouch = FindTouchByFingerID(touch.fingerId);
                    if (dpTouch == null)
                        continue;

                    dpTouch.touchPhase = touch.phase;
                    // Delta is computed before the position is overwritten; reversing these two
                    // lines would always give zero.
                    dpTouch.deltaPosition = touch.position - dpTouch.touchPosition;
                    dpTouch.touchPosition = touch.position;
                    dpTouch.deltaTime = Time.deltaTime;
                    dpTouch.isOverUI = overUI;
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        // OnTouchUp fires before RemoveTouch resets the object, so handlers see
                        // the final position and phase.
                        TriggerEvent(OnTouchUp, dpTouch);
                        RemoveTouch(dpTouch);
                    }
                    else
                    {
                        TriggerEvent(OnTouching, dpTouch);
                    }
                }
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Ends all touches on pause and on resume because the platform may never deliver their
            // end phases.
            while (touchList.Count > 0)
            {
                DPTouch touch = touchList[0];
                TriggerEvent(OnTouchUp, touch);
                RemoveTouch(touch);
            }
            touchList.Clear();
        }

        void TriggerEvent(DPInputHandler eventToTrigger, DPTouch parameter)
        {
            // Skips the call when nothing is subscribed, since invoking a null delegate throws.
            if (eventToTrigger != null)
            {
                eventToTrigger(parameter);
            }
        }
    }
}
