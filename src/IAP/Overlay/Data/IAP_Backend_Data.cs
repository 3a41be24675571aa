/*
 * Small enums for backend IAP data: the A/B test group, item type and size, and cache or
 * connection loading errors.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	#region Abtesting

	[Serializable]
	public enum ABTesting
	{
		/// <summary>
		/// None is the zero default, meaning no test group is assigned.
		/// </summary>
		None,
		A,
		B,
		C,
		D,
		E,
		F,
		G
	}

	#endregion

	#region ItemType

	[Serializable]
	public enum ItemType
	{
		Consumable,
		NonConsumable
	}

	#endregion

	#region ItemSize

	[Serializable]
	public enum ItemSize 
	{
		Small, 
		Large
	}

	#endregion

	#region LoadingError
	public enum LoadingError
	{
		None,
		CacheError,
		DifferentCacheVersion,
		CannotConnect
	}
	#endregion
}
