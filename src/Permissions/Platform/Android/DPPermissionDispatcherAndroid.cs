using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Permissions.Platform.Android
{
    public class DPPermissionDispatcherAndroid : MonoBehaviour
	{
		static DPPermissionDispatcherAndroid _instance;

		/// <summary>
		/// Returns the singleton instance and creates one if it doesn't exist.
		/// </summary>
		public static DPPermissionDispatcherAndroid Instance
		{
			get
			{
				if (_instance == null)
				{
					// Created on first access and kept across scene loads, so there is one
					// dispatcher for the whole app.
					_instance = new GameObject(typeof(DPPermissionDispatcherAndroid).Name).AddComponent<DPPermissionDispatcherAndroid>();
					DontDestroyOnLoad(_instance.gameObject);
				}

				return _instance;
			}
		}

		/// <summary>
		/// Call a Action in a MainThread 
		/// </summary>
		/// <param name="executeFunction"></param>
		public void ExecuteOnMainThread(Action executeFunction)
		{
			// A null action is ignored.
			if (executeFunction != null)
			{
				Instance.StartCoroutine(ExecuteOnMainThreadCoroutine(executeFunction));
			}
		}

		IEnumerator ExecuteOnMainThreadCoroutine(Action executeFunction)
		{
			// Waits one frame so the action runs from Unity's coroutine loop.
			yield return null;
			executeFunction();
		}
    }
}
