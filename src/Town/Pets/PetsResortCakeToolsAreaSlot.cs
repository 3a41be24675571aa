using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Pets resort cake tools area slot.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class PetsResortCakeToolsAreaSlot : ActionAreaAttachSlot
    {
        /// <summary>
        /// The type of the cup cake. We need this type because we need to check whether item is correct content type when we attach to cake mold.
        /// </summary>
        [SerializeField]
        private CupCakeTypeEnum cupCakeType;

        /// <summary>
        /// A cupcake mold cannot use a slot while it is ready to bake, holds cupcakes or has food
        /// in its cups.
        /// </summary>
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            var result = base.CanItemTriggerArea(item, ignoreActiveStatus);
            if (item is PetsResortCupcakeMoldTool)
            {
                var mold = this.owner as PetsResortCupcakeMoldTool;

                // 避免玩家反复将模具中的 蛋糕 进行 保鲜袋 添加或移除
                if (mold != null)
                    return mold.CanBake || mold.HaveCupCake || mold.IsFoodInCup ? false : result;

                return result;
            }

            var pasteryBag = this.owner as PetsResortCupcakeMoldTool;

            // 避免玩家反复将杯子中的 片剂 进行 保鲜袋 添加或移除
            if (pasteryBag != null)
            {
                return pasteryBag.CanBake || pasteryBag.IsFoodInCup ? false : result;
            }

            // A cookie only fits the slot of its own cupcake type.
            var pastry = item as PetResortCookieItem;
            if (pastry)
            {
                // The slot's cupcake type as an integer must equal the cookie's SVG index.
                return (int)this.cupCakeType != pastry.FoodSVGIndex ? false : result;
            }

            return result;
        }

        /// <summary>
        /// An empty slot ignores state changes and keeps its current state.
        /// </summary>
        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            // There is some problem with wrap logic.
            // Don't toggle state if no object in this area.
            if (this.possessedObjects.Count > 0)
            {
                base.ToggleArea(state, withChildren);
            }
        }

        /// <summary>
        /// When item is position.
        /// </summary>
        /// <param name="itemDraggable">Item draggable.</param>
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // Placed items are reset to unit scale, which undoes any scaling from dragging or
            // other areas.
            itemDraggable.transform.localScale = Vector3.one;
        }
    }
}
