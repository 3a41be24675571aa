using System;
using DRATEREX.Base;
using UnityEngine;

namespace DRATEREX.Permissions.Platform.Android
{
    public class DPPermissionCallBackAndroid : AndroidJavaProxy
    {
		#region Fields

		const string PermissionReceiver = "com.zenletix.permissionhelper.PermissionReceiver";

		string result;
		readonly string permission;
		DPPermissionHelperAndroid.PermissionResult callBack;
		#endregion

		#region Methods

		/// <summary>
		/// The base name is the Java interface that this proxy implements.
		/// </summary>
		public DPPermissionCallBackAndroid(string permission, DPPermissionHelperAndroid.PermissionResult callBack) : 
				base(PermissionReceiver)
		{ 
			result = null;
			this.permission = permission;
			this.callBack = callBack;
			DPBaseThreadManager.EnsureInstance();
		}

		// Recepcion del resultado desde la actividad de android
		public void OnRequestPermissionResult (String result)
		{
			this.result = result;
			// Called from Java on its own thread, so the callback is queued for the main thread
			// instead of being run here.
			DPBaseThreadManager.QueueOnMainThread(this.ExecuteCallBack);
		}

		void ExecuteCallBack()
		{
			if (callBack != null)
			{
				// callBack is cleared after the first call, so any later result for this proxy is
				// dropped.
				callBack(permission, result);
				callBack = null;
			}
		}
		#endregion
    }
}
