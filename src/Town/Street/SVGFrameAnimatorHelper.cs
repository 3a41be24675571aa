/*
 * Sets frames on an SVGFrameAnimator, looking the animator up on the same GameObject if none is
 * assigned. Play jumps to the configured frame, PlayIndex jumps to a given frame, and
 * PlayNextFrame steps forward and wraps around.
 */
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Street
{
	public class SVGFrameAnimatorHelper : MonoBehaviour
	{

		[SerializeField]
		private SVGFrameAnimator svgFrameAnimator;
		
		public int frameIndex;


		/// <summary>
		/// The lookup runs only while the field is null, so an assigned reference is kept.
		/// </summary>
		private void Initialize ()
		{
			if (svgFrameAnimator == null) {
				svgFrameAnimator = GetComponent<SVGFrameAnimator> ();
			}
		}

		public void Play ()
		{
			Initialize ();

			if (svgFrameAnimator == null) {
				return;
			}

			svgFrameAnimator.frameIndex = frameIndex;
		}
		
		/// <summary>
		/// Wraps to frame 0 at the end. With 3 frames, index 2 becomes 3, which is not below
		/// frames.Length, so it is reset to 0.
		/// </summary>
		public void PlayNextFrame ()
		{
			Initialize ();
			
			svgFrameAnimator.frameIndex++;
			
			if (svgFrameAnimator.frameIndex >= svgFrameAnimator.frames.Length) {
				svgFrameAnimator.frameIndex = 0f;
			}
		}
		
		public void PlayIndex (int frameIndex)
		{
			Initialize ();

			if (svgFrameAnimator == null) {
				return;
			}

			svgFrameAnimator.frameIndex = frameIndex;
		}
	}
}
