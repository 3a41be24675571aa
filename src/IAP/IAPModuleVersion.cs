/*
 * The IAP module's version string, a const that is inlined into callers.
 */
namespace DRATEREX.IAP
{
	public static class IAPModuleVersion
	{
		public const string IAPVersion = "4.3.3_22";
	}
}
