/*
 * Serializable UnityEvent passing a DPTouch, so handlers can be wired in the inspector.
 */
using ZenvoRix;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Street {
	[Serializable]
	public class DPTouchEvent : UnityEvent<DPTouch> {
	}
}
