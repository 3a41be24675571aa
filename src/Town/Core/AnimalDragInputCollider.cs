/*
 * Collider-side proxy that forwards sorting layer and order reads and writes to the parent Animal,
 * so sorting queries see the animal's own values; with no parent assigned, writes are ignored and
 * both getters return 0.
 */
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class AnimalDragInputCollider : MonoBehaviour, ISortingProxy, ICameraBlocker, IDPRaycastReceiverSortingProxy
	{
		[SerializeField] private Animal parentAnimal;

		public void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
		{
			if (parentAnimal)
				parentAnimal.SetSortingLayerValueAndOrder(sortingLayerValue, sortingOrder);
		}

		public int GetSortingLayerValue()
		{
			if (parentAnimal)
				return parentAnimal.GetSortingLayerValue();
			return 0;
		}

		public int GetOrderInLayer()
		{
			if (parentAnimal)
				return parentAnimal.GetOrderInLayer();
			return 0;
		}
	}
}
