// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): the validator accepts no receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {

        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class InvalidSignatureException : IAPSecurityException
    {
        public InvalidSignatureException() : base("Receipt signature is not valid")
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    /// <summary>Checks store receipts against the store keys; this build holds no keys, so every receipt is refused.</summary>
    public class CrossPlatformValidator
    {
        private readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.appBundleId = appBundleId;
        }

        /// <summary>Refuses the receipt: throws InvalidSignatureException (an IAPSecurityException), always.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new InvalidSignatureException();
        }
    }
}
