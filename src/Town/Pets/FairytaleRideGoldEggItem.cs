/*
 * Defines a draggable egg tinted with a serialized color, plus a save record that carries that
 * color so the tint survives saving and loading. The base save fields are copied into the subclass
 * record and the color is added on top.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
    public class GoldEggSaveData : ItemSaveData
    {
        public Color EggColor;

        /// <summary>
        /// Copies each base field listed here from the given record, so this record can stand in
        /// for the base data the item returns.
        /// </summary>
        public GoldEggSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class FairytaleRideGoldEggItem : ItemDraggable
    {
        [SerializeField] private SVGRenderer eggRenderer;
        [SerializeField] private Color eggColor;
        [SerializeField] private EffectController effect;

        public override void Initialize()
        {
            base.Initialize();

            eggRenderer.color = eggColor;
        }

        /// <summary>
        /// Starts the effect every time the object becomes active, not only once.
        /// </summary>
        private void OnEnable()
        {
            effect.Play();
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            var goldEggSaveData = data as GoldEggSaveData;
            eggColor = goldEggSaveData.EggColor;
            eggRenderer.color = eggColor;
        }

        public override SaveData GetSaveData()
        {
            var goldEggSaveData = new GoldEggSaveData((ItemSaveData)base.GetSaveData());
            goldEggSaveData.EggColor = eggColor;
            return goldEggSaveData;
        }
    }
}
