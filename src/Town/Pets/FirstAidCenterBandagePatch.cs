/*
 * Colorable bandage patch used as a treat tool. Its color is an enum index into an SVG list, saved
 * with the item and restored on load. Setting a new color plays a tinted effect at once and swaps
 * the picture one second later. The patch remembers the area it is attached to, so wrapping it on
 * a treatment area detaches it, and it can compute where to sit so its center point lands on a
 * target.
 */
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class BandagePatchSaveData : ItemSaveData
    {
        /// <summary>
        /// BandagePatchColor value stored as an int.
        /// </summary>
        public int color;
			
        public BandagePatchSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId       = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId         = baseData.ItemId;
            LocationId     = baseData.LocationId;
            Position       = baseData.Position;
            LocalPosition  = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class FirstAidCenterBandagePatch : ItemDraggable, FirstAidCenterTreatTool
    {
        [SerializeField] private SVGRenderer render;

        [SerializeField] private List<SVGAsset> svgList;
        [SerializeField] private Transform centerPoint;
        [SerializeField] private EffectController effect;

        private BandagePatchColor color;

        /// <summary>
        /// Area the patch is currently attached to, or null when detached.
        /// </summary>
        private ActionArea parentArea;

        public override SaveData GetSaveData()
        {
            var bandagePatchSaveData = new BandagePatchSaveData((ItemSaveData)base.GetSaveData());
            bandagePatchSaveData.color = (int)color;
            return bandagePatchSaveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            var bandagePatchSaveData = data as BandagePatchSaveData;
            color = (BandagePatchColor)bandagePatchSaveData.color;
            UpdateVisual();
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            parentArea = area;
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);
            parentArea = null;
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);

            // TreatmentArea에 올려져 있는 상태라면 이탈시킨다.
            if(parentArea is ActionAreaForTreatment)
            {
                parentArea.InterruptAction(this);
                TryToAttach();
            }
        }

        public void SetColor(BandagePatchColor _color)
        {
            // Setting the same color does nothing, so hovering again with the same bottle does not
            // replay the effect.
            if (color != _color)
            {
                color = _color;
                PlayEffect();

                // NOTE : 시간차 Visual 변경해주기
                InvokeHelper.Invoke(UpdateVisual, 1);
            }
        }

        /// <summary>
        /// Temporarily makes centerPoint the parent of this item at unit scale, moves centerPoint
        /// to the target and reads the item's resulting world position. It then restores both
        /// parents, the local position and the scale. Example: if centerPoint sits 1 unit right of
        /// the item, a target at (5,0,0) returns about (4,0,0).
        /// </summary>
        public Vector3 GetTreatOffset(Vector3 targetPosition)
        {
            Transform prevParent = centerPoint.parent;
            Vector3 tempPosition = transform.localPosition;
            Vector3 tempScale = transform.localScale;
            transform.localScale = Vector3.one;

            centerPoint.parent = transform.parent;
            transform.parent = centerPoint;

            centerPoint.position = targetPosition;
            Vector3 goalLocalPosition = transform.position;

            transform.parent = centerPoint.parent;
            centerPoint.parent = prevParent;

            transform.localPosition = tempPosition;
            transform.localScale = tempScale;
				
            return goalLocalPosition;
        }

        //에디터 상에서 변경한 것 적용시키기
        private void OnValidate()
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // The enum value is used directly as the list index, so the SVG list order must match
            // the enum order.
            int index = (int)color;
            render.vectorGraphics = svgList[index];
        }
			
        private void PlayEffect()
        {
            Color newColor = Color.white;
            // Any color not handled below stays white.
            switch (color)
            {
                case BandagePatchColor.White:
                    newColor = Color.white;
                    break;
                case BandagePatchColor.Brown:
                    newColor = new Color32(165, 72, 23, 255);
                    break;
                case BandagePatchColor.Pink:
                    newColor = new Color32(226, 145, 129, 255);
                    break;
                case BandagePatchColor.Blue:
                    newColor = new Color32(79, 192, 211, 255);
                    break;
                case BandagePatchColor.DarkBlue:
                    newColor = new Color32(108, 138, 240, 255);
                    break;
                case BandagePatchColor.Green:
                    newColor = new Color32(202, 218, 41, 255);
                    break;
            }
				
            effect.Play(newColor);
        }
    }
}
