/*
 * Collects the event and parameter names used by cross-promotion analytics in three groups: names
 * that come from web view pages, names sent to Flurry and names sent to Localytics.
 */
using DRATEREX;
using DRATEREX.Base;

namespace DRATEREX.CrossPromotion
{
	public static class CPAnalyticsConsts
	{
		//Webview constants. From WebView pages, DO NOT CHANGE!
		public const string WebViewPromoFeatureBuyTap = "CrossPromoFeatureBuyTap";
		public const string WebViewPromoNormalBuyTap = "CrossPromoNormalBuyTap";
		public const string WebViewPromoFeatureVideoTap = "CrossPromoFeatureVideoTap";
		public const string WebViewPromoNormalVideoTap = "CrossPromoNormalVideoTap";
		public const string WebViewPromoNewsletterTap = "CrossPromoNewsletterTap";
		public const string WebViewPromoRateMeTap = "CrossPromoRateMeTap";
		public const string WebViewNewsPageVideoTap = "NewsPageVideoTap";
		public const string WebViewNewsPageLinkTap = "NewsPageLinkTap";
		/// <summary>
		/// These key strings from BundleIdentifier to SliderID are identical to the four Flurry
		/// keys below, so a value read from a page can be logged under the same name.
		/// </summary>
		public const string WebViewBundleIdentifier = "BundleIdentifier";
		public const string WebViewTileID = "TileID";
		public const string WebViewCategoryID = "CategoryID";
		public const string WebViewSliderID = "SliderID";
		/// <summary>
		/// PageName has no Flurry counterpart; only the Localytics group has a page-name key,
		/// spelled "Page Name".
		/// </summary>
		public const string WebViewPageName = "PageName";

		//Flurry constants
		public const string FlurryBundleIdentifier = "BundleIdentifier";
		public const string FlurryTileID = "TileID";
		public const string FlurryCategoryID = "CategoryID";
		public const string FlurrySliderID = "SliderID";
		/// <summary>
		/// This is a parameter key rather than an event name, like the four keys above it.
		/// </summary>
		public const string FlurryOnOffStatus = "OnOffStatus";
		/// <summary>
		/// Promo page event names use the CrossPromo_ prefix followed by an underscore-joined
		/// action.
		/// </summary>
		public const string FlurryPromoPageEnter = "CrossPromo_Enter";
		public const string FlurryPromoPageFeatureBuyTap = "CrossPromo_FeatureBuyTap";
		public const string FlurryPromoPageNormalBuyTap = "CrossPromo_NormalBuyTap";
		public const string FlurryPromoPageFeatureVideoTap = "CrossPromo_FeatureVideoTap";
		public const string FlurryPromoPageNormalVideoTap = "CrossPromo_NormalVideoTap";
		public const string FlurryPromoPageNewsletterTap = "CrossPromo_NewsletterTap";
		/// <summary>
		/// The native iOS rate-us tap is logged as a separate event from the generic rate-us tap on
		/// the next line.
		/// </summary>
		public const string FlurryPromoPageRateUsNativeIOSTap = "CrossPromo_RateUsTap_NativeIOS";
		public const string FlurryPromoPageRateUsTap = "CrossPromo_RateUsTap";
		public const string FlurryNewsPageEnter = "NewsPage_Enter";
		public const string FlurryNewsPageVideoTap = "NewsPage_VideoTap";
		public const string FlurryNewsPagePopupClosed = "NewsPopup_Closed";
		/// <summary>
		/// This has the same string as WebViewNewsPageLinkTap and, unlike its neighbours, no
		/// underscore.
		/// </summary>
		public const string FlurryNewsPageLinkTap = "NewsPageLinkTap";
		/// <summary>
		/// About-us page events are logged under the Parents_ prefix.
		/// </summary>
		public const string FlurryAboutUsPageTap = "Parents_Tap";
		public const string FlurryAboutUsPageEnter = "Parents_Enter";
		public const string FlurryAboutUsPagePrivacyPolicyTap  = "Parents_PrivacyPolicyTap";
		public const string FlurryAboutUsPageSupportTap  = "Parents_SupportTap";
		public const string FlurryAboutUsPageGameInfoTap  = "Parents_GameInfoTap";
		/// <summary>
		/// The learn-more constant holds an ExpandTextTap event name, so search the logs for that
		/// string.
		/// </summary>
		public const string FlurryAboutUsPageLearnMoreTap  = "Parents_ExpandTextTap";
		public const string FlurryAboutUsPageRateUsTap = "Parents_RateUsTap";
		public const string FlurryAboutUsPageRateUsNativeIOSTap = "Parents_RateUsTap_NativeIOS";
		public const string FlurryAboutUsPageNewsletterTap = "Parents_NewsletterTap";
		/// <summary>
		/// Settings page events, covering page entry, the promo switch and the data reset.
		/// </summary>
		public const string FlurrySettingsPageEnter = "Settings_Enter";
		public const string FlurrySettingsPagePromoSwitch = "Settings_PromoTap";
		public const string FlurrySettingsPageResetData = "Settings_ResetData";

		//Localytics Constants
		public const string LocalyticsPromoPageGameTap = "Promo Page Game Tap";
		/// <summary>
		/// Localytics names use spaced, title-cased words instead of underscores.
		/// </summary>
		public const string LocalyticsNewsPageLinkTap = "News Page Link Tap";
		/// <summary>
		/// Boolean attribute values go out as the upper-case strings TRUE and FALSE, not as bools.
		/// </summary>
		public const string LocalyticsTrue = "TRUE";
		public const string LocalyticsFalse = "FALSE";
		public const string LocalyticsFeatured = "Featured";
		public const string LocalyticsGameId = "Game Id";
		public const string LocalyticsTileId = "Tile Id";
		public const string LocalyticsPageName = "Page Name";
	}
}
