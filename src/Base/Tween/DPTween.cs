/*
 * Defines the terms of the tween system: the easing curves, a parameter bundle that describes one
 * motion, the space and transform kind it acts on, and the signature of an easing function.
 */
using UnityEngine;
using UnityEngine.Events;
namespace DRATEREX.Base.Tween
{
	public enum DPTweenEaseType
	{
		LinearNone,
		LinearEaseIn,
		LinearEaseOut,
		LinearEaseInOut,

		BounceIn,
		BounceOut,
		BounceInOut,

		BackIn,
		BackOut,
		BackInOut,

		CircularIn,
		CircularOut,
		CircularInOut,

		CubicIn,
		CubicOut,
		CubicInOut,

		ElasticIn,
		ElasticOut,
		ElasticInOut,

		ExpoIn,
		ExpoOut,
		ExpoInOut,

		QuadIn,
		QuadOut,
		QuadInOut,

		QuartIn,
		QuartOut,
		QuartInOut,

		QuintIn,
		QuintOut,
		QuintInOut,

		SineIn,
		SineOut,
		SineInOut,

		StrongIn,
		StrongOut,
		StrongInOut }

	/// <summary>
	/// As a struct, it is copied when passed, so a callee's changes to its fields do not reach the
	/// caller.
	/// </summary>
	public struct DPTweenMotionParams
	{
		public DPTweenMotionType motionType;
		public DPTweenMotionSpace motionSpace;
		public DPTweenMotionTransformType transformType;
		public Vector3 targetVector;
		public float duration;
		public DPTweenEaseType easeType;
		public UnityAction onMotionFinished;
		public RectTransform.Axis axis;
		public float magnitude;
	}

	public enum DPTweenMotionSpace
	{
		NONE,
		LOCAL,
		GLOBAL
	}

	public enum DPTweenMotionTransformType
	{
		NONE,
		RECT,
		GENERAL
	}

	public enum DPTweenMotionType
	{
		NONE,
		MOVE,
		SCALE,
		ROTATE,
		SHAKE
	}

	/// <summary>
	/// The parameters follow the common easing convention: elapsed time t, start value b, total
	/// change c and duration d. The result is the eased value at time t.
	/// </summary>
	public delegate double EaseDelegate (double t, double b, double c, double d);
}
