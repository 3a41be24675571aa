/*
 * Initializes its SortedRendererController and every listed component that implements
 * IInitializeable, then forwards sorting writes to the controller and reports the controller's
 * bottom layer value and order. Every Initialize call also logs an error naming the script as
 * deprecated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ObjectBase : MonoBehaviour, IInitializeable, ISortingProxy, ZenvoRix.IDPRaycastReceiverSortingProxy
	{
		[SerializeField] protected SortedRendererController sortedRendererController;
		[SerializeField] protected List<Component> ownedAdditionalInitializeables;

		public virtual void Initialize()
		{
            Debug.LogError(name + " is using DEPRICATED script ObjectBase!", this);
			if (sortedRendererController != null)
			{
				sortedRendererController.Initialize();
			}
			else Debug.LogError("ObjectBase: no sortedRendererController assigned on " + gameObject.name);

			// Entries that do not implement IInitializeable are skipped without any log.
			for (int i = 0; i < ownedAdditionalInitializeables.Count; i++)
			{
				IInitializeable initializeable = ownedAdditionalInitializeables[i] as IInitializeable;
				if (initializeable != null)
				{
					initializeable.Initialize();
				}
			}
		}

		/// <summary>
		/// The order is passed to the controller as a relative sorting order.
		/// </summary>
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
