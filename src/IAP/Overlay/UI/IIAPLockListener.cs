namespace DRATEREX.IAP.Overlay.UI
{
	//when IAP lock successfully triggers execution of all the 
	//classes listening for the the IAP Lock occurring, that include BuyButton, StoreUI, Video buttons. The functions here
	//serve solely for the purpose of finishing off the procedure they implement and continue execution onto the other
	//classes so "the chain breaks" and next immediate action won't occur for a given full unlocking context
	public interface IIAPLockListener
	{
		void DoOnUnlockingFailed ();

		void DoOnUnlockingSucceeded ();
	}
}
