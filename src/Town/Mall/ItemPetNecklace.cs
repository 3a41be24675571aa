/*
 * Draggable necklace whose graphic comes from PetVisualManager's necklace list, indexed by
 * necklaceType, which is saved and restored through PetNecklaceSaveData. Whenever the graphic
 * changes or the necklace attaches to an area, the box collider is resized to the graphic's
 * bounds, and it is flattened and shifted down when the necklace sits on a pet's neck.
 */
using SVGImporter;
using DRATEREX.Town.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRATEREX.Town.Mall
{
    public class ItemPetNecklace : ItemDraggable
    {
        [SerializeField] private SVGRenderer necklaceSVG;

        /// <summary>
        /// Index into PetVisualManager.Instance.PetNecklaces; hidden in the inspector, and it must
        /// stay within that list.
        /// </summary>
        [SerializeField, HideInInspector] private int necklaceType=0;
        public int NecklaceType
        {
            get { return necklaceType; }
            set { necklaceType = value; }
        }


        public override void Initialize()
        {
            base.Initialize();
            UpdateVisual();
        }

        /// <summary>
        /// Refreshes the graphic in the editor when a value changes, but only once the manager
        /// instance exists.
        /// </summary>
        public void OnValidate()
        {
            if (PetVisualManager.Instance != null)
                UpdateVisual();
        }

        private void UpdateVisual()
        {
            SVGAsset targetSVG = PetVisualManager.Instance.PetNecklaces[necklaceType];
            // A null entry leaves the previous graphic and collider in place.
            if (targetSVG != null)
            {
                necklaceSVG.vectorGraphics=targetSVG;
                UpdateCollider();

            }
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            UpdateCollider(area is ActionAreaPetNecklace);
        }

        /// <summary>
        /// Does nothing while wrapped. Width is the graphic bounds plus 10 percent; height is 110
        /// percent off the neck or 50 percent on it, and on the neck the collider moves down by a
        /// quarter of the height. For example, bounds of 2 by 4 on the neck give a 2.2 by 2
        /// collider offset to y -1.
        /// </summary>
        private void UpdateCollider(bool onPetNeck=false)
        {
            if (effectManager!=null && effectManager.IsWrapped){
                return;
            }

            BoxCollider2D boxColldier = GetComponent<BoxCollider2D>();
            var svg = necklaceSVG.vectorGraphics;
            if (boxColldier != null && svg != null)
            {
                var size = svg.bounds.size;
                size.x *= 1.1f;
                size.y *= (onPetNeck ? .5f : 1.1f);
                boxColldier.size = size;
                float offsetY = onPetNeck ? -1 * svg.bounds.size.y / 4 : 0;
                boxColldier.offset = new Vector2(0, offsetY);
            }
        }

        /// <summary>
        /// Returns 0, so ActionAreaPetNecklace places the necklace exactly on its attach point.
        /// </summary>
        public float GetNecklaceAttachOffset()
        {
            return 0;
        }

        #region save data
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The cast requires a PetNecklaceSaveData; the restored type is applied to the graphic
            // straight away.
            PetNecklaceSaveData petNecklaceSaveData=(PetNecklaceSaveData) data;

            necklaceType = petNecklaceSaveData.necklaceType;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            PetNecklaceSaveData petNecklaceSaveData = new PetNecklaceSaveData((ItemSaveData)base.GetSaveData());
            petNecklaceSaveData.necklaceType = necklaceType;
            return petNecklaceSaveData;
        }
        #endregion
    }
}
