/*
 * Hat item with two kinds of art from AnimalPartsManager: the full art, shown while dragging and
 * on hat or clothes-hanger areas, and an optional folded art used on any other area. Art and
 * collider are refreshed on initialize, on editor validation and after load, and the save data
 * adds the hat type.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class ItemHat : ItemDraggable {
        [SerializeField]
        private SVGImporter.SVGRenderer hatSVG;
        [SerializeField, HideInInspector]
        private int hatType;
        public int HatType { get { return hatType; } set { hatType = value; } }

        /// <summary>
        /// Both are filled by TryGetHat in UpdateVisual; foldSvg may be null for types without
        /// folded art.
        /// </summary>
        private SVGImporter.SVGAsset svg;
        private SVGImporter.SVGAsset foldSvg;

        public override void Initialize() {
            base.Initialize();
            UpdateVisual();
        }

        public void OnValidate() {
            if (AnimalPartsManager.Instance != null) {
                UpdateVisual();
            }
        }

        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            hatSVG.vectorGraphics = svg;
        }

        public override void OnItemTriggeredArea(ActionArea area) {
            base.OnItemTriggeredArea(area);
            if (area is ActionAreaHat || area is ActionAreaClothesHanger) {
                hatSVG.vectorGraphics = svg;
            } else {
                // Types without folded art keep whatever art is currently shown.
                if (foldSvg!=null){
                    hatSVG.vectorGraphics = foldSvg;
                }
            }
        }

        private void UpdateVisual() {
            // Short-circuiting skips the lookup when the renderer is missing. A failed lookup
            // changes nothing visible, though the out parameters still overwrite both cached
            // assets.
            if (hatSVG != null &&
               AnimalPartsManager.TryGetHat(hatType, out svg, out var collider, out foldSvg)) {
                hatSVG.vectorGraphics = svg;

                var areaCollider = GetComponent<BoxCollider2D>();

                if (areaCollider != null) {
                    // Without an override collider the box covers the art, sitting above the
                    // pivot: art 3 x 2 gives size (3,2) and offset (0,1).
                    if (collider == null) {
                        areaCollider.size = svg.bounds.size;
                        areaCollider.offset = new Vector2(0, svg.bounds.size.y / 2);
                    } else {
                        areaCollider.size = collider.Size;
                        areaCollider.offset = collider.Offset;
                    }
                }
            }
        }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            var hatData = (AnimalHatSaveData)data;
            hatType = hatData.hatType;
            UpdateVisual();
        }

        public override SaveData GetSaveData() {
            var hatData = new AnimalHatSaveData((ItemSaveData)base.GetSaveData());
            hatData.hatType = hatType;
            return hatData;
        }
    }

}
