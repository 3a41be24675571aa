/*
 * Pans the street camera horizontally by drag and snaps it to stop points. It keeps portal labels
 * at the screen edges and runs the zoom with a white fade when a portal is tapped. Initialize must
 * run first: it places the rig, finds the Camera, subscribes to touch-down, computes
 * world-per-pixel factors and creates a 5-sample drag buffer. One finger drives a drag at a time.
 * Update averages that finger's horizontal delta, moves the rig and clamps it, and the release
 * snaps to a stop point. ZoomIn turns dragging off, and only resuming from pause turns it back on.
 */
#region Using Declarations
using System;
using UnityEngine;
using ZenvoRix;
using DPParentsLock;
using DG.Tweening;
using SVGImporter;
#endregion

namespace DRATEREX.Town.Core
{
    public class SharedStreetCamera : MonoBehaviour
    {
        #region Variables
        private const float CAMERA_ZOOM_DURATION = 1f;

        private const float WHITE_SCREEN_FADE_IN_DELAY = 0.4f;

        /// <summary>
        /// These "FOV" values are orthographic sizes, applied through UpdateCameraFOV.
        /// </summary>
        private const float CAMERA_NORMAL_FOV = 12.3f;

        private const float CAMERA_ZOOM_IN_FOV = 5f;

        /// <summary>
        /// Tolerance in world units, used both for stop boundaries and to tell a fling from a slow
        /// release.
        /// </summary>
        private const float CAMERA_TWEEN_TRIGGER = 0.01f;

        private const float CAMERA_TWEEN_SPEED = 15f;

        [Header("Move camera")]
        [SerializeField]
        private Transform leftBoarder = null;

        [Header("Move camera")]
        [SerializeField]
        private Transform rightBoarder = null;

        /// <summary>
        /// Ordered left to right with ascending x. Game index 1 maps to element 0. The snapping
        /// logic reads pairs, so it needs at least two points.
        /// </summary>
        [SerializeField]
        private Transform[] cameraStopPoints = null;

        [Header("Keep portal in screen")]
        [SerializeField]
        private SharedStreetPortal[] portals = null;

        /// <summary>
        /// World distance beyond the screen edge over which a portal label's zoom rate falls from 1
        /// to 0.
        /// </summary>
        [SerializeField]
        private float checkDistance;

        [Header("Fade")]
        [SerializeField]
        private SVGRenderer whiteMask = null;

        private bool cameraEnabled = true;

        private bool initialized;

        private Camera camera;

        private Sequence zoomSequence;

        private Vector3 cameraOriginalPosition;

        /// <summary>
        /// The finger that owns the current drag, or null when none does.
        /// </summary>
        private int? fingerId;

        /// <summary>
        /// World units per screen pixel: orthographicSize * 2 / height. For example, a size of 12.3
        /// with a height of 1230 gives 0.02.
        /// </summary>
        private float screenFactor;

        /// <summary>
        /// Half the visible width in world units. For example, 12.3 / 1230 * 1640 gives 16.4.
        /// </summary>
        private float screenHalfWidth;

        private DataStatistics dragData;

        private float deltaOffset;

        private Tweener cameraMoveTweener;
        #endregion

        #region Public Methods
        public void Initialize(int gameIndex)
        {
            int lookTimes = TownPlayerPrefsHelper.Instance.LookPetWorldShareMapTimes;

            // Skipped on the very first share map opening. For the next three openings, the view
            // starts at the stop for game index 4 with input off, waits 2 seconds, then glides for
            // 1 second to this game's stop and turns input back on.
            if (!TownPlayerPrefsHelper.Instance.firstlyOpenShareMap && lookTimes < 3)
            {
                int petWorldGameIndex = 4;

                TownPlayerPrefsHelper.Instance.SaveLookPetWorldShareMapTimes(lookTimes + 1);
                InitializeCameraPosition(GetCameraReferencePosition(petWorldGameIndex));

                ToggleCameraFunction(false);
                TownGameSettings.ToggleInput(false);

                transform.DOMove(GetCameraReferencePosition(gameIndex), 1f).SetDelay(2f).OnComplete(() =>
                {
                    ToggleCameraFunction(true);
                    TownGameSettings.ToggleInput(true);
                    InitializeCameraPosition(GetCameraReferencePosition(gameIndex));
                });
            }
            else
            {
                InitializeCameraPosition(GetCameraReferencePosition(gameIndex));
            }

            DPInput.Instance.OnTouchDown += HandleOnTouchDown;

            screenFactor = camera.orthographicSize * 2 / Screen.height;
            screenHalfWidth = camera.orthographicSize / Screen.height * Screen.width;

            dragData = new DataStatistics(5);

            ResetZoomInState();

            initialized = true;
        }

