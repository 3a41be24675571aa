/*
 * Drinkable medicine bottle that exposes a bandage patch color and hides its cover while it
 * rotates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterMedicineBottle : ItemDrinkable
    {
        [SerializeField] private GameObject cover;
        [SerializeField] private BandagePatchColor bandagePatchColor;
        public BandagePatchColor BandagePatchColor=>bandagePatchColor;
        private IEnumerator? coverInvoke;

        public override void Rotate()
        {
            base.Rotate();
            cover.gameObject.SetActive(false);
            // Cancelling the pending reshow keeps repeated rotations from showing the cover early.
            // The cover returns 0.1 s after the last Rotate call.
            InvokeHelper.CancelInvoke(coverInvoke);
            coverInvoke = InvokeHelper.Invoke(() =>
            {
                cover.SetActive(true);
            }, 0.1f);
        }
    }
}
