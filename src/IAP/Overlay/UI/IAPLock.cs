/*
 * Parental lock step placed in front of a purchase. OpenLock disables the view's interaction and
 * asks the parent locker for a result. The result callback re-enables interaction, tells the
 * listener about success or failure, and then marks the lock closed. The view and the listener
 * must be set before OpenLock, and they cannot be replaced while the lock is open.
 */
using DRATEREX.IAP.Overlay.UI.Exception;

namespace DRATEREX.IAP.Overlay.UI
{
    public class IAPLock
    {
        private readonly IParentLocker _parentLocker;

        private bool _lockOpened;
        private IUIView _uiView;
        private IIAPLockListener _iapLockListener;

        public IAPLock(IParentLocker parentLocker)
        {
            _parentLocker = parentLocker;
        }

        public IUIView UIView
        {
            set
            {
                if (_lockOpened)
                    throw new LockedOpenException();

                _uiView = value;
            }
        }

        public IIAPLockListener IAPLockListener
        {
            set
            {
                if (_lockOpened)
                    throw new LockedOpenException();

                _iapLockListener = value;
            }
        }

        public void OpenLock()
        {
            // Set before calling the parent locker, so any setter call made while waiting for the
            // result throws LockedOpenException.
            _lockOpened = true;

            _uiView.DisableInteraction();

            _parentLocker.OpenUnlockable(OnSecondLockResult);
        }

        private void OnSecondLockResult(bool result)
        {
            if (!result)
            {
                DoUnlockingFailed();
            }
            else
            {
                DoUnlockingSucceeded();
            }
        }

        public void DoUnlockingFailed()
        {
            _uiView.EnableInteraction();

            _iapLockListener.DoOnUnlockingFailed();

            // Cleared only after the listener returns, so the listener cannot swap the view or
            // listener inside its own callback.
            _lockOpened = false;
        }

        public void DoUnlockingSucceeded()
        {
            // Success re-enables interaction through a different view method than failure does.
            _uiView.EnableInteractionAfterIAPLock();

            _iapLockListener.DoOnUnlockingSucceeded();

            _lockOpened = false;
        }

        /// <summary>
        /// Re-enables the view and closes the parent lock without notifying the listener or
        /// clearing _lockOpened.
        /// </summary>
        public void ForceClose()
        {
            _uiView.EnableInteraction();

            _parentLocker.ForceClose();
        }
    }
}
