using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// First aid center wheel chair.
    /// </summary>
    public class FirstAidCenterWheelChair : ItemDraggable
    {
        /// <summary>
        /// Whether an animal sits in the wheel chair.
        /// </summary>
        private bool isAnimalInside;

        /// <summary>
        /// Determines whether the wheel chair's has an animal inside.
        /// </summary>
        /// <value><c>true</c> if this instance is animal inside; otherwise, <c>false</c>.</value>
        public bool IsAnimalInside
        {
            // This is read-only from outside. Only the attach and detach handlers below change it.
            get
            {
                return this.isAnimalInside;
            }
        }

        /// <summary>
        /// Init related functions.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing the handler first stops a repeated Initialize from subscribing twice.
                LocalSceneManager.Instance.OnSceneInitialized -= this.OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += this.OnSceneInited;
            }
        }

        /// <summary>
        /// When scene is initilaized, set CanWrap -> false
        /// </summary>
        private void OnSceneInited()
        {
            // After the scene loads, the wheel chair can no longer be wrapped, whatever the
            // default effect settings say.
            this.effectManager.CanWrap = false;
        }

        /// <summary>
        /// The behaviour when atatch an animal.
        /// </summary>
        /// <param name="area">Area.</param>
        /// <param name="item">Item.</param>
        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            // Only Animal items change the flag. Any other attached item leaves it as it was.
            if (item is Animal)
                this.isAnimalInside = true;
        }

        /// <summary>
        /// The behaviour when detach an animal.
        /// </summary>
        /// <param name="area">Area.</param>
        /// <param name="item">Item.</param>
        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            // Detaching any animal clears the flag, even if the chair has more than one attach
            // area.
            if (item is Animal)
                this.isAnimalInside = false;
        }

        /// <summary>
        /// The behaviour when the wheel chair's is attached to animal' hand.
        /// </summary>
        /// <param name="animal">Animal.</param>
        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            // While an animal is holding the chair, its sit areas go idle so nothing can be seated
            // in it.
            this.ToggleSitArea(false);
        }

        /// <summary>
        /// The behaviour when the wheel chair's detach from animal hand.
        /// </summary>
        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            // When the chair is let go, the sit areas become active again.
            this.ToggleSitArea(true);
        }

        /// <summary>
        /// Toggles the sit area.
        /// </summary>
        /// <param name="isEnable">If set to <c>true</c> is enable.</param>
        private void ToggleSitArea(bool isEnable)
        {
            foreach (var area in this.ownedAreas)
                area.ToggleArea(isEnable ? ObjectState.Active : ObjectState.Idle);
        }
    }
}
