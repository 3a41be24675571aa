/*
 * Stores a renderer's base sorting order and can shift it by whole levels. The getter adds
 * sortingOrderLevelsToShift*70 and the setter subtracts it, so the field keeps the unshifted
 * value. OnValidate copies the shifted result into a read-only field.
 */
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core
{
	public class SortedRendererData : MonoBehaviour
	{
		[Message(text = "Be careful! This option allows you to add multiple sorting levels to baseSortingOrder. It might result with a broken rendering order of your item. It should be used only if other solutions were unsuccessful.", messageType = MessageType.Warning, id = "isSortingShiftingEnabled", value = true)]
		[SerializeField]
		public bool isSortingShiftingEnabled;

		[Visibility("isSortingShiftingEnabled", true)]
		public int sortingOrderLevelsToShift;

		[Visibility("isSortingShiftingEnabled", true)]
		[SerializeField]
		[ReadOnly]
		private int shiftedBaseSortingOrder;

		[SerializeField]
		private int baseSortingOrder = int.MinValue;
		public int BaseSortingOrder
		{
			get
			{
				var sortingOrder = baseSortingOrder;
				if (isSortingShiftingEnabled)
					sortingOrder += sortingOrderLevelsToShift * SortedRendererStaticValues.SortingOrderDistancePerLevel;
				return sortingOrder;
			}
			// With a shift of 2, setting 500 stores 360 and reading returns 500. Toggling the flag
			// afterwards changes what is read.
			set
			{
				baseSortingOrder = value;
				if (isSortingShiftingEnabled)
					baseSortingOrder -= sortingOrderLevelsToShift * SortedRendererStaticValues.SortingOrderDistancePerLevel;
			}
		}

		private void OnValidate()
		{
			if (isSortingShiftingEnabled)
				shiftedBaseSortingOrder = BaseSortingOrder;
		}
	}
}
