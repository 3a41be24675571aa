/*
 * Shows a message popup with one button; the callback is optional and null by default.
 */
using UnityEngine.Events;

namespace DRATEREX.IAP.Overlay
{
	public interface IPopupDisplayer
	{
		void Display (string message, string buttonText, UnityAction callback = null);
	}
}
