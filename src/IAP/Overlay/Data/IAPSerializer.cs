/*
 * Converts backend data to and from JSON with Unity's JsonUtility. Failures in full conversion
 * surface as FailedJSONConversionException.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	public static class IAPSerializer
	{
		/// <summary>
		/// Never throws: any parsing failure is logged and the result is 0.
		/// </summary>
		public static int GetBackendVersion(string jsonText)
		{
			int backendVersion = 0;
			try
			{
				IAPBackendData dataObject = JsonUtility.FromJson<IAPBackendData>(jsonText);
				backendVersion = dataObject.BackendVersion;
			}
			catch (System.Exception e)
			{
				IAP.Logger.Log("Failed to get backend version " + e);
			}

			return backendVersion;
		}

		public static string ConvertToJson(IAPBackendData data)
		{
			string value = string.Empty;

			try
			{
				value = JsonUtility.ToJson(data);
			}
			catch (System.Exception e)
			{
				throw new FailedJSONConversionException(e.Message);
			}

			return value;
		}

		public static IAPBackendData ConvertToIAPData(string jsonText)
		{
			IAPBackendData dataObject;
			
			try
			{
				dataObject = JsonUtility.FromJson<IAPBackendData>(jsonText);
				// Swaps null item and access-point arrays for empty ones, so later loops over
				// items and configs need no null checks.
				EnsureArraysNotNull(dataObject);
			}
			catch (System.Exception e)
			{
				IAP.Logger.Log("Conversion of json IAPData to IAPBackendData object failed.\n" + e.Message + "\n" + e.StackTrace);
				// The full stack trace goes only to the log; the thrown exception carries just the
				// original message.
				throw new FailedJSONConversionException(e.Message);
			}

			return dataObject;
		}

		private static void EnsureArraysNotNull(IAPBackendData data)
		{
			if (data.BackendItemDatas == null)
			{
				data.BackendItemDatas = new BackendItemData[0];
			}

			foreach (var backendItemData in data.BackendItemDatas)
			{
				if (backendItemData.AccessPointConfigs == null)
				{
					backendItemData.AccessPointConfigs = new AccessPointConfig[0];
				}
			}
		}
	}
}
