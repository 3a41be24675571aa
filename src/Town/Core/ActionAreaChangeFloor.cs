/*
 * Stairs area that moves an animal to the floor above or below. On a normal drop, the item is
 * hidden, the camera moves one floor, and the item is reparented under the target area at the
 * stairs exit. After 0.25 s it jumps to a random point inside animalTargetPosition; on landing it
 * is shown again, released here and attached to the target area. ForceTriggerAction does the same
 * hand-over at once, without a camera move or animation, and a looping arrow is shown while any
 * animal is dragged.
 */
using UnityEngine;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
	public class ActionAreaChangeFloor : ActionAreaAttach
	{
        /// <summary>
        /// A value of 1 means up; any other value means down.
        /// </summary>
        [SerializeField]
        private int direction = 0;
        [SerializeField]
        private Transform animalStairsExitPoint;
        [SerializeField]
        private Collider2D animalTargetPosition;
        /// <summary>
        /// When unset, the destination floor's floorActionAreaAttach is used instead; at least one
        /// of the two must be available before an animal is moved.
        /// </summary>
        [SerializeField]
        private ActionAreaAttach animalTargetArea;
        [SerializeField]
        private SVGImporter.SVGRenderer arrow;

        private Tweener arrowTweener;
        private Sequence jumpTweener;
        /// <summary>
        /// Area chosen for the current move, kept so OnAnimalLanded can attach the animal after the
        /// jump.
        /// </summary>
        private ActionAreaAttach targetAttachArea;

        public override void Initialize()
        {
            base.Initialize();

            // Removing first keeps repeated Initialize calls from adding the handler twice to the
            // static event.
            Animal.OnAnimalDragToggled -= OnAnimalDragToggled;
            Animal.OnAnimalDragToggled += OnAnimalDragToggled;
        }

        private void OnAnimalDragToggled(bool drag)
        {
            if(drag)
            {
                TryShowArrow();
            }
            else
            {
                HideArrow();
            }
        }

        private void TryShowArrow()
        {
            if(arrow != null)
            {
                ShowArrow();
            }
        }

        private void ShowArrow()
        {
            arrow.enabled = true;
            arrow.transform.localScale = Vector3.one;
            // Pulses between scale 1 and 1.5, one second each way, looping until killed.
            arrowTweener =  arrow.transform.DOScale(Vector3.one * 1.5f, 1).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }

        private void HideArrow()
        {

            if (arrow != null)
            {
                arrow.enabled = false;
                if (arrowTweener != null && arrowTweener.IsPlaying())
                {
                    arrowTweener.Kill();
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The event is static, so the handler must be removed here or the event keeps
            // referencing this destroyed area.
            Animal.OnAnimalDragToggled -= OnAnimalDragToggled;
            HideArrow();
            if (jumpTweener != null)
            {
                jumpTweener.Kill();
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
        {
            itemDraggable.ToggleObject(ObjectState.InActive, true);
            var cameraController = LocalSceneManager.Instance.CameraController;
            CameraFloorLevel destFloor;
            if(direction == 1)
            {
                // destFloor is looked up before the camera moves, so it is the neighbour of the
                // floor the animal is leaving.
                cameraController.FloorLevelContainer.GetFloorLevelNeighbour(out destFloor, cameraController.CurrentFloorLevel, true);
                cameraController.MoveToNextFloorLevel();
            }
            else
            {
                cameraController.FloorLevelContainer.GetFloorLevelNeighbour(out destFloor, cameraController.CurrentFloorLevel, false);
                cameraController.MoveToPreviousFloorLevel();
            }
            targetAttachArea = animalTargetArea;
            if(targetAttachArea == null && destFloor != null)
            {
                targetAttachArea = destFloor.floorActionAreaAttach;
            }
            itemDraggable.transform.parent = targetAttachArea.transform;
            itemDraggable.transform.position = animalStairsExitPoint.position;
            // LetAnimalJumpIn runs 0.25 s later, with moveUp true only when direction is 1, giving
            // jump power 5 up or 2 down.
            this.Invoke(() => { LetAnimalJumpIn(itemDraggable, direction == 1); }, 0.25f);
        } 

        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition)
        {
            // Calls the trigger hook and then interrupts at once, so the stairs do not keep the
            // item.
            OnActionTriggered(item);
            InterruptAction(item);
            var cameraController = LocalSceneManager.Instance.CameraController;
            CameraFloorLevel destFloor;
            if (direction == 1)
            {
                cameraController.FloorLevelContainer.GetFloorLevelNeighbour(out destFloor, cameraController.CurrentFloorLevel, true);
            }
            else
            {
                cameraController.FloorLevelContainer.GetFloorLevelNeighbour(out destFloor, cameraController.CurrentFloorLevel, false);
            }
            targetAttachArea = animalTargetArea;
            if (targetAttachArea == null && destFloor != null)
            {
                targetAttachArea = destFloor.floorActionAreaAttach;
            }
            item.transform.parent = targetAttachArea.transform;
            Vector2 min = animalTargetPosition.bounds.min;
            Vector2 max = animalTargetPosition.bounds.max;
            // There is no camera move here; the item goes straight to a random point within
            // animalTargetPosition's bounds on the target area.
            targetAttachArea.ForceTriggerAction(item, new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y)));
            return true;
        }

        private void LetAnimalJumpIn(ItemDraggable animal, bool moveUp)
        {
            var min = animalTargetPosition.bounds.min;
            var max = animalTargetPosition.bounds.max;
            var desiredPosition = new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
            float jumpPower = moveUp ? 5f : 2f;
            jumpTweener = animal.transform.DOJump(desiredPosition, jumpPower, 1, 1f).OnComplete(() => { OnAnimalLanded(animal); });
        }

        private void OnAnimalLanded(ItemDraggable animal)
        {
            animal.ToggleObject(ObjectState.Active, true);
            // The animal is released from the stairs before the target area takes it.
            InterruptAction(animal);
            jumpTweener = null;
            targetAttachArea.TriggerAction(animal);
        }
    }
}
