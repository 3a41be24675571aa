/*
 * Machine whose head can be dragged out on a rope. Dragging the head raises the head and rope in
 * sorting order, shows the screen and starts the turn-on and running sounds. Releasing it lowers
 * the sorting, hides the screen, stops those sounds, plays the turn-off sound and tweens the head
 * back to its start, where the reset sound plays. The head's start position is captured at
 * initialization, and drag plane and camera changes are forwarded to the head's drag target.
 */
using DG.Tweening;
using ZenvoRix;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterBreathingMachine : ItemDraggable
    {
        [SerializeField] private GameObject screen;
        [SerializeField] private FirstAidCenterDraggableTarget dragTarget;
        [SerializeField] private Transform head;
        [SerializeField] private Renderer headSvgRenderer;
        [SerializeField] private Renderer ropeRenderer;

        [SerializeField] protected SoundInfo turnOnSound;
        [SerializeField] protected SoundInfo runningSound;
        [SerializeField] protected SoundInfo turnOffSound;
        [SerializeField] protected SoundInfo headResetSound;
		
        /// <summary>
        /// Local start position of the head, recorded in play mode during Initialize and used as
        /// the return target.
        /// </summary>
        private Vector3 headPosition;

        private Tweener moveBackTween;
		
        /// <summary>
        /// A value of -1 means no sound is tracked for that ID.
        /// </summary>
        private int turnOnSoundID = -1;
        private int runningSoundID = -1;
        private int turnOffSoundID = -1;
        private int headResetSoundID = -1;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            if(moveBackTween != null)
            {
                moveBackTween.Kill();
            }
        }

        public override void Initialize()
        {
            base.Initialize();	
            if (Application.isPlaying)
            {
                // Unsubscribing before subscribing avoids duplicate handlers if Initialize runs
                // again.
                dragTarget.OnItemDragStart -= OnHeadDragStart;
                dragTarget.OnItemDragStart += OnHeadDragStart;

                dragTarget.OnItemDragEnd -= OnHeadDragEnd;
                dragTarget.OnItemDragEnd += OnHeadDragEnd;

                headPosition = head.localPosition;
            }
        }
			
        public override void SetDragPlane(DPPlane dragPlane)
        {
            base.SetDragPlane(dragPlane);
            dragTarget.Drag.DragAreaController.fallbackPlane = dragPlane;
        }
			
        public override void SetDragCamera(Camera cam)
        {
            base.SetDragCamera(cam);		
            dragTarget.Drag.Settings.raycastCamera = cam;
        }
			
        private void OnHeadDragStart(Transform transform)
        {
            // Killing a pending return tween stops it from pulling the head back during a new
            // drag.
            if(moveBackTween != null)
            {
                moveBackTween.Kill();
            }

            // This +2 is undone by the -2 on drag end, so the two must stay balanced.
            headSvgRenderer.sortingOrder += 2;
            ropeRenderer.sortingOrder += 2;
            screen.SetActive(true);
				
            TryToStopSound(ref turnOffSoundID);
            TryToStopSound(ref headResetSoundID);
			
            turnOnSoundID = ItemSoundManager.Instance.PlayCustomItemSound(turnOnSound.name, screen.transform, true);
            runningSoundID = ItemSoundManager.Instance.PlayCustomItemSound(runningSound.name, base.transform, true);
        }
			
        private void OnHeadDragEnd(Transform transform)
        {
            if(moveBackTween != null)
            {
                moveBackTween.Kill();
            }

            headSvgRenderer.sortingOrder -= 2;
            ropeRenderer.sortingOrder -= 2;
            screen.SetActive(false);
				
            // Duration comes from ItemTweener, based on the distance the head must travel.
            var moveTime = ItemTweener.GetMoveTime(head.position, headPosition);

            moveBackTween = head.DOLocalMove(headPosition, moveTime).OnComplete(OnHeadReset);
				
            TryToStopSound(ref turnOnSoundID);
            TryToStopSound(ref runningSoundID);
				
            turnOffSoundID = ItemSoundManager.Instance.PlayCustomItemSound(turnOffSound.name, screen.transform, true);
        }
			
        private void OnHeadReset()
        {
            headResetSoundID = ItemSoundManager.Instance.PlayCustomItemSound(headResetSound.name, head.transform, true);
        }
			
        private void TryToStopSound(ref int soundID)
        {
            // The ID is reset only when the sound is still playing; a sound that already finished
            // keeps its old ID.
            if (soundID != -1 && ItemSoundManager.Instance.IsSoundPlaying(soundID))
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
                soundID = -1;
            }
        }
    }
}
