/*
 * Film item whose FilmType enum picks its SVG from a list. The type can be set in the inspector,
 * by SetType or from save data, and each of these paths refreshes the picture. The save record
 * stores the type as an int alongside the copied base fields.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
    public class CTFilmSaveData : ItemSaveData
    {
        /// <summary>
        /// FilmType value stored as an int.
        /// </summary>
        public int filmType;

        public CTFilmSaveData(ItemSaveData baseData) : base(baseData)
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

    public class FirstAidCenterCTFilm : ItemDraggable
    {
        [SerializeField] private FilmType filmType;
        [SerializeField] private SVGRenderer render;
        [SerializeField] private List<SVGAsset> svgList;

        public override SaveData GetSaveData()
        {
            CTFilmSaveData filmSaveData = new CTFilmSaveData((ItemSaveData)base.GetSaveData());
            filmSaveData.filmType = (int)filmType;
            return filmSaveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            CTFilmSaveData filmSaveData = data as CTFilmSaveData;
            filmType = (FilmType)filmSaveData.filmType;
            UpdateVisual();
        }

        public void SetType(FilmType type)
        {
            filmType = type;
            UpdateVisual();
        }

        //에디터 상에서 변경한 것 적용시키기
        private void OnValidate()
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // The enum value is the list index, so the list order must follow the enum order, and
            // a value past the list end throws.
            int index = (int)filmType;
            render.vectorGraphics = svgList[index];
        }
    }
}
