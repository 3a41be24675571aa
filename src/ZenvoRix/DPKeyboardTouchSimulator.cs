/*
 * Lets the Unity editor drive up to three simulated touches from the keyboard. Each touch has a
 * screen position moved every frame by its own four keys, plus a hold key that presses it:
 * RightAlt with the arrow keys, Q with W/A/S/D, and R with T/F/G/H. Pressing, holding and
 * releasing the hold key pass the touch to DPInput.HandleFakeTouch as Began, then Moved or
 * Stationary, then Ended, so gesture code receives them like device touches. Only one instance
 * survives. In play mode, gizmo spheres show where the three positions are in the scene.
 */
using UnityEngine;

namespace ZenvoRix
{
    public class DPKeyboardTouchSimulator : MonoBehaviour
    {
        /// <summary>
        /// Set by the first editor instance in Start and cleared in OnDestroy; any other instance
        /// removes itself.
        /// </summary>
        public static DPKeyboardTouchSimulator instance { get; private set; }

        /// <summary>
        /// Each simulated touch is a single DPTouch reused for every press. The ids -2, -3 and -4
        /// keep the three touches apart from each other and from the mouse id -1 used by DPInput.
        /// </summary>
        DPTouch touch;
        DPTouch touch2;
        DPTouch touch3;

        /// <summary>
        /// Positions in screen pixels. They move whether or not the hold key is down, so a press
        /// begins wherever the position was left.
        /// </summary>
        Vector2 currentPosition = Vector2.zero;
        Vector2 currentPosition2 = Vector2.zero;
        Vector2 currentPosition3 = Vector2.zero;

        /// <summary>
        /// Pixels per second. At 200 and a 0.02 s frame, a held key moves the position 4 pixels.
        /// </summary>
        public float speed = 200;

        /// <summary>
        /// World-space radius of the gizmo spheres, and also the distance they sit past the near
        /// clip plane.
        /// </summary>
        [Range(0.0f, 1.0f)]
        public float radius = 0.004f;

        void Start()
        {
            if (Application.isEditor && instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);

                // Created in the Ended phase with isFake set, at the current position (initially
                // zero). That position also becomes their startPosition.
                touch = new DPTouch(-2, TouchPhase.Ended, currentPosition, Vector2.zero, Time.deltaTime, false, true);
                touch2 = new DPTouch(-3, TouchPhase.Ended, currentPosition2, Vector2.zero, Time.deltaTime, false, true);
                touch3 = new DPTouch(-4, TouchPhase.Ended, currentPosition3, Vector2.zero, Time.deltaTime, false, true);
            }
            else
            {
                // Destroy(this) removes only this component, not its GameObject.
                Destroy(this);
            }

            // Within this class, Camera.main is needed only by OnDrawGizmos.
            if (Camera.main == null)
            {
                Debug.LogWarning("to work with DPKeyboardTouchSimulator you need to have the main camera with the main camera tag");
            }
        }

        void OnDestroy()
        {
            // Comparing with instance keeps a destroyed duplicate from clearing the live
            // singleton.
            if (this == instance) instance = null;
        }

        void OnDrawGizmos()
        {
            if (Application.isPlaying && Camera.main != null)
            {
                // ScreenToWorldPoint takes z as the distance from the camera, so the sphere sits
                // just past the near clip plane.
                Vector3 testPosition = Camera.main.ScreenToWorldPoint(new Vector3(currentPosition.x, currentPosition.y, Camera.main.nearClipPlane + radius));
                Gizmos.DrawSphere(testPosition, radius);
                Vector3 testPosition2 = Camera.main.ScreenToWorldPoint(new Vector3(currentPosition2.x, currentPosition2.y, Camera.main.nearClipPlane + radius));
                Gizmos.DrawSphere(testPosition2, radius);
                Vector3 testPosition3 = Camera.main.ScreenToWorldPoint(new Vector3(currentPosition3.x, currentPosition3.y, Camera.main.nearClipPlane + radius));
                Gizmos.DrawSphere(testPosition3, radius);
            }
        }

        /// <summary>
        /// The delta must be taken before touchPosition is overwritten, since it is the difference
        /// from the previously reported position. UpdateTouch2 and UpdateTouch3 do the same for the
        /// other two touches.
        /// </summary>
        void UpdateTouch()
        {
            Vector2 deltaV = currentPosition - touch.touchPosition;
            touch.touchPosition = currentPosition;
            touch.deltaPosition = deltaV;
            touch.deltaTime = Time.deltaTime;
        }

