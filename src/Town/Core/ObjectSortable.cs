/*
 * Acts as a sorting proxy backed by a SortedRendererController: Initialize sets the controller up,
 * writes go to it as a layer plus relative order, and reads report its bottom layer value and
 * bottom order in layer.
 */
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
	public class ObjectSortable : MonoBehaviour, IInitializeable, ISortingProxy, IDPRaycastReceiverSortingProxy
	{
		[SerializeField] protected SortedRendererController sortedRendererController;

		public virtual void Initialize()
		{
            // Without a controller, Initialize only logs an error.
            if (sortedRendererController != null)
            {
                sortedRendererController.Initialize();
            }
            else Debug.LogError("ObjectSortable: no sortedRendererController assigned on " + gameObject.name, this);
		}

		public virtual void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
		{
			sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingLayerValue, sortingOrder);
		}

        public virtual int GetSortingLayerValue()
		{
			return sortedRendererController.GetBottomSortingLayerValue();
		}

        public virtual int GetOrderInLayer()
		{
			return sortedRendererController.GetBottomOrderInLayer();
		}
	}
}
