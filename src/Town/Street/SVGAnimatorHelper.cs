/*
 * Drives a StreetSVGAnimator forward or backward and remembers which way it last played. Toggle
 * uses that flag to alternate between forward and reverse playback.
 */
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
	public class SVGAnimatorHelper : MonoBehaviour
	{

		[SerializeField]
		private StreetSVGAnimator svgLegacyAnimator;
		[SerializeField]
		private bool played;



		/// <summary>
		/// True after Play and false after PlayReverse. It tracks the last requested direction, not
		/// whether the animation has finished.
		/// </summary>
		public bool Played {
			get {
				return played;
			}
		}

		public bool IsPlaying {
			get {
				return svgLegacyAnimator.isPlaying;
			}
		}


		public void Play ()
		{
			played = true;
			svgLegacyAnimator.direction = true;
			svgLegacyAnimator.Play ();
		}

		public void PlayReverse ()
		{
			played = false;
			svgLegacyAnimator.direction = false;
			svgLegacyAnimator.Play ();
		}

		/// <summary>
		/// The direction comes from the stored flag, so the first call plays forward unless the
		/// serialized value starts true.
		/// </summary>
		public void Toggle ()
		{
			if (played) {
				//Reverse
				PlayReverse ();
			} else {
				Play ();
			}
		}
	}
}
