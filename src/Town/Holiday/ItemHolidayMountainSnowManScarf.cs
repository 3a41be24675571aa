/*
 * Scarf item that shows one of two SVG assets depending on whether it is worn, and carries that
 * worn flag through save and load. Starting a drag always switches it back to the unworn look.
 * Attaching it to the body's scarf slot switches it to worn.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayMountainSnowManScarf : ItemDraggable
    {
        [SerializeField] private SVGRenderer render;
        [SerializeField] private SVGAsset svgNormal, svgWeared;

        private bool m_IsWeared;

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            SwitchState(false);
        }

        #region SaveLoad

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            SnowManScarfSaveData _scarfData = data as SnowManScarfSaveData;
            // Save data of any other type leaves the state from base loading unchanged.
            if (_scarfData == null) return;

            SwitchState(_scarfData.isWeared);
        }

        public override SaveData GetSaveData()
        {
            // Wraps the base item data so the worn flag is saved alongside it.
            SnowManScarfSaveData _data = new SnowManScarfSaveData(base.GetSaveData() as ItemSaveData);

            _data.isWeared = m_IsWeared;

            return _data;
        }

        #endregion

        public void SwitchState(bool isWeared)
        {
            m_IsWeared = isWeared;

            render.vectorGraphics = isWeared ? svgWeared : svgNormal;
        }
    }
}
