/*
 * Connects the overlay's parent gate to DPParentsLockManager. The caller's System.Action<bool> is
 * wrapped as a UnityAction, so the age verification result passes straight through.
 */
using DRATEREX.IAP.Overlay.UI;
using DPParentsLock;
using JetBrains.Annotations;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class ParentLocker : IParentLocker
    {
        public void OpenUnlockable(System.Action<bool> onAgeVerificationResult)
        {
            UnityEngine.Events.UnityAction<bool> callback = onAgeVerificationResult.Invoke;

            DPParentsLockManager.Show(callback);
        }

        public void ForceClose()
        {
            DPParentsLockManager.ForceClose();
        }
    }
}
