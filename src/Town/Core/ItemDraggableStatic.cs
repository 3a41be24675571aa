/*
 * Makes a draggable that returns to a remembered position. Starting a drag resets its rotation,
 * stops any move-back tween, locks camera movement and plays a pick-up sound. Ending a drag asks
 * the first action area the item touched to place it back and unlocks the camera. A camera floor
 * change forces an immediate release, and scene initialization triggers one move-back. The
 * remembered position comes from and goes back into save data.
 */
using UnityEngine;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ItemDraggableStatic : ItemDraggable
    {
        private PositionData? defaultPosition;
        private Sequence movebackSequence;
        /// <summary>
        /// Only the first area reported through OnItemTriggeredArea is kept; later ones are
        /// ignored.
        /// </summary>
        protected ActionArea parentArea = null;

        public override void Initialize()
        {
            base.Initialize();
            LocalSceneManager.Instance.CameraController.OnTryingToMoveCameraFloor += OnCameraMoveToOtherFloor;
            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            TryKillSequence();
            if (LocalSceneManager.Instance != null)
            {
                LocalSceneManager.Instance.CameraController.OnTryingToMoveCameraFloor -= OnCameraMoveToOtherFloor;
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            // The handler unsubscribes itself, so the move-back on scene start happens only once.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            MoveBackToInitialPlace();
        }

        private void OnCameraMoveToOtherFloor()
        {
            // The camera is unlocked and the item dropped at once, so a floor change does not
            // leave the item held.
            LocalSceneManager.Instance.CameraController.UnlockCameraMovement();
            ReleaseImmidiately();
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            transform.rotation = Quaternion.identity;
            TryKillSequence();
            LocalSceneManager.Instance.CameraController.LockCameraMovement();
            if (onDragStartSound != null)
                ItemSoundManager.Instance.PlayCustomItemSound(onDragStartSound.name, transform, true);
            else
                ItemSoundManager.Instance.PlayGeneralPickUp(transform);
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            MoveBackToInitialPlace();
            LocalSceneManager.Instance.CameraController.UnlockCameraMovement();
            ToggleDraggingSound(false);
        }

        public override void OnItemTriggeredArea(ActionArea area)
        {
            if (parentArea == null)
            {
                parentArea = area;
            }
        }

        private void MoveBackToInitialPlace()
        {
            // Nothing moves until both a saved position and an area exist.
            if(defaultPosition.HasValue && parentArea != null)
            {
                Vector3 itemLocalPosition = defaultPosition.Value.position;
                // The saved position is passed as a Vector2, so its z value is dropped.
                parentArea.TriggerAction(this, true, (Vector2)itemLocalPosition);
            }
        }

        void OnItemPlacedBack(ItemDraggable item)
        {
            movebackSequence = null;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // The data must be an ItemSaveData; otherwise the as cast yields null and reading
            // Position throws.
            defaultPosition = (data as ItemSaveData).Position;
        }

        public override SaveData GetSaveData()
        {
            ItemSaveData itemData = (ItemSaveData)base.GetSaveData();
            // The position is written only when one is known; otherwise the base save data is
            // returned unchanged.
            if (defaultPosition != null)
                itemData.Position = (PositionData)defaultPosition;
            return itemData;
        }

        protected void TryKillSequence()
        {
            // IsActive skips tweens that have already been killed or finished; Kill(false) stops
            // the sequence without jumping it to its end.
            if(movebackSequence != null && movebackSequence.IsActive())
            {
                movebackSequence.Kill(false);
            }
        }
    }
}
