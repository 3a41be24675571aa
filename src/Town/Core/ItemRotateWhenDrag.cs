/*
 * Tilts an item's model to a pouring angle while the item is dragged and back to zero when the
 * drag ends, using DOTween local rotations. Drag start also starts particles and a custom item
 * sound, except for wrapped items. Drag end stops both, using the sound id held in soundID.
 * Attaching to an area completes any running rotation before the base attach logic runs.
 */
using DG.Tweening;

using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemRotateWhenDrag : ItemDraggable
    {
        [SerializeField]
        private Transform model;
        
        [SerializeField]
        private float rotateAngle = 145.0f;

        [SerializeField]
        private float rotateToPouringTime = 0.3f;

        [SerializeField]
        private float rotateToDefaultTime = 0.3f;

        [SerializeField]
        private string soundName = "Pepper";

        private int? soundID;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Running tweens on model are killed so they do not keep driving a destroyed
            // transform.
            model.DOKill();
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if(!IsWrapped()) 
            {
                RotateToPouring();
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            RotateToDefault();
            base.HandleOnDragEndSpecificActions();
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            // DOKill(true) completes the running rotation, so the model snaps to its end angle
            // before attaching.
            model.DOKill(true);
            base.OnAttachedToArea(area);
        }

        private void RotateToPouring()
        {
            // Killing first stops a running return-to-default rotation from fighting the new one.
            model.DOKill();
            model.DOLocalRotate(new Vector3(0.0f , 0.0f, rotateAngle),rotateToPouringTime);
            PlayParticle();
            PlaySound(soundName);
        }

        private void RotateToDefault()
        {
            model.DOKill();
            model.DOLocalRotate(Vector3.zero, rotateToDefaultTime);

            StopParticel();
            // A null soundID means nothing is playing. Clearing it after stopping lets the next
            // drag start a new sound.
            if(soundID.HasValue) 
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID.Value);
                soundID = null;
            }
        }

        public virtual void PlaySound(string soundName) 
        {
            // Only one sound plays at a time; further calls are ignored while soundID holds an id.
            if(!soundID.HasValue)
            {
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(soundName, this.transform, true);
            }
        }

        /// <summary>
        /// Empty particle hooks for subclasses, called at drag start and drag end.
        /// </summary>
        public virtual void PlayParticle() { }

        public virtual void StopParticel() { }
    }
}
