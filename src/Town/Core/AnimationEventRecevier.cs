/*
 * Forwards animation events to registered listeners. Each event's name is looked up by reflection
 * as a public method on every listener and invoked with no arguments.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class AnimationEventRecevier : MonoBehaviour
	{
		/// <summary>
		/// Duplicates are refused by AddListener. Order of registration is the order of dispatch.
		/// </summary>
		private List<IAnimationEventListener> listenerList = new List<IAnimationEventListener>();

		public void AddListener(IAnimationEventListener listener)
		{
			if (!listenerList.Contains(listener))
			{
				listenerList.Add(listener);
			}
		}

		public void RemoveListener(IAnimationEventListener listener)
		{
			if (listenerList.Contains(listener))
			{
				listenerList.Remove(listener);
			}
		}

		private void OnAnimationEvent(string eventName)
		{
			for (int i = 0; i < listenerList.Count; i++)
			{
				TryCallFunction(listenerList[i], eventName);
			}
		}

		private void TryCallFunction(IAnimationEventListener listener, string functionName)
		{
			// GetMethod with no binding flags finds public methods only. A listener without a
			// matching method is skipped. A matching method must take no parameters, since Invoke
			// passes null arguments.
			System.Reflection.MethodInfo callMethodInfo = listener.GetType().GetMethod(functionName);
			if (callMethodInfo != null)
			{
				callMethodInfo.Invoke(listener, null);
			}
		}
	}
}
