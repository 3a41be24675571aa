/*
 * Draggable spray item that carries a hair color type, writing it to its save data and reading it
 * back after the base load.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class ItemHairColorChanger : ItemDraggable {
        [SerializeField] protected AnimalHairColorType color;

        public AnimalHairColorType Color { get { return color; } }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            var sData = data as HairSpraySaveData;
            color = sData.sprayColor;
        }

        public override SaveData GetSaveData() {
            HairSpraySaveData data = new HairSpraySaveData((ItemSaveData)base.GetSaveData());
            data.sprayColor = color;
            return data;
        }
    }
}
