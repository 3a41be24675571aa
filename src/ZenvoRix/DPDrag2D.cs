using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Drags its object in 2D: the point under the finger is found on the drag plane held by
    /// the <see cref="DragAreaController"/> (kept inside that <see cref="DPPlane"/>), or at the
    /// object's own depth when there is no plane. The object keeps its depth.
    /// </summary>
    public class DPDrag2D : DPDrag
    {
        [SerializeField] private DPDragAreaController dragAreaController = new DPDragAreaController();

        /// <summary>
        /// Offset on screen from the finger to the held point, fixed at the drag start.
        /// </summary>
        Vector2 touchScreenOffset;

        /// <summary>
        /// Where the object is heading; it moves there at the settings' move speed.
        /// </summary>
        Vector3 targetPosition;

        /// <summary>
        /// Angle of the finger around the object at the drag start, for the rotate modes.
        /// </summary>
        float startFingerAngle;
        float startRotationZ;

        Rigidbody2D body;

        #region Properties
        public DPDragAreaController DragAreaController
        {
            get
            {
                if (dragAreaController == null) dragAreaController = new DPDragAreaController();
                return dragAreaController;
            }
        }
        #endregion

        void Awake()
        {
            body = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Keeps moving toward the finger between touch events, so a slow move speed still
        /// arrives while the finger rests.
        /// </summary>
        void Update()
        {
            if (State == DragState.Dragging) MoveTowardTarget();
        }

        protected override void BeginDrag(DPTouch touch)
        {
            Vector3 held = GetHeldPoint();
            targetPosition = transform.position;
            touchScreenOffset = Vector2.zero;
            Camera cam = DragCamera;
            if (cam != null && Settings.keepInitialTouchScreenOffset)
            {
                Vector3 heldOnScreen = cam.WorldToScreenPoint(held);
                touchScreenOffset = new Vector2(heldOnScreen.x, heldOnScreen.y) - touch.touchPosition;
            }
            if (cam != null)
            {
                startFingerAngle = GetFingerAngle(cam, touch.touchPosition);
                startRotationZ = transform.eulerAngles.z;
            }
        }

        protected override void DragTo(DPTouch touch)
        {
            Camera cam = DragCamera;
            if (cam == null) return;

            switch (Settings.dragMode)
            {
                case DPDragModeType.MoveTransform:
                case DPDragModeType.MovePhysics:
                    Vector3 point;
                    if (GetPointUnderFinger(cam, touch.touchPosition + touchScreenOffset, out point))
                    {
                        // The held point goes under the finger, so the origin keeps its distance
                        // from it.
                        targetPosition = point + (transform.position - GetHeldPoint());
                        targetPosition.z = transform.position.z;
                    }
                    MoveTowardTarget();
                    break;
                case DPDragModeType.RotateTransform:
                case DPDragModeType.RotatePhysics:
                    float angle = startRotationZ + GetFingerAngle(cam, touch.touchPosition) - startFingerAngle;
                    if (Settings.dragMode == DPDragModeType.RotatePhysics && body != null) body.MoveRotation(angle);
                    else transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
                    break;
                case DPDragModeType.Idle:
                    break;
            }
        }

        /// <summary>
        /// The point held under the finger: the custom pivot when it is on, else the origin.
        /// </summary>
        Vector3 GetHeldPoint()
        {
            CustomPivot customPivot = Settings.customPivot;
            if (customPivot != null && customPivot.enabled && customPivot.pivot != null) return customPivot.pivot.position;
            return transform.position;
        }

        /// <summary>
        /// The world point under a screen point: on the drag plane (kept inside it) or, without
        /// one, at the held point's depth.
        /// </summary>
        bool GetPointUnderFinger(Camera cam, Vector2 screenPosition, out Vector3 point)
        {
            Ray ray = cam.ScreenPointToRay(screenPosition);
            Plane depthPlane = new Plane(Vector3.forward, GetHeldPoint());
            float enter;
            if (!depthPlane.Raycast(ray, out enter))
            {
                point = Vector3.zero;
                return false;
            }
            point = ray.GetPoint(enter);

            DPPlane plane = DragAreaController.fallbackPlane;
            if (plane != null)
            {
                Vector3 onPlane;
                if (plane.Raycast(ray, out onPlane))
                {
                    Vector3 clamped = plane.ClampPoint(onPlane);
                    point = new Vector3(clamped.x, clamped.y, point.z);
                }
            }
            return true;
        }

        /// <summary>
        /// Angle in degrees of the finger around the object's origin, on screen.
        /// </summary>
        float GetFingerAngle(Camera cam, Vector2 screenPosition)
        {
            Vector3 origin = cam.WorldToScreenPoint(transform.position);
            Vector2 direction = screenPosition - new Vector2(origin.x, origin.y);
            return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

        void MoveTowardTarget()
        {
            Vector3 next = targetPosition;
            float speed = Settings.moveSpeed;
            if (speed > 0.0f)
            {
                float t = 1.0f - Mathf.Exp(-10.0f * speed * Time.deltaTime);
                next = Vector3.Lerp(transform.position, targetPosition, t);
            }
            if (Settings.dragMode == DPDragModeType.MovePhysics && body != null) body.MovePosition(next);
            else transform.position = next;
        }
    }
}
