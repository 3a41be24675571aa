/*
 * Lock that turns its scene door's function on when bought and off when not.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class IAPLockDoor : IAPLock
    {
        [SerializeField]
        private SceneDoorBase sceneDoor;

        protected override void ToggleIAPLock(bool purchased)
        {
            base.ToggleIAPLock(purchased);
            sceneDoor.ToggleFunction(purchased);
        }
    }
}
