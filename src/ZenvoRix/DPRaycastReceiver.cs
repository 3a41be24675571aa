using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Receives the touches of <see cref="DPInput"/> that land on the 2D colliders of its own
    /// GameObject, seen through its camera. A touch that begins over the receiver belongs to it
    /// until it ends: the receiver raises <see cref="OnTouch"/> when it begins,
    /// <see cref="OnTouching"/> while it is held or moving, <see cref="OnRelease"/> when it ends,
    /// and then <see cref="OnTouchAndRelease"/> if it ends over the receiver again. Touches over
    /// the UI reach it too: the game turns its input off while its UI is open.
    /// </summary>
    public class DPRaycastReceiver : MonoBehaviour
    {
        public delegate void TouchHandler(DPRaycastHit hit);

        /// <summary>
        /// Raised when a touch begins over the receiver (or is handed to it).
        /// </summary>
        public event TouchHandler OnTouch;

        /// <summary>
        /// Raised when a touch that began over the receiver ends over it.
        /// </summary>
        public event TouchHandler OnTouchAndRelease;

        /// <summary>
        /// Raised each frame a touch of this receiver is held or moving, wherever it is.
        /// </summary>
        public event TouchHandler OnTouching;

        /// <summary>
        /// Raised when a touch of this receiver ends, wherever it is.
        /// </summary>
        public event TouchHandler OnRelease;

        /// <summary>
        /// Camera the touches are cast through; the main camera when not set.
        /// </summary>
        [SerializeField] private Camera raycastCamera;

        /// <summary>
        /// How the receiver decides it is the touched one when several colliders are under the
        /// finger: Raycast2D takes the nearest collider along the camera ray, Raycast2DSorted the
        /// one drawn on top (<see cref="IDPRaycastReceiverSortingProxy"/>). There is no 3D physics
        /// in this project, so Raycast3D tests the 2D colliders as Raycast2D does.
        /// </summary>
        [SerializeField] private DPRaycastMode raycastMode = DPRaycastMode.Raycast2D;

        /// <summary>
        /// Enabled receivers, in the order they were enabled. The first that is hit takes the
        /// touch, those seen through a camera drawn over others (a higher depth) first.
        /// </summary>
        static readonly List<DPRaycastReceiver> activeReceivers = new List<DPRaycastReceiver>();

        /// <summary>
        /// The input object the receivers listen to.
        /// </summary>
        static DPInput listenedInput;

        #region Properties
        public Camera RaycastCamera
        {
            get { return raycastCamera != null ? raycastCamera : Camera.main; }
            set { raycastCamera = value; }
        }

        public DPRaycastMode RaycastMode
        {
            get { return raycastMode; }
            set { raycastMode = value; }
        }
        #endregion

        void OnEnable()
        {
            if (!activeReceivers.Contains(this)) activeReceivers.Add(this);
            ListenToInput();
        }

        void OnDisable()
        {
            activeReceivers.Remove(this);
        }

        void OnDestroy()
        {
            activeReceivers.Remove(this);
        }

        /// <summary>
        /// Hands a touch to this receiver as if it had begun over it: the rest of the touch
        /// (touching, release) comes here, and <see cref="OnTouch"/> is raised.
        /// </summary>
        public void OnReceiverTouch(DPRaycastHit hit)
        {
            hit.raycastReceiver = this;
            if (hit.camera == null) hit.camera = RaycastCamera;
            if (hit.touch != null) hit.touch.raycastReceiver = this;
            Raise(OnTouch, hit);
        }

        /// <summary>
        /// True when the screen point lies over one of the receiver's colliders.
        /// </summary>
        public bool IsUnderScreenPoint(Vector2 screenPosition)
        {
            Camera cam = RaycastCamera;
            if (cam == null) return false;
            foreach (RaycastHit2D hit in CastThrough(cam, screenPosition))
            {
                if (hit.collider != null && hit.collider.gameObject == gameObject) return true;
            }
            return false;
        }

        #region Input
        /// <summary>
        /// Subscribes the receivers to the current input object once.
        /// </summary>
        static void ListenToInput()
        {
            DPInput input = DPInput.Instance;
            if (ReferenceEquals(listenedInput, input)) return;
            listenedInput = input;
            input.OnTouchDown += HandleTouchDown;
            input.OnTouching += HandleTouching;
            input.OnTouchUp += HandleTouchUp;
        }

        static void HandleTouchDown(DPTouch touch)
        {
            if (touch.raycastReceiver != null) return;
            // Receivers destroyed without being disabled first (a world emptied at once) drop out.
            activeReceivers.RemoveAll(r => r == null);

            // Hits are cast once per camera and shared by the receivers looking through it.
            Dictionary<Camera, RaycastHit2D[]> hitsByCamera = new Dictionary<Camera, RaycastHit2D[]>();
            foreach (DPRaycastReceiver receiver in activeReceivers.OrderByDescending(r => r.RaycastCamera != null ? r.RaycastCamera.depth : 0f).ToArray())
            {
                if (receiver == null || !receiver.isActiveAndEnabled) continue;
                Camera cam = receiver.RaycastCamera;
                if (cam == null) continue;

                RaycastHit2D[] hits;
                if (!hitsByCamera.TryGetValue(cam, out hits))
                {
                    hits = CastThrough(cam, touch.touchPosition);
                    hitsByCamera[cam] = hits;
                }

                if (receiver.IsTopHit(hits))
                {
                    receiver.OnReceiverTouch(receiver.MakeHit(touch, cam));
                    return;
                }
            }
        }

        static void HandleTouching(DPTouch touch)
        {
            DPRaycastReceiver receiver = touch.raycastReceiver;
            if (receiver == null) return;
            receiver.Raise(receiver.OnTouching, receiver.MakeHit(touch, receiver.RaycastCamera));
        }

        static void HandleTouchUp(DPTouch touch)
        {
            DPRaycastReceiver receiver = touch.raycastReceiver;
            if (receiver == null) return;
            DPRaycastHit hit = receiver.MakeHit(touch, receiver.RaycastCamera);
            receiver.Raise(receiver.OnRelease, hit);
            // The touch was let go over the receiver it began on: a tap or a click.
            if (receiver != null && receiver.isActiveAndEnabled && receiver.IsUnderScreenPoint(touch.touchPosition))
            {
                receiver.Raise(receiver.OnTouchAndRelease, hit);
            }
            touch.raycastReceiver = null;
        }
        #endregion

        #region Hit testing
        /// <summary>
        /// The 2D colliders under a screen point, nearest to the camera first.
        /// </summary>
        static RaycastHit2D[] CastThrough(Camera cam, Vector2 screenPosition)
        {
            Ray ray = cam.ScreenPointToRay(screenPosition);
            RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray, Mathf.Infinity, cam.cullingMask);
            return InsertionSortByDistance(new List<RaycastHit2D>(hits));
        }

        /// <summary>
        /// A stable sort by distance along the ray, so colliders at the same depth keep the
        /// physics order.
        /// </summary>
        static RaycastHit2D[] InsertionSortByDistance(List<RaycastHit2D> hits)
        {
            for (int i = 1; i < hits.Count; i++)
            {
                RaycastHit2D current = hits[i];
                int j = i - 1;
                while (j >= 0 && hits[j].distance > current.distance)
                {
                    hits[j + 1] = hits[j];
                    j--;
                }
                hits[j + 1] = current;
            }
            return hits.ToArray();
        }

        /// <summary>
        /// True when, by the receiver's mode, the touched collider among the hits is one of the
        /// receiver's own.
        /// </summary>
        bool IsTopHit(RaycastHit2D[] hits)
        {
            if (hits.Length == 0) return false;
            RaycastHit2D top = hits[0];
            if (raycastMode == DPRaycastMode.Raycast2DSorted)
            {
                for (int i = 1; i < hits.Length; i++)
                {
                    if (IsDrawnAbove(hits[i], top)) top = hits[i];
                }
            }
            return top.collider != null && top.collider.gameObject == gameObject;
        }

        /// <summary>
        /// Higher sorting layer first, then higher order in layer; a collider without a sorting
        /// proxy is below every collider that has one.
        /// </summary>
        static bool IsDrawnAbove(RaycastHit2D a, RaycastHit2D b)
        {
            IDPRaycastReceiverSortingProxy proxyA = a.collider != null ? a.collider.GetComponent<IDPRaycastReceiverSortingProxy>() : null;
            IDPRaycastReceiverSortingProxy proxyB = b.collider != null ? b.collider.GetComponent<IDPRaycastReceiverSortingProxy>() : null;
            if (proxyA == null) return false;
            if (proxyB == null) return true;
            int layerA = proxyA.GetSortingLayerValue();
            int layerB = proxyB.GetSortingLayerValue();
            if (layerA != layerB) return layerA > layerB;
            return proxyA.GetOrderInLayer() > proxyB.GetOrderInLayer();
        }

        /// <summary>
        /// The hit for a touch: the point under the finger at the receiver's depth.
        /// </summary>
        DPRaycastHit MakeHit(DPTouch touch, Camera cam)
        {
            DPRaycastHit hit = new DPRaycastHit();
            hit.touch = touch;
            hit.camera = cam;
            hit.raycastReceiver = this;
            hit.worldPosition = transform.position;
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(touch.touchPosition);
                Plane depthPlane = new Plane(Vector3.forward, transform.position);
                float enter;
                hit.worldPosition = depthPlane.Raycast(ray, out enter) ? ray.GetPoint(enter) : ray.origin;
            }
            return hit;
        }
        #endregion

        void Raise(TouchHandler handler, DPRaycastHit hit)
        {
            if (handler != null) handler(hit);
        }
    }
}