        void UpdateTouch2()
        {
            Vector2 deltaV = currentPosition2 - touch2.touchPosition;
            touch2.touchPosition = currentPosition2;
            touch2.deltaPosition = deltaV;
            touch2.deltaTime = Time.deltaTime;
        }

        void UpdateTouch3()
        {
            Vector2 deltaV = currentPosition3 - touch3.touchPosition;
            touch3.touchPosition = currentPosition3;
            touch3.deltaPosition = deltaV;
            touch3.deltaTime = Time.deltaTime;
        }

        void Update()
        {
            if (Application.isEditor)
            {

                //++++++++++++++ Touch One
                if (Input.GetKey(KeyCode.LeftArrow)) currentPosition -= Vector2.right * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.RightArrow)) currentPosition += Vector2.right * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.DownArrow)) currentPosition -= Vector2.up * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.UpArrow)) currentPosition += Vector2.up * Time.deltaTime * speed;

                // The else-if chain sends exactly one phase per frame: Began on the press frame,
                // Ended on the release frame, and Moved or Stationary on the frames in between.
                if (Input.GetKeyDown(KeyCode.RightAlt))
                {
                    UpdateTouch();
                    touch.touchPhase = TouchPhase.Began;
                    // HandleFakeTouch adds the touch to the active list on Began and removes it on
                    // Ended or Canceled.
                    DPInput.Instance.HandleFakeTouch(touch);
                }
                else if (Input.GetKeyUp(KeyCode.RightAlt))
                {
                    UpdateTouch();
                    touch.touchPhase = TouchPhase.Ended;
                    DPInput.Instance.HandleFakeTouch(touch);
                }
                else if (Input.GetKey(KeyCode.RightAlt))
                {
                    UpdateTouch();
                    // Moved when the position changed since the last report, otherwise Stationary.
                    touch.touchPhase = (touch.deltaPosition.sqrMagnitude > Mathf.Epsilon) ? TouchPhase.Moved : TouchPhase.Stationary;
                    DPInput.Instance.HandleFakeTouch(touch);
                }

                //++++++++++++++ Touch Two
                if (Input.GetKey(KeyCode.A)) currentPosition2 -= Vector2.right * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.D)) currentPosition2 += Vector2.right * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.S)) currentPosition2 -= Vector2.up * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.W)) currentPosition2 += Vector2.up * Time.deltaTime * speed;

                // Same press cycle for the second touch, held with Q.
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    UpdateTouch2();
                    touch2.touchPhase = TouchPhase.Began;
                    DPInput.Instance.HandleFakeTouch(touch2);
                }
                else if (Input.GetKeyUp(KeyCode.Q))
                {
                    UpdateTouch2();
                    touch2.touchPhase = TouchPhase.Ended;
                    DPInput.Instance.HandleFakeTouch(touch2);
                }
                else if (Input.GetKey(KeyCode.Q))
                {
                    UpdateTouch2();
                    touch2.touchPhase = (touch2.deltaPosition.sqrMagnitude > Mathf.Epsilon) ? TouchPhase.Moved : TouchPhase.Stationary;
                    DPInput.Instance.HandleFakeTouch(touch2);
                }

                //++++++++++++++ Touch Three
                if (Input.GetKey(KeyCode.F)) currentPosition3 -= Vector2.right * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.H)) currentPosition3 += Vector2.right * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.G)) currentPosition3 -= Vector2.up * Time.deltaTime * speed;
                if (Input.GetKey(KeyCode.T)) currentPosition3 += Vector2.up * Time.deltaTime * speed;

                // Same press cycle for the third touch, held with R.
                if (Input.GetKeyDown(KeyCode.R))
                {
                    UpdateTouch3();
                    touch3.touchPhase = TouchPhase.Began;
                    DPInput.Instance.HandleFakeTouch(touch3);
                }
                else if (Input.GetKeyUp(KeyCode.R))
                {
                    UpdateTouch3();
                    touch3.touchPhase = TouchPhase.Ended;
                    DPInput.Instance.HandleFakeTouch(touch3);
                }
                else if (Input.GetKey(KeyCode.R))
                {
                    UpdateTouch3();
                    touch3.touchPhase = (touch3.deltaPosition.sqrMagnitude > Mathf.Epsilon) ? TouchPhase.Moved : TouchPhase.Stationary;
                    DPInput.Instance.HandleFakeTouch(touch3);
                }
            }
        }
    }
}
