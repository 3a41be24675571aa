using UnityEngine;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// Device check helper.
	/// </summary>
	public class DeviceCheckHelper
	{
		
		/// <summary>
		/// The device model is read, but the method always returns false.
		/// </summary>
		public static bool IsPhoneX()
		{
			bool isPhoneX = false;

			var name = SystemInfo.deviceModel;

			return isPhoneX;
		}
	}
}
