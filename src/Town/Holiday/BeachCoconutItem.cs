/*
 * Adds a packed stage to a drinkable coconut: it starts packed, and a tap on an unwrapped packed
 * coconut unpacks it, fills it with its liquid colour, plays the wrap effect and swaps which of
 * two child objects is visible. The packed flag travels in ItemPackableSaveData alongside the
 * drinkable fields and is restored before the base loading runs. While packed, Fill reports
 * success without filling and Rotate does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
    /// <summary>
    /// Copies the drinkable fields from an existing DrinkableSaveData; Packed is not set by the
    /// constructor and stays false until the caller assigns it.
    /// </summary>
    public class ItemPackableSaveData : DrinkableSaveData
    {
        public bool Packed;
        public ItemPackableSaveData(DrinkableSaveData data) : base(data)
        {
            isEmpty = data.isEmpty;
            liquidColor = data.liquidColor;
            DrinkEffectType = data.DrinkEffectType;
        }
    }

    public class BeachCoconutItem : ItemDrinkable
    {
        [SerializeField]
        private GameObject packedObj;
        [SerializeField]
        private GameObject unpackedObj;
        [SerializeField]
        private bool packed = true;

        /// <summary>
        /// Filled in Initialize with the SVG renderers of both child objects, inactive children
        /// included, packed ones first.
        /// </summary>
        private List<SVGRenderer> SVGList;

        public override void Initialize()
        {
            base.Initialize();
            SVGList = new List<SVGRenderer>();

            SVGRenderer[] packedList = packedObj.GetComponentsInChildren<SVGRenderer>(true);
            for (int r = 0; r < packedList.Length; r++)
            {
                SVGList.Add(packedList[r]);
            }

            packedList = unpackedObj.GetComponentsInChildren<SVGRenderer>(true);
            for (int r = 0; r < packedList.Length; r++)
            {
                SVGList.Add(packedList[r]);
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            // The data must be an ItemPackableSaveData; the flag is set before the base call and
            // the children are switched afterwards.
            packed = (data as ItemPackableSaveData).Packed;
            base.ApplySaveData(data);

            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            ItemPackableSaveData saveData = new ItemPackableSaveData(base.GetSaveData() as DrinkableSaveData);
            saveData.Packed = packed;
            return saveData;
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);
            // No visual refresh on InActiveAndHiding, since UpdateVisual would switch one of the
            // two children on.
            if (state != ObjectState.InActiveAndHiding)
                UpdateVisual();
        }

        protected override void OnItemTap()
        {
            // Unpacking happens before the base tap handling, so that handling already sees an
            // unpacked, filled coconut.
            if (!IsWrapped() && packed)
            {
                Unpack();
            }

            base.OnItemTap();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            UpdateVisual();
        }

        public override bool Fill(Color c, bool playSound = true)
        {
            if (packed)
            {
                // Returns true while packed so callers treat the fill as done, though the liquid
                // is left unchanged.
                return true;
            }
            return base.Fill(c, playSound);
        }

        public override void Rotate()
        {
            if (!packed)
            {
                base.Rotate();
            }
        }

        private void Unpack()
        {
            packed = false;
            // Fills with the coconut's own LiquidColor and plays the fill sound.
            base.Fill(LiquidColor, true);
            EffectManager.PlayWrapEffect();
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // While wrapped neither child is switched; OnWrapEffectToggled calls this again when
            // wrapping changes, so the right child is shown once unwrapped.
            if (!IsWrapped())
            {
                packedObj.SetActive(packed);
                unpackedObj.SetActive(!packed);
            }
        }
    }
}
