/*
 * Clickable element with a settable click action and its display data.
 */
using System;
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIButton : IUIElement
	{
		Action Click { get; set; }

		ButtonData ButtonData { get; set; }
	}
}
