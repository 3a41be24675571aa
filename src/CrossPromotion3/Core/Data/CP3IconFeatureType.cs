/*
 * String names for the badge kinds a promo icon can carry, from None to AlwaysShow.
 */
namespace DRATEREX.CrossPromotion3.Core.Data
{
	public static class CP3IconFeatureType
	{
		public const string None = "None";
		public const string New = "New";
		public const string Update = "Update";
		public const string Sale = "Sale";
		public const string AlwaysShow = "AlwaysShow";
	}
}
