/*
 * A draggable toy ball whose picture depends on its ball type and a clicked flag. A tap marks it
 * clicked, SetToUnClicked clears the flag, and each change swaps in an SVG asset looked up from
 * ToyBallManager. Type and flag round-trip through ToyBallSaveData, and OnValidate redraws when
 * values change in the editor.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ItemToyBall : ItemDraggable
    {
        [SerializeField] private ToyBallType toyBallType;
        [SerializeField] private SVGRenderer visual;

        private bool isClicked;

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void OnItemTap()
        {
            base.OnItemTap();

            SetToClicked();
        }

        public void OnValidate()
        {
            UpdateVisual();
        }

        public void SetToClicked()
        {
            isClicked = true;
            UpdateVisual();
        }

        public void SetToUnClicked()
        {
            isClicked = false;
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // Unclicked shows svg2 and clicked shows svg1. If ToyBallManager has no entry for the
            // type, it returns an empty entry, so the renderer gets a null asset.
            visual.vectorGraphics = !isClicked
                ? ToyBallManager.GetVisual(toyBallType).svg2
                : ToyBallManager.GetVisual(toyBallType).svg1;
        }

        #region Save methods

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // Requires a ToyBallSaveData; the saved type replaces the serialized one before the
            // picture is rebuilt.
            var toyBallSaveData = (ToyBallSaveData)data;
            toyBallType = toyBallSaveData.toyBallType;
            isClicked = toyBallSaveData.isClicked;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            var saveData = new ToyBallSaveData((ItemSaveData)base.GetSaveData());
            saveData.toyBallType = toyBallType;
            saveData.isClicked = isClicked;
            return saveData;
        }


        #endregion
    }

    /// <summary>
    /// Save record adding ball type and clicked flag; its constructor copies identity, location and
    /// position from the base record.
    /// </summary>
    public class ToyBallSaveData : ItemSaveData
    {
        public ToyBallType toyBallType;
        public bool isClicked;

        public ToyBallSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
            Position = baseData.Position;
        }
    }
}
