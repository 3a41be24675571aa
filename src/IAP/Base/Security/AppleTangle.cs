namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// Receipt validation key data for the Apple store. The engine's obfuscator generates this class
    /// per project from the store's key; this build holds no key, so Data() is empty and the
    /// receipt validator accepts no receipt.
    /// </summary>
    public class AppleTangle
    {
        private static readonly byte[] KeyData = new byte[0];

        public static byte[] Data()
        {
            return (byte[]) KeyData.Clone();
        }
    }
}
