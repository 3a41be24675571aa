/*
 * Sets the durations and easing curves for opening and closing the promo panel, staggering its
 * icons and popping in their badges.
 */
using DRATEREX.Base.Tween;

namespace DRATEREX.CrossPromotion3.Core.Panel
{
	public static class CP3PanelAnimationConfig
	{
		public const float PanelScaleUpDuration = 0.3f;
		public const DPTweenEaseType PanelScaleUpEaseType = DPTweenEaseType.LinearNone;

		/// <summary>
		/// Closing takes 0.4 against 0.3 for opening, and BackIn makes the panel pull back slightly
		/// before it shrinks.
		/// </summary>
		public const float PanelScaleDownDuration = 0.4f;
		public const DPTweenEaseType PanelScaleDownEaseType = DPTweenEaseType.BackIn;

		public const float PanelDelayBetweenIcons = 0.1f;

		public const float PanelIconScaleUpDuration = 0.3f;
		public const DPTweenEaseType PanelIconScaleUpEaseType = DPTweenEaseType.BackOut;

		/// <summary>
		/// The badge delay of 0.05 plus its 0.2 scale-up comes to 0.25, which is shorter than the
		/// 0.3 icon scale-up.
		/// </summary>
		public const float PanelDelayToShowBadge = 0.05f;
		public const float PanelIconBadgeScaleUpDuration = 0.2f;
		public const DPTweenEaseType PanelIconBadgeScaleUpEaseType = DPTweenEaseType.BackOut;
	}
}
