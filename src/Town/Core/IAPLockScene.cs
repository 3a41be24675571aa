/*
 * Lock for a whole scene. It is forced active at runtime, keeps a screen blocker up while locked,
 * and shows the animal dock only once bought.
 */
using ZenvoRix;
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.Analytics;

namespace DRATEREX.Town.Core
{
    public class IAPLockScene : IAPLock
    {
        [SerializeField]
        private GameObject screenBlocker;
        [SerializeField]
        private GameObject animalDock;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Activates the lock object at play time so it can react to store and purchase
                // events.
                gameObject.SetActive(true);
            }
        }

        protected override void ToggleIAPLock(bool purchased)
        {
            base.ToggleIAPLock(purchased);

            screenBlocker.SetActive(!purchased);
            animalDock.SetActive(purchased);
        }        
    }
}
