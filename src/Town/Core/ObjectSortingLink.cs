/*
 * Lets an object report sorting values that belong to something else, either another object's
 * IDPRaycastReceiverSortingProxy or a plain Renderer, chosen by sortingLinkType. The linked proxy
 * and this object's DPRaycastReceiver are looked up lazily and cached. In the editor, OnValidate
 * clears the field the current mode does not use and unassigns a proxy object lacking the
 * interface, so only one link is kept at a time.
 */
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
	public class ObjectSortingLink : MonoBehaviour, IDPRaycastReceiverSortingProxy
	{
		#region FIELDS
		
        protected enum ObjectSortingLinkType
		{
			SortingProxy,
			SortingRenderer
		}

		#region inspector settings

        [SerializeField] protected ObjectSortingLinkType sortingLinkType;

		[EasyEditor.Visibility("IsLinkToSortingProxy")]
		[SerializeField] protected GameObject sortingProxyObject;

		[EasyEditor.Visibility("IsLinkToSortingRenderer")]
		[SerializeField] protected Renderer linkedSortingRenderer;

		#endregion inspector settings

		protected IDPRaycastReceiverSortingProxy sortingProxy;
		protected DPRaycastReceiver raycastReceiver;

		#endregion FIELDS

		#region PROPERTIES

        /// <summary>
        /// The first non-null lookup is cached, so later reads return that component without
        /// reading sortingProxyObject again.
        /// </summary>
        public IDPRaycastReceiverSortingProxy SortingProxy
		{
			get 
            {
                if (sortingProxy == null)
                {
                    sortingProxy = sortingProxyObject.GetComponent<IDPRaycastReceiverSortingProxy>();
                }
                return sortingProxy;
            }
		}

		public DPRaycastReceiver RaycastReceiver 
		{
			get
			{
				if (raycastReceiver == null)
				{
					raycastReceiver = GetComponent<DPRaycastReceiver>();
				}
				return raycastReceiver;
			}
		}

		#endregion PROPERTIES

		#region INNER AND CONTROL METHODS

		protected virtual void OnValidate()
		{
			// Switching mode discards the other mode's reference, so a stale link does not stay
			// behind a hidden inspector field.
			switch (sortingLinkType)
			{
				case ObjectSortingLinkType.SortingProxy:
					ValidateLinkedSortingProxy();
					linkedSortingRenderer = null;	// = null because of Editor fade on method
					break;
				case ObjectSortingLinkType.SortingRenderer:
					sortingProxyObject = null;		// = null because of Editor fade on method
					break;
				default:
					break;
			}
		}

		protected virtual void ValidateLinkedSortingProxy()
		{
			if (sortingProxyObject != null)
			{
				sortingProxy = sortingProxyObject.GetComponent<IDPRaycastReceiverSortingProxy>();
				if (sortingProxy == null)
				{
					// A proxy object without the interface is unassigned right away, so an invalid
					// object does not stay linked.
					sortingProxyObject = null;
					Debug.LogError("Linked object has to implement " + typeof(IDPRaycastReceiverSortingProxy).Name + ".");
				}	
			}
		}

		public bool IsLinkToSortingProxy()
		{
			return (sortingLinkType == ObjectSortingLinkType.SortingProxy);
		}

		public bool IsLinkToSortingRenderer()
		{
			return (sortingLinkType == ObjectSortingLinkType.SortingRenderer);
		}

		#endregion INNER AND CONTROL METHODS

		#region INTERFACE METHODS

		public virtual int GetSortingLayerValue()
		{
			// The renderer's sortingLayerID is converted with SortingLayer.GetLayerValueFromID, so
			// both modes return a layer value rather than an ID; an unknown mode returns 0.
			int sortingLayerValue = 0;
			switch (sortingLinkType)
			{
				case ObjectSortingLinkType.SortingProxy:
					sortingLayerValue = SortingProxy.GetSortingLayerValue();
					break;
				case ObjectSortingLinkType.SortingRenderer:
					sortingLayerValue = SortingLayer.GetLayerValueFromID(linkedSortingRenderer.sortingLayerID);
					break;
				default:
					break;
			}
			return sortingLayerValue;
		}

		public virtual int GetOrderInLayer()
		{
			// Proxy mode returns the proxy's order unchanged and renderer mode the renderer's
			// sortingOrder, with no offset in either case; any other mode returns 0.
			int orderInLayer = 0;
			switch (sortingLinkType)
			{
				case ObjectSortingLinkType.SortingProxy:
					orderInLayer = SortingProxy.GetOrderInLayer();
					break;
				case ObjectSortingLinkType.SortingRenderer:
					orderInLayer = linkedSortingRenderer.sortingOrder;
					break;
				default:
					break;
			}
			return orderInLayer;
		}

		#endregion INTERFACE METHODS
	}
}
