/*
 * Root serializable backend payload: version, A/B test ID, display flags, background color and the
 * item list.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class IAPBackendData
	{
		public const int Version = IAP.BackendVersion;
		/// <summary>
		/// Holds the version read from JSON; Flow overwrites it with IAP.BackendVersion before
		/// saving to the cache.
		/// </summary>
		public int BackendVersion;
		public string ABTestingID;
		public bool ExclamationPointDisplayed;
		public Color32 BackgroundColor;
		public BackendItemData[] BackendItemDatas = new BackendItemData[] { };

		/// <summary>
		/// Returns the first item whose ID matches, or null.
		/// </summary>
		public BackendItemData GetItem(string id)
		{
			return BackendItemDatas.FirstOrDefault((itemBackendData) => { return itemBackendData.ID == id; });
		}

		public ABTesting GetABTestingType()
		{
			// None is the result when ABTestingID is null or is not an enum member.
			ABTesting isType = ABTesting.None;

			try
			{
				isType = (ABTesting) Enum.Parse(typeof(ABTesting), ABTestingID);
			}
			catch (Exception e)
			{
			}

			return isType;
		}
	}
}
