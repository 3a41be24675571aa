/*
 * Pet carrier item whose door object is hidden while the carrier is wrapped and shown otherwise,
 * set before the base wrap handling runs.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPetCarrier : ItemDraggable
    {
        #region Wrapping

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            door.SetActive(!wrapped);
            base.OnWrapEffectToggled(wrapped, bySaveData);
        }

        #endregion

        [SerializeField]
        private GameObject door;
    }
}
