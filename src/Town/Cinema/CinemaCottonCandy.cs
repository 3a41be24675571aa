/*
 * Returns a consumable cotton candy to its first food image when asked, and restores its first
 * child's scale to one whenever the item is reset.
 */
namespace DRATEREX.Town.Cinema {
    using DRATEREX.Town.Core;
    using UnityEngine;

    public class CinemaCottonCandy : ItemConsumable {
        /// <summary>
        /// Only touches the index and redraws when it is not already 0, so calling this on fresh
        /// candy does nothing.
        /// </summary>
        public void CreateCottonCandy() {
            if (FoodSVGIndex != 0) {
                FoodSVGIndex = 0;
                UpdateVisual();
            }
        }
        
        public override void Initialize() {
            base.Initialize();
        }

        public override void Reset() {
            base.Reset();
            // Child 0's scale may have been changed while the item was in use, so a reset restores
            // it to one.
            transform.GetChild(0).localScale = Vector3.one;
        }
    }
}
