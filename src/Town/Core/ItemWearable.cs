/*
 * Clothing item with a costume type and a folded or unfolded state; WearableSaveData extends the
 * item save data with the costume type. Each state change pulls art from the costume, moves the
 * hanger attach point to the costume's hanger height, lifts the art so its bottom sits at the
 * pivot, and fits the box collider. Dragging unfolds the item, a hanger area keeps it unfolded,
 * and any other area folds it. State changes are ignored while wrapped.
 */
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class WearableSaveData : ItemSaveData {
        public AnimalCostumeType costumeType;

        public WearableSaveData(ItemSaveData baseData) : base(baseData) {
            // Identity, location, position and effect fields are copied again from baseData after
            // the base copy constructor.
            this.UniqueId = baseData.UniqueId;
            this.ItemId = baseData.ItemId;
            this.LocationId = baseData.LocationId;
            this.Position = baseData.Position;
            this.EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class ItemWearable : ItemDraggable {
        public enum ClothState {
            Folded,
            Unfolded
        }
        [SerializeField]
        private AnimalCostumeType costumeType;
        [SerializeField]
        private SVGImporter.SVGRenderer visual;

        /// <summary>
        /// This field is not serialized, so every loaded or spawned item starts Folded, the enum's
        /// default value.
        /// </summary>
        private ClothState currentClothState;

        public AnimalCostumeType CostumeType { get { return costumeType; } }

        [SerializeField]
        protected Transform hangerAttachPoint;

        public void OnValidate() {
            if (AnimalPartsManager.Instance != null) {
                SetCostumeType(costumeType);
            }
        }

        public override void Initialize() {
            base.Initialize();

            SetCostumeType(costumeType);
        }

        public void SetCostumeType(AnimalCostumeType type) {
            costumeType = type;
            // Re-applies the current state so the new costume's art, hanger height and collider
            // take effect.
            SetClothState(currentClothState);
        }

        public void SetClothState(ClothState state) {
            // A change requested while wrapped is dropped rather than deferred, leaving the
            // current state and art in place.
            if (IsWrapped()) { return; }

            currentClothState = state;

            var costume = AnimalPartsManager.GetCostume(costumeType);

            if (currentClothState == ClothState.Folded) {
                visual.vectorGraphics = costume.GetFoldedSVG();
            } else {
                visual.vectorGraphics = costume.GetUnfoldedSVG();
            }

            hangerAttachPoint.localPosition = hangerAttachPoint.localPosition.CopyChangeY(costume.GetHangerHeight());

            if (visual.vectorGraphics != null) {
                // Lifting the art by half its height puts its bottom at the pivot: art 4 tall sits
                // at y 2 and spans 0..4.
                visual.transform.localPosition = new Vector3(0, visual.vectorGraphics.bounds.size.y / 2, 0);
            }

            var areaCollider = GetComponent<BoxCollider2D>();

            if (areaCollider != null && visual.vectorGraphics != null) {
                areaCollider.size = visual.vectorGraphics.bounds.size;
                // The offset is taken from the new size, so the collider spans the same 0..h range
                // as the art.
                areaCollider.offset = new Vector2(0, areaCollider.size.y / 2);
            }
        }

        public Vector3 HangerAttachOffset {
            get {
                if (hangerAttachPoint != null) {
                    // This is the attach point expressed in the item's local space, including its
                    // scale and rotation; without an attach point it is zero.
                    return transform.InverseTransformPoint(hangerAttachPoint.position);
                }
                return Vector3.zero;
            }
        }

        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            SetClothState(ClothState.Unfolded);
        }

        public override void OnItemTriggeredArea(ActionArea area) {
            base.OnItemTriggeredArea(area);
            ClothState requiredClothState = area is ActionAreaClothesHanger ? ClothState.Unfolded : ClothState.Folded;
            SetClothState(requiredClothState);
        }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            var costume = (data as WearableSaveData).costumeType;
            // The costume is applied after the base load; the cloth state keeps its current value.
            SetCostumeType(costume);
        }

        public override SaveData GetSaveData() {
            var costumeData = new WearableSaveData((ItemSaveData)base.GetSaveData());
            costumeData.costumeType = costumeType;
            return costumeData;
        }
    }

}
