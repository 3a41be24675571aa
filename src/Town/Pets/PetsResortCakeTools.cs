using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	/// <summary>
	/// Pets resort cake tools.
	/// </summary>
	public class PetsResortCakeTools : ItemDraggable
	{
        /// <summary>
        /// Cake tool type. Cake bowl, pastry bag, or mold.
        /// </summary>
        [SerializeField]
        private CakeToolTypeEnum cakeToolType;

        /// <summary>
        /// Gets the type of the current.
        /// </summary>
        /// <value>The type of the current.</value>
        public CakeToolTypeEnum CurrentCakeToolType { get { return this.cakeToolType; }}

        /// <summary>
        /// A cake bowl and a cookie mold cannot be put into an area that belongs to another
        /// draggable item.
        /// </summary>
        public override bool CanAttachArea(ActionArea area)
        {
            // 碗 或 模具正在制作
            //   不能放在区域内
            if (this.cakeToolType == CakeToolTypeEnum.CakeBowl || this.cakeToolType == CakeToolTypeEnum.CookieMole)
            {
                // An area counts as item-owned when any parent carries an ItemDraggable.
                if (area.GetComponentInParent<ItemDraggable>() != null)
                    return false;
            }
            return base.CanAttachArea(area);
        }

        /// <summary>
        /// By default a tool takes no flour. Molds override this.
        /// </summary>
        public virtual bool FillWithFlour(out int flourCost)
        {
            flourCost = 0;
            return false;
        }
    }
}
