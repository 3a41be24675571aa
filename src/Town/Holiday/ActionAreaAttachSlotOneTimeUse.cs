/*
 * Attach slot that turns its own area collider off right after the base setup, so it starts
 * without a collider.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class ActionAreaAttachSlotOneTimeUse : ActionAreaAttachSlot
    {
        public override void Initialize()
        {
            base.Initialize();

            areaCollider.enabled = false;
        }
    }
} // namespace DRATEREX.Town.Holiday