        public void ToggleCameraFunction(bool on)
        {
            cameraEnabled = on;
        }

        public void ZoomIn(Vector3 position, Action callback)
        {
            // Any previous zoom and snap tween are stopped first, so they cannot fight over the
            // transforms.
            ToggleCameraFunction(false);

            KillZoomSequence();

            KillMoveCameraTween();

            StartZoomInSequence(position, callback);
        }

        #endregion

        #region Unity
        private void OnApplicationPause(bool pause)
        {
            // A null camera means Initialize has not run yet, so there is nothing to reset.
            if (camera == null)
            {
                return;
            }

            if (pause)
            {
                KillZoomSequence();
            }
            else
            {
                // Resuming restores dragging, the normal size, the hidden mask and the camera's
                // local offset after an interrupted or finished zoom.
                ToggleCameraFunction(true);
                ResetZoomInState();
            }
        }

        private void OnDestroy()
        {
            // Removing a handler that was never added has no effect on a C# event, so this is
            // harmless when no drag is active.
            DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
            DPInput.Instance.OnTouchDown -= HandleOnTouchDown;
            KillZoomSequence();
        }
        #endregion

        #region Private Methods
        private void StartZoomInSequence(Vector3 position, Action callback)
        {
            UpdateWhiteMaskAlpha(0);
            whiteMask.enabled = true;

            zoomSequence = DOTween.Sequence();
            // The child camera moves and its size shrinks from 12.3 to 5 together over 1 second.
            // The mask fades in from 0.4 seconds for 0.6 seconds, so it turns fully white as the
            // zoom ends.
            zoomSequence.Append(camera.transform.DOMove(position, CAMERA_ZOOM_DURATION));
            zoomSequence.Join(DOTween.To(UpdateCameraFOV, CAMERA_NORMAL_FOV, CAMERA_ZOOM_IN_FOV, CAMERA_ZOOM_DURATION));
            zoomSequence.Insert(WHITE_SCREEN_FADE_IN_DELAY, DOTween.To(UpdateWhiteMaskAlpha, 0, 1, CAMERA_ZOOM_DURATION - WHITE_SCREEN_FADE_IN_DELAY));
            zoomSequence.OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        private void KillZoomSequence()
        {
            if (zoomSequence != null && zoomSequence.IsPlaying())
            {
                zoomSequence.Kill();
            }
        }

        private void ResetZoomInState()
        {
            UpdateWhiteMaskAlpha(0);
            whiteMask.enabled = false;

            UpdateCameraFOV(CAMERA_NORMAL_FOV);
            // The zoom moved the child camera, so its local offset taken at initialization is
            // restored.
            camera.transform.localPosition = cameraOriginalPosition;
        }

        private void UpdateCameraFOV(float fov)
        {
            camera.orthographicSize = fov;
        }

        private void UpdateWhiteMaskAlpha(float alpha)
        {
            var color = whiteMask.color;
            color.a = alpha;
            whiteMask.color = color;
        }

        private Vector3 GetCameraReferencePosition(int gameIndex)
        {
            // Clamped index: 0 or below gives the first stop, and values past the end give the
            // last. For example, index 4 with three stops gives element 2.
            return cameraStopPoints[Mathf.Clamp(gameIndex - 1, 0, cameraStopPoints.Length - 1)].position;
        }

        private void InitializeCameraPosition(Vector3 position)
        {
            transform.position = position;
            // The Camera is fetched here, so this must run before anything that reads the camera.
            camera = GetComponentInChildren<Camera>();
            cameraOriginalPosition = camera.transform.localPosition;
        }

        private void HandleOnTouchDown(DPTouch touch)
        {
            // A touch that starts a load (the back button) is already dropped by its input switch-off.
            if (DPParentsLockManager.IsActiveAndVisible || DRATEREX.Base.DPBase.IsOnScreen || TownLoader.IsLoading())
            {
                return;
            }

            // A second finger is ignored while one is already dragging. Touching also stops any
            // snap glide.
            if (cameraEnabled && !fingerId.HasValue)
            {
                fingerId = touch.fingerId;
                KillMoveCameraTween();
                // The touch-up handler is attached only during a drag and removed on that finger's
                // release.
                DPInput.Instance.OnTouchUp += HandleOnTouchUp;
            }
        }

        private void HandleOnTouchUp(DPTouch touch)
        {
            if (fingerId.HasValue && fingerId.Value == touch.fingerId)
            {
                DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
                fingerId = null;
                // Clearing the buffer means the next drag does not average in old samples.
                dragData.Clear();

                if (cameraEnabled)
                {
                    TweenToTargetPoint();
                }
                // Reset after the snap decision, which relies on the final drag velocity.
                deltaOffset = 0;
            }
        }

        private void Update()
        {
            Vector3 offset;
            if (cameraEnabled && fingerId.HasValue)
            {
                // Converts the pixel delta to world units and averages the last 5 frames. The sign
                // is flipped so the street follows the finger.
                dragData.Append(DPInput.GetTouch(fingerId.Value).deltaPosition.x * screenFactor);
                deltaOffset = -dragData.Average();
                offset = new Vector3(deltaOffset, 0f, 0f);
                MoveCamera(offset);
                ClampPosition();
            }

            if (initialized && cameraEnabled)
            {
                UpdatePortalLabelPosition();
            }
        }

        private void MoveCamera(Vector3 offset)
        {
            transform.position += offset;
        }

        private void ClampPosition()
        {
            // Snaps the whole position, including y and z, to the border transform.
            if (transform.position.x < leftBoarder.position.x)
            {
                transform.position = leftBoarder.position;
            }
            else if (transform.position.x > rightBoarder.position.x)
            {
                transform.position = rightBoarder.position;
            }
        }

        private void TweenToTargetPoint()
        {
            int index = -1;

            // Finds the segment the camera is in. For example, with stops at x 0, 10 and 20 and
            // the camera at 13, i = 2 matches, giving index 1. With no match, the last segment is
            // used.
            for (int i = 1; i < cameraStopPoints.Length; i++)
            {
                if (transform.position.x < cameraStopPoints[i].position.x - CAMERA_TWEEN_TRIGGER)
                {
                    index = i - 1;
                    break;
                }
            }

            if (index == -1)
            {
                index = cameraStopPoints.Length - 2;
            }

            int targetIndex = 0;

            if (transform.position.x > cameraStopPoints[cameraStopPoints.Length - 1].position.x)
            {
                targetIndex = cameraStopPoints.Length - 1;
            }
            else if (Mathf.Abs(deltaOffset) > CAMERA_TWEEN_TRIGGER)
            {
                // After a fling, the snap goes in the drag direction. A negative offset gives the
                // left stop of the segment, and a positive one gives the right stop.
                targetIndex = deltaOffset < 0 ? index : index + 1;
            }
            else
            {
                // For a slow release, the nearer stop is chosen. For example, at 13 the distances
                // are 3 and 7, so the stop at 10 wins.
                targetIndex = transform.position.x - cameraStopPoints[index].position.x < cameraStopPoints[index + 1].position.x - transform.position.x ? index : index + 1;
            }

            float duration = Mathf.Abs(transform.position.x - cameraStopPoints[targetIndex].position.x) / CAMERA_TWEEN_SPEED;
            // Labels are repositioned on every tween step, because Update skips them while no
            // finger is down only if the camera is disabled.
            cameraMoveTweener = transform.DOMove(cameraStopPoints[targetIndex].position, 0.5f).OnUpdate(UpdatePortalLabelPosition);
        }

        private void KillMoveCameraTween()
        {
            if (cameraMoveTweener != null && cameraMoveTweener.IsPlaying())
            {
                cameraMoveTweener.Kill();
            }
        }

        private void UpdatePortalLabelPosition()
        {
            float cameraX = transform.position.x;

            for (int i = 0; i < portals.Length; i++)
            {
                float distance = portals[i].transform.position.x - cameraX;
                // A rate of 1 means the portal is exactly at the screen edge. It is above 1 when
                // the portal is inside the view and 0 at checkDistance beyond the edge. For
                // example, a distance of 21.4 with a half width of 16.4 and a checkDistance of 10
                // gives 0.5. The label x is placed at the screen edge on the portal's side.
                float zoomRate = 1 - (Mathf.Abs(distance) - screenHalfWidth) / checkDistance;
                portals[i].SetLabelPositionX(cameraX + Mathf.Sign(distance) * screenHalfWidth, zoomRate);
            }
        }
        #endregion
    }
}
