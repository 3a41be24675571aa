/*
 * Stores and restores a draggable movie tape's kind, and picks that kind's renderer from a list.
 * GetSaveData wraps the base save data in a tape-specific record that also carries the kind.
 * ApplySaveData reads the kind back after the base data is applied. OnValidate keeps the chosen
 * renderer in step with the kind while editing.
 */
namespace DRATEREX.Town.Cinema {
    using DRATEREX.Town.Core;
    using DRATEREX.Town.Mall;
    using UnityEngine;

    public class CinemaMovieTapeSaveData : ItemSaveData {
        public MovieType Type;

        public CinemaMovieTapeSaveData(SaveData data) : base(data) { }
    }

    public class CinemaMovieTape : ItemDraggable {
        [SerializeField] private MovieType type;

        [HideInInspector] public int svgIndex;

        [SerializeField] private SVGImporter.SVGRenderer tapeSvg;
        [SerializeField] private SVGImporter.SVGRenderer[] svgs;

        public MovieType Type { get { return type; } }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            // The cast assumes the record came from GetSaveData below; any other SaveData type
            // gives null here.
            type = (data as CinemaMovieTapeSaveData).Type;
        }

        public override SaveData GetSaveData() {
            // Base save data is built first, then wrapped so the tape kind travels with it.
            CinemaMovieTapeSaveData data = new CinemaMovieTapeSaveData(base.GetSaveData()) {
                Type = type
            };
            return data;
        }

        private void OnValidate() {
            UpdateVisual();
        }

        private void UpdateVisual() {
            // The enum value is used directly as an array position, for example the third kind
            // (value 2) selects svgs[2]; a kind beyond the array leaves tapeSvg as it was.
            int index = (int)type;
            if (index < svgs.Length) {
                tapeSvg = svgs[index];
            }
        }
    }
}
