/*
 * Turns a lamp arm to follow a dragged target. A touch is handed to the draggable target's first
 * raycast receiver. Each drag event from that target then eases the arm's z rotation toward the
 * angle between straight down and the target's direction, limited to maxAngle on either side. An
 * arm sound plays while the arm is far from that angle, and it stops when the tracked finger
 * lifts. Initialize must run before any drag event reaches this lamp.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterAstralLampRotatingController : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        Transform rotateRoot;
        [SerializeField]
        FirstAidCenterDraggableTarget draggableTarget = default;

        /// <summary>
        /// Holds the finger that started the drag. It starts at 0 and is reset to -1 when that
        /// finger is released.
        /// </summary>
        int fingerID = default;
        [SerializeField]
        float maxAngle = 40;
        [SerializeField]
        float speed = 2;
        Vector3 lastTargetPosition = Vector3.zero;


        /// <summary>
        /// -1 means no arm sound is being tracked.
        /// </summary>
        int soundID = -1;

        public void Initialize()
        {
            if (Application.isPlaying)
            {
                // Removing the handler before adding it keeps repeated Initialize calls from
                // subscribing twice.
                draggableTarget.OnItemDragging -= OnTargetDraging;
                draggableTarget.OnItemDragging += OnTargetDraging;
            }
        }

        public void OnTouch(DPRaycastHit hit)
        {
            if (draggableTarget.IsDragging)
            {
                return;
            }
            fingerID = hit.touch.fingerId;

            // The target's first raycast receiver must exist; the touch is passed on to start its
            // drag.
            draggableTarget.Drag.Settings.raycastReceivers[0].OnReceiverTouch(hit);
        }

        void OnTargetDraging(Transform target)
        {
            UpdateLightAngle(target.position);
        }

        public void OnRelease(DPTouch touch)
        {
            if (touch.fingerId == fingerID)
            {
                fingerID = -1;

                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
                soundID = -1;
            }
        }

        void Update()
        {
        }

        void UpdateLightAngle(Vector3 targetPosition)
        {
            Vector2 up = (Vector2)targetPosition - (Vector2)rotateRoot.position;
            // The angle is unsigned, from 0 to 180. A target straight below the root gives 0.
            float angle = Vector2.Angle(Vector2.down, up);
            // A target outside the cone leaves the rotation unchanged. With maxAngle 40, a target
            // at 50 degrees is ignored.
            if (angle > maxAngle)
            {
                return;
            }
            // The sign comes from the side the target is on, so targets left of the root give
            // negative angles.
            if (targetPosition.x < rotateRoot.position.x)
            {
                angle = -angle;
            }

            float current = rotateRoot.eulerAngles.z;
            // eulerAngles.z runs from 0 to 360. Mapping it to -180..180 (350 becomes -10) lets it
            // be compared with the signed goal angle.
            if (current > 180)
            {
                current -= 360;
            }

            // The sound starts only when the gap is over 10 degrees and no tracked sound is still
            // playing.
            if (Mathf.Abs(current - angle) > 10)
            {
                if (soundID == -1 || !LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying(soundID))
                {
                    soundID = LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_AstralLamp_Arm_02", transform);
                }
            }
            // Each drag event moves the arm a fraction speed*deltaTime of the gap. At 60 fps with
            // speed 2 that is about 3.3%.
            angle = Mathf.Lerp(current, angle, speed * Time.deltaTime);

            rotateRoot.eulerAngles = new Vector3(0, 0, angle);
        }
    }
}
