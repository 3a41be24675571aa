/*
 * Glasses item whose art and collider come from the glasses type via AnimalPartsManager. They are
 * refreshed on initialize, on editor validation, on unwrapping and after load, and the save data
 * adds the glasses type.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class ItemGlasses : ItemDraggable {
        [SerializeField]
        private SVGImporter.SVGRenderer glassSVG;
        [SerializeField, HideInInspector]
        private int glassType;
        public int GlassType { get { return glassType; } set { glassType = value; } }

        public override void Initialize() {
            base.Initialize();
            UpdateVisual();
        }

        public void OnValidate() {
            // The manager check keeps editor validation from refreshing before the manager asset
            // is available.
            if (AnimalPartsManager.Instance != null) {
                UpdateVisual();
            }
        }

        private void UpdateVisual() {
            // An override collider from the manager wins. Otherwise the art bounds are padded:
            // bounds 2 x 1 give size 2.2 x 1.3 with offset (0, 0.5). An unknown type returns no
            // asset and changes nothing.
            var asset = AnimalPartsManager.GetGlasses(glassType, out AnimalDecorationOverrideColldier collider);
            if (asset != null) {
                glassSVG.vectorGraphics = asset;

                var areaCollider = GetComponent<BoxCollider2D>();

                if (areaCollider != null) {
                    if (collider != null) {
                        areaCollider.size = collider.Size;
                        areaCollider.offset = collider.Offset;
                    } else {
                        var size = asset.bounds.size;
                        size.x = size.x * 1.1f;
                        size.y = size.y * 1.3f;
                        areaCollider.size = size;
                        areaCollider.offset = new Vector2(0, asset.bounds.size.y / 2);
                    }
                }
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData) {
            base.OnWrapEffectToggled(wrapped, bySaveData);

            // While wrapped the refresh is skipped; unwrapping restores the type's art and
            // collider.
            if (!wrapped) {
                UpdateVisual();
            }
        }

        public float GetGlassCenterPoint() {
            var size = glassSVG.vectorGraphics.bounds.size;
            // Half the art height in world units along the parent's y scale: height 2 with parent
            // scale 0.5 gives 0.5. A parent is required here.
            return size.y / 2 * transform.parent.lossyScale.y;
        }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            var glassesData = (AnimalGlassesSaveData)data;
            glassType = glassesData.glassType;
            UpdateVisual();
        }

        public override SaveData GetSaveData() {
            var glassesData = new AnimalGlassesSaveData((ItemSaveData)base.GetSaveData());
            glassesData.glassType = glassType;
            return glassesData;
        }
    }
}
