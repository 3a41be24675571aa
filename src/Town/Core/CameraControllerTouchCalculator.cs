/*
 * Converts touch travel from pixels to centimetres and classifies a swipe into a direction. The
 * camera uses the distance test to decide when a drag is long enough to commit to a direction. It
 * then asks for the direction once.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class CameraControllerTouchCalculator
	{
		private const float minDistanceInCentimeters = 0.2f;
		private const float inchesToCentimeters = 2.54f;

		private static float ScreenPixelsPerCm
		{
			get
			{
				float defaultDPI = 72f;
				defaultDPI = 160f;
				// Falls back to 160 dpi when Screen.dpi reports 0, which gives about 63 pixels per
				// cm.
				return Screen.dpi != 0f ? Screen.dpi / inchesToCentimeters : defaultDPI / inchesToCentimeters;
			}
		}

		private static float ScreenDistanceToCm(float screenDistance)
		{
			return screenDistance / ScreenPixelsPerCm;
		}

		public static bool AssertMinTouchDistance(float touchDistance)
		{
			// With the 160 dpi fallback, the 0.2 cm minimum equals about 12.6 pixels of total
			// travel.
			return minDistanceInCentimeters <= ScreenDistanceToCm(touchDistance);
		}

		public static CameraControllerDirection GetTouchDirection(Vector2 startTouchPosition, Vector2 lastTouchPosition)
		{
			Vector2 swipe = lastTouchPosition - startTouchPosition;
			swipe.Normalize();
			float swipeAngle = (Mathf.Atan2(swipe.y, swipe.x) * 180 / Mathf.PI);

			if (swipeAngle < 0)
			{
				swipeAngle = 360 + swipeAngle;
			}

			// Turns the counter-clockwise angle into a clockwise one, so screen-up (atan2 = 90)
			// becomes 270 and screen-down becomes 90.
			swipeAngle = 360 - swipeAngle;

			return GetDirection(swipeAngle);
		}

		private static CameraControllerDirection GetDirection(float swipeAngle)
		{
			// Right is the default and covers everything outside the other ranges, including 360
			// for a purely rightward swipe.
			CameraControllerDirection direction = CameraControllerDirection.Right;

			float downAngle = 90f;
			float leftAngle = 180f;
			float upAngle = 270f;

			float diagonalDirectionDelta = 30f;
			float horizontalDirectionDelta = 90f - diagonalDirectionDelta;

			// Up spans 240–300 and down spans 60–120. For example, a swipe of (0.5, 1) gives atan2
			// 63.4°, which becomes 296.6° and therefore Up. A swipe of (1, 1) gives 315° and
			// therefore Right.
			if (IsAngleInRange(swipeAngle, upAngle, diagonalDirectionDelta))
			{
				direction = CameraControllerDirection.Up;
			}
			else if (IsAngleInRange(swipeAngle, downAngle, diagonalDirectionDelta))
			{
				direction = CameraControllerDirection.Down;
			}
			else
			{
				// Left spans 120–240, taking the remaining sides of the vertical ranges.
				if (IsAngleInRange(swipeAngle, leftAngle, horizontalDirectionDelta))
				{
					direction = CameraControllerDirection.Left;
				}
			}

			return direction;
		}

		private static bool IsAngleInRange(float angle, float referenceAngle, float delta)
		{
			return angle >= referenceAngle - delta && angle <= referenceAngle + delta;
		}
	}
}
