/*
 * Serializable backend description of one store item, with its per-access-point display configs
 * and the IDs of items bundled in it.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class BackendItemData
	{
		public string ID;
		public string ItemType;
		public string Price;
		public AccessPointConfig[] AccessPointConfigs = new AccessPointConfig[] { };
		public bool IsBought;
		public string[] BundleIncludedItems;

		/// <summary>
		/// Scans all configs without stopping, so with duplicate IDs the last match wins; returns
		/// null when none match.
		/// </summary>
		public AccessPointConfig GetAccessPointConfig(string accessPointID)
		{
			AccessPointConfig accessPoint = null;

			foreach (var backendDataAccessPoint in AccessPointConfigs)
			{
				if (backendDataAccessPoint.ID == accessPointID)
				{
					accessPoint = backendDataAccessPoint;
				}
			}

			return accessPoint;
		}

		public ItemType GetItemType()
		{
			// Consumable is returned when ItemType is null or is not an enum member.
			ItemType isType = DRATEREX.IAP.Overlay.Data.ItemType.Consumable;

			try
			{
				isType = (ItemType)Enum.Parse(typeof(ItemType), ItemType);
			}
			catch (Exception e)
			{
			}

			return isType;
		}
	}
}
