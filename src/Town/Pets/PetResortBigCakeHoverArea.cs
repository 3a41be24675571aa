using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Pet resort big cake hover area. Player can put cake candy or cake decorate tools here.
    /// We need <c>PetResortBigCakeItem</c> to control the behaviour of cake candy or cake decorate tools when put item in this area.
    /// </summary>
    public class PetResortBigCakeHoverArea : ActionAreaAttachHover
    {
        /// <summary>
        /// The intervesl time.
        /// </summary>
        float intervelTime;

        /// <summary>
        /// The big cake item.
        /// </summary>
        [SerializeField]
        private PetResortBigCakeItem bigCakeItem;

        /// <summary>
        /// The count of candy put on the cake.
        /// </summary>
        private int candyCount;

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            // This is time since the last candy was added. It starts at zero, so no candy can be
            // added in the first 0.5 seconds.
            intervelTime += Time.deltaTime;
        }

        /// <summary>
        /// When item hover the big cake.
        /// </summary>
        /// <param name="itemDraggable">Item draggable.</param>
        public override void OnItemHovering(ItemDraggable itemDraggable)
        {
            base.OnItemHovering(itemDraggable);

            // Wrapped items never decorate the cake.
            if (itemDraggable.IsWrapped())
                return;

            var bag = itemDraggable as PetsResortCakePastryBag;
            if (bag)
            {
                // Only the first pastry bag sets the decoration. Later bags leave it unchanged.
                if (bigCakeItem.HaveNotDecoration)
                    bigCakeItem.SetCakeDecoration((int)bag.CurrentPastryBagType);
                
                return;
            }

            var candy = itemDraggable as PetResortCakeCandyItem;
            // Candy is added at most once every 0.5 seconds while hovering, up to MaxCandyCount.
            if (candy && intervelTime > 0.5f && candyCount < PetResortBigCakeItem.MaxCandyCount)
            {
                intervelTime = 0f;
                // The local count starts at zero and is not read from the cake. After a save is
                // loaded, the cake keeps its higher count, because SetCakeCandyCount ignores lower
                // values.
                bigCakeItem.SetCakeCandyCount(++candyCount);
            }
        }
    }
}
