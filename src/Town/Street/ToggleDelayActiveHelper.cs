/*
 * Adds optional delays to the inherited activate and deactivate. The choice uses the current
 * isActive at call time, so a pending change is not yet reflected.
 */
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class ToggleDelayActiveHelper : ToggleActiveHelper
	{
	
		[SerializeField]
		protected float delayActiveTime;

		[SerializeField]
		protected float delayDisactiveTime;

		private bool isSettingActive;

		private bool isSettingDisactive;

		/// <summary>
		/// Declared without override, it hides the base Toggle. No sound or effect is played here.
		/// A repeated call within the delay cancels the pending Invoke and restarts the timer.
		/// </summary>
		public void Toggle ()
		{
			if (isActive) {

				if (delayDisactiveTime > 0) {
					if (isSettingDisactive) {
						CancelInvoke ("SetGameObjectDisactive");
					}
					isSettingDisactive = true;
					Invoke ("SetGameObjectDisactive", delayDisactiveTime);
				} else {
					SetGameObjectDisactive ();
				}
			} else {
				if (delayActiveTime > 0) {
					if (isSettingActive) {
						CancelInvoke ("SetGameObjectsActive");
					}
					isSettingActive = true;
					Invoke ("SetGameObjectsActive", delayActiveTime);
				} else {
					SetGameObjectsActive ();
				}
			}
		}

		/// <summary>
		/// Unity's Invoke finds this by name, and the private wrapper clears the pending flag after
		/// applying the state.
		/// </summary>
		private void SetGameObjectsActive ()
		{
			SetGameObjectsActive (true);
			isSettingActive = false;
		}

		private void SetGameObjectDisactive ()
		{
			SetGameObjectsActive (false);
			isSettingDisactive = false;
		}
	}
}
