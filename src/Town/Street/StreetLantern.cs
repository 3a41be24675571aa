/*
 * Hand-held lantern that swaps between a normal SVG and a lit SVG from a per-type list, refits its
 * pivot and colliders to the chosen SVG, and saves its type index and lit state. A tap unwraps a
 * wrapped lantern or toggles the light, and touching the light toggles it when unwrapped. In an
 * animal's left hand it is reparented, rotated and nudged toward the hand. While a hand slot holds
 * it, its light root swings once to -15 degrees and then loops to 10 degrees and back. Detaching
 * from the hand stops the swing and resets the rotation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;

#pragma warning disable
namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Adds the lantern type index and lit flag to item save data; the constructor copies the base
    /// fields from an existing record.
    /// </summary>
    public class StreetLanternSaveData : ItemSaveData
    {
        public int typeIndex;
        public bool isLighten;

        public StreetLanternSaveData(ItemSaveData baseData) : base(baseData)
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

    /// <summary>
    /// Pair of SVGs for one lantern type: one for unlit and one for lit.
    /// </summary>
    [Serializable]
    public class StreetLanternSVGData
    {
        public SVGImporter.SVGAsset normal;
        public SVGImporter.SVGAsset lighten;
    }

    public class StreetLantern : ItemDraggable
    {
        [SerializeField]
        SVGImporter.SVGRenderer lightRender;
        [SerializeField]
        Transform pivot;
        [SerializeField]
        Transform lightRoot;
        [SerializeField]
        protected ZenvoRix.SoundInfo lightOnSound;
        [SerializeField]
        protected ZenvoRix.SoundInfo lightOffSound;

        /// <summary>
        /// Index into svgDataList; UpdateVisual indexes it directly, so it must be in range.
        /// </summary>
        [SerializeField]
        int typeIndex;
        [SerializeField]
        List<StreetLanternSVGData> svgDataList;

        [SerializeField]
        protected bool isLighten;

        /// <summary>
        /// Holds whichever swing is current, first the single swing and then the loop, so either
        /// one can be killed.
        /// </summary>
        Tweener swingTween;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (swingTween != null)
            {
                swingTween.Kill();
            }
        }

        public override void OnItemTriggeredArea(ActionArea area)
        {
            base.OnItemTriggeredArea(area);
            // The custom placement applies only to the left hand slot and only while the lantern
            // is unwrapped.
            if (!IsWrapped() && area is ActionAreaAnimalHandSlot && (area as ActionAreaAnimalHandSlot).HandSide == AnimalHandSide.Left)
            {
                transform.parent = (area as ActionAreaAnimalHandSlot).ItemParent;
                // Z is zeroed after reparenting so the lantern sits in the plane of the hand
                // parent.
                transform.localPosition = transform.localPosition.CopyChangeZ(0);

                transform.localEulerAngles = GetRotationByType(ItemRotationType.LeftHand);

                var attachPoint = animalAttachPoints[0];
                // If the first attach point lies left of the hand parent, the world-space x gap is
                // added to local x; for example, a parent at x 2 and a lantern at x 1.4 add 0.6.
                if (attachPoint.attachPoint.position.x < (area as ActionAreaAnimalHandSlot).ItemParent.position.x)
                {
                    float xDiff = (area as ActionAreaAnimalHandSlot).ItemParent.position.x - transform.position.x;
                    transform.localPosition = transform.localPosition.CopyChangeX(transform.localPosition.x + xDiff);
                }

                // A lantern below the hand parent is raised by two thirds of the vertical gap; for
                // example, a gap of 0.9 adds 0.6 to local y.
                if (transform.position.y < (area as ActionAreaAnimalHandSlot).ItemParent.position.y)
                {
                    float yDiff = (area as ActionAreaAnimalHandSlot).ItemParent.position.y - transform.position.y;
                    transform.localPosition = transform.localPosition.CopyChangeY(transform.localPosition.y + yDiff / 1.5f);
                }
            }
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            if (area is ActionAreaAnimalHandSlot)
            {
                // The first swing waits 0.4 seconds, then turns the light root to -15 degrees over
                // 0.5 seconds.
                swingTween = lightRoot.DOLocalRotate(new Vector3(0, 0, -15), 0.5f).SetDelay(0.4f).SetEase(Ease.InOutQuad);
                swingTween.OnComplete(OnFirstSwingFinished);
            }
        }

        void OnFirstSwingFinished()
        {
            // The yoyo loop swings between -15 and 10 degrees, one second each way, until it is
            // killed.
            swingTween = lightRoot.DOLocalRotate(new Vector3(0, 0, 10), 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }

        public override Vector3 GetRotationByType(ItemRotationType itemRotationType)
        {
            var baseRotation = base.GetRotationByType(itemRotationType);

            // A wrapped lantern keeps the base left-hand rotation; an unwrapped one is flipped on
            // y and tilted to -42 degrees.
            if (!IsWrapped() && itemRotationType == ItemRotationType.LeftHand)
            {
                baseRotation.y = 180;
                baseRotation.z = -42;
            }
            return baseRotation;
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            swingTween.Kill();
            // Resetting the angle removes any tilt left by the interrupted swing.
            lightRoot.localEulerAngles = Vector3.zero;
        }

        void OnValidate()
        {
            UpdateVisual();
        }

        protected virtual void UpdateVisual()
        {
            var vectorGraphic = isLighten ? svgDataList[typeIndex].lighten : svgDataList[typeIndex].normal;
            lightRender.vectorGraphics = vectorGraphic;

            // The pivot sits at the top of the SVG, shifted by the pivot's horizontal offset from
            // the centre; for example, pivot x 0.3 on an SVG 4 wide gives x -0.8, and y equals the
            // height.
            pivot.localPosition = new Vector3((vectorGraphic.pivotPoint.x - 0.5f) * vectorGraphic.bounds.size.x, vectorGraphic.bounds.size.y, 0f);

            var boxCollider = GetComponent<BoxCollider2D>();
            if (boxCollider != null)
            {
                boxCollider.size = vectorGraphic.bounds.size;
                // Offsetting up by half the height makes the box cover the SVG with its bottom
                // edge at the object's origin.
                boxCollider.offset = new Vector2(0f, vectorGraphic.bounds.size.y / 2f);
            }

            var polygonCollider = GetComponent<PolygonCollider2D>();
            if (polygonCollider != null)
            {
                // The polygon collider shares the pivot's horizontal offset and sits a fixed
                // 2.321649 below the pivot height.
                polygonCollider.offset = new Vector2((vectorGraphic.pivotPoint.x - 0.5f) * vectorGraphic.bounds.size.x, pivot.localPosition.y - 2.321649f);
            }
        }

        protected override void OnItemTap()
        {
            if (IsWrapped())
            {
                effectManager.UnWrapItem(false);
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
            else
            {
                ToggleLight(!isLighten);
            }
        }

        public override SaveData GetSaveData()
        {
            var saveData = new StreetLanternSaveData((ItemSaveData)base.GetSaveData());
            saveData.typeIndex = typeIndex;
            saveData.isLighten = isLighten;
            return saveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The as-cast yields null for other save types, so the reads below expect a
            // StreetLanternSaveData.
            var streetTrashData = data as StreetLanternSaveData;
            typeIndex = streetTrashData.typeIndex;
            isLighten = streetTrashData.isLighten;
            UpdateVisual();
        }

        protected virtual void ToggleLight(bool _isLighten)
        {
            isLighten = _isLighten;
            UpdateVisual();
            // The on or off sound plays on every call, including the unlighting done by Reset.
            ItemSoundManager.Instance.PlayCustomItemSound(isLighten ? lightOnSound.name : lightOffSound.name, transform, true);
        }

        public void OnLightTouch()
        {
            if (!IsWrapped())
            {
                ToggleLight(!isLighten);
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Reset always leaves the lantern unlit and plays its off sound.
            ToggleLight(false);
        }
    }

}
