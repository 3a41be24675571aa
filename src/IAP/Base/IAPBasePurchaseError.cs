/*
 * Purchase failure reasons with explicit numbers, from None at 0, meaning no error, to
 * StoreNotSetup at 9.
 */
namespace DRATEREX.IAP.Base
{
	public enum IAPBasePurchaseError
	{
		None = 0,
		Unknown = 1,
		IAPUnavailable = 2,
		ExistingPurchasePending = 3,
		ItemUnavailable = 4,
		SignatureInvalid = 5,
		UserCancelled = 6,
		PaymentDeclined = 7,
		DuplicateTransaction = 8,
        StoreNotSetup = 9			
	}
}
