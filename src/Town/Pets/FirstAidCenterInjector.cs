/*
 * Syringe item that fills while dragged unwrapped with its tip over a medicine bottle suck area,
 * and empties when its piston is tapped. Filling moves the piston toward leftPoint and blends the
 * liquid color toward the bottle's color. A fill ratio, taken from the piston's x between
 * leftPoint and rightPoint, sets the liquid's x scale. A tap tweens the piston back to rightPoint,
 * and completion resets the color to white. Color and piston position go through save data, and
 * GetTreatOffset tells callers where to place the syringe so its tip lands on a target.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;
using DRATEREX.Town.Pets;

namespace DRATEREX.Town.Pets
{
#pragma warning disable 
#nullable disable
    /// <summary>
    /// Extends the base item save data with the piston's local position and the liquid color.
    /// </summary>
    public class FirstAidCenterInjectorSaveData : ItemSaveData
    {
        public Vector3 pistonLocalPosition;
        public Color color;

        public FirstAidCenterInjectorSaveData(ItemSaveData baseData) : base(baseData)
        {
            // Copies the identifying and location fields from the base data; the injector fills in
            // its own two fields afterwards.
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class FirstAidCenterInjector : ItemDraggable, FirstAidCenterTreatTool
    {
        [SerializeField] private Transform tipPoint;
        [SerializeField] private Transform piston;
        [SerializeField] private Transform leftPoint;
        [SerializeField] private Transform rightPoint;
        [SerializeField] private SVGImporter.SVGRenderer waterRender;
        [SerializeField] private EffectController effect;

        public Transform TipPoint => tipPoint;
        
        /// <summary>
        /// Local x distance from leftPoint to rightPoint, used as the fill ratio's denominator. It
        /// is set in Initialize only in play mode.
        /// </summary>
        private float totalDistance;
        /// <summary>
        /// Local units the piston moves per second while filling. At 1, with points 2 units apart,
        /// a fill from empty to full takes 2 s.
        /// </summary>
        private float fillSpeed= 1;
        /// <summary>
        /// White marks an empty syringe, so the first fill takes the bottle's color outright
        /// instead of blending into white.
        /// </summary>
        private Color currentColor = Color.white;
        private Sequence injectSequence;
        private ActionArea? parentArea;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (injectSequence != null)
            {
                injectSequence.Kill();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying) { 
                totalDistance = rightPoint.transform.localPosition.x - leftPoint.transform.localPosition.x;
            }
        }

        public override SaveData GetSaveData()
        {
            FirstAidCenterInjectorSaveData data = new FirstAidCenterInjectorSaveData((ItemSaveData)base.GetSaveData());
            data.color=currentColor;
            data.pistonLocalPosition = piston.localPosition;
            return data;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            FirstAidCenterInjectorSaveData injectorData = data as FirstAidCenterInjectorSaveData;
            currentColor = injectorData.color;
            waterRender.color = currentColor;
            piston.localPosition = injectorData.pistonLocalPosition;
        }

        /// <summary>
        /// Temporarily makes the syringe a child of its tip, then moves the tip onto the target so
        /// the syringe follows. It reads the syringe's resulting world position as the offset.
        /// Afterwards it restores the original parents, local position and scale. Scale is forced
        /// to one during the move, so the offset is measured at unit scale.
        /// </summary>
        public Vector3 GetTreatOffset(Vector3 targetPosition)
        {

            Transform originParent = tipPoint.parent;
            Vector3 originLocalPosition = transform.localPosition;
            Vector3 originScale = transform.localScale;
            transform.localScale = Vector3.one;
            // The tip first becomes a sibling of the syringe, so that the syringe can become the
            // tip's child without forming a parent loop.
            tipPoint.parent = transform.parent;
            transform.parent = tipPoint;

            tipPoint.position = targetPosition;
            var offset = transform.position;

            // Restoring runs in reverse: the syringe returns to the tip's current parent, which
            // was the syringe's original parent, and only then does the tip go back to its own
            // parent.
            transform.parent = tipPoint.parent;
            tipPoint.parent = originParent;
            transform.localPosition = originLocalPosition;
            transform.localScale = originScale;

            return offset;

        }

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();

            if (!IsWrapped())
            {
                CheckSuckArea();
            }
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

        public void OnPistonTap()
        {
            // Taps are ignored while an injection is running.
            if (injectSequence != null && injectSequence.IsActive())
            {
                return;
            }

            var fillRatio = GetFillRatio();
            // Below one tenth full, a tap does nothing. The duration in seconds equals the ratio,
            // so a full syringe empties in 1 s and a half-full one in 0.5 s, both at the same
            // piston speed.
            if (fillRatio >= 0.1f)
            {
                var duration = fillRatio;
                injectSequence = DOTween.Sequence();
                var pistonTweener = piston.DOLocalMoveX(rightPoint.localPosition.x, duration).SetEase(Ease.Linear);
                // The liquid's width shrinks to zero alongside the piston.
                var waterTweener = waterRender.transform.DOScaleX(0, duration).SetEase(Ease.Linear);
                injectSequence.Append(pistonTweener);
                injectSequence.Join(waterTweener);
                injectSequence.OnComplete(OnInjectFinished);
                if (!effect.isPlaying())
                {
                    effect.Play(currentColor);
                }
            }
        }

        private void CheckSuckArea()
        {
            if (SortedRaycaster.RaycastForwardUnsorted<ActionArea>(tipPoint.position, (int)raycastMask, out List<ActionArea>? actionAreas))
            {
                foreach (ActionArea actionArea in actionAreas)
                {
                    // Only the first suck area in the results feeds the syringe this frame.
                    if (actionArea is FirstAidCenterMedicineBottleSuckArea)
                    {
                        Fill((actionArea as FirstAidCenterMedicineBottleSuckArea).SuckColor);
                        break;
                    }
                }
            }
        }

        private void Fill(Color newColor)
        {
            // No filling happens during an injection, so the two tweens never compete over the
            // piston.
            if (injectSequence != null && injectSequence.IsActive())
            {
                return;
            }

            if (currentColor == Color.white)
            {
                currentColor = newColor;
            }

            if (piston.position.x > leftPoint.position.x)
            {
                var oldRate = GetFillRatio();
                var position = piston.localPosition;
                position.x -= fillSpeed * Time.deltaTime;
                piston.localPosition = position;
                var newRate = GetFillRatio();
                // The blend weight is the ratio gained this frame, so the color shifts in step
                // with the new liquid drawn. For example, going from 0.5 to 0.6 full moves the
                // color 10% toward the bottle's.
                var fillRate = newRate - oldRate;
                currentColor = Color.Lerp(currentColor, newColor, fillRate);
                waterRender.color = currentColor;
                waterRender.transform.localScale = new Vector3(GetFillRatio(), 1, 1);
            }
            else
            {
                // At or past the left end, the piston is clamped to leftPoint.
                piston.localPosition = piston.localPosition.CopyChangeX(leftPoint.localPosition.x);
            }
        }

        private void OnInjectFinished()
        {
            currentColor = Color.white;
            waterRender.color = currentColor;
            effect.Stop();
        }

        private float GetFillRatio()
        {
            // A piston past leftPoint counts as full, and one past rightPoint as empty. In
            // between, the ratio is the distance from rightPoint over totalDistance. For example,
            // with the points at 0 and 2 and the piston at 0.5, the ratio is 1.5 / 2 = 0.75.
            if (piston.localPosition.x < leftPoint.localPosition.x)
            {
                return 1;
            }
            else if (piston.localPosition.x > rightPoint.localPosition.x)
            {
                return 0;
            }
            else
            {
                return (rightPoint.localPosition.x - piston.localPosition.x) / totalDistance;
            }
        }
    }
}
