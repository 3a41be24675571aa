/*
 * Makes an area hold the items dropped onto it. Each accepted item is added to possessedObjects
 * when its action triggers and removed when the action is interrupted, and both steps are reported
 * through the Action events. Acceptance is limited by maxItems and by a stacking depth, which each
 * area passes on, reduced by one, to the areas of the items it holds. Direct children present at
 * Initialize are registered without triggering. With sortAbsoluteInside, the area keeps its own
 * list of contained items ordered by local height, assigns their sorting orders and puts the base
 * order on a SortingGroup.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using System.Collections.Generic;
using DRATEREX.Town;
using EasyEditor;
using UnityEngine;
using UnityEngine.Rendering;

namespace DRATEREX.Town.Core
{
	public class ActionAreaAttach : ActionArea 
	{
		/// <summary>
		/// Filled by InitializeAreaObjects and OnActionTriggered; OnActionTriggered never adds
		/// blots here.
		/// </summary>
		[Inspector(group = "General Settings"), ReadOnly, SerializeField]
		protected List<SaveableObject> possessedObjects = new List<SaveableObject>();
		/// <summary>
		/// Children that have an ObjectSortable but no SaveableObject; they are only sorted, never
		/// attached or detached.
		/// </summary>
		[Inspector(group = "General Settings"), ReadOnly, SerializeField]
		protected List<ObjectSortable> possessedSortableObjects = new List<ObjectSortable>();

		private List<SaveableObject> possessedObjectsCopy = new List<SaveableObject>();

		/// <summary>
		/// -1 means no limit on attached items.
		/// </summary>
		[SerializeField]
		protected int maxItems = -1;

		/// <summary>
		/// -1 means unlimited; otherwise this is the deepest stack an incoming item may bring,
		/// compared against GetStackingDepth.
		/// </summary>
		[SerializeField]
		protected int maxStackingDepth = -1;
		/// <summary>
		/// Set through OverrideChildAreaStackingDepth by the area holding this area's owner; it
		/// replaces maxStackingDepth whenever it is not -1.
		/// </summary>
		protected int overrideMaxStackingDepth = -1;

		[SerializeField]
		protected bool sortAbsoluteInside = true;
		/// <summary>
		/// Proxies tracked for sortAbsoluteInside sorting, with their rounded local height and
		/// insertion time.
		/// </summary>
		private List<PossessedSortingData> sortedObjectList = new List<PossessedSortingData>();

		[SerializeField]
		protected bool isFloorArea;

		public System.Action<ActionAreaAttach, ItemDraggable> OnItemAttached;
		public System.Action<ActionAreaAttach, ItemDraggable> OnItemInPosition;
		public System.Action<ActionAreaAttach, ItemDraggable> OnItemDetached;
		public System.Action<ActionAreaAttach, ItemDraggable> OnItemIsHovering;

		protected int MaxStackingDepth
        {
			get
            {
				return overrideMaxStackingDepth != -1 ? overrideMaxStackingDepth : maxStackingDepth;
            }
        }

		public int OverrideMaxStackingDepth
        {
			get { return overrideMaxStackingDepth;	}
			set { overrideMaxStackingDepth = value; }
        }

		public bool IsFloorArea
        {
			get { return isFloorArea; }
        }

		private SortingGroup areaSortingGroup;
		/// <summary>
		/// The group is found or added lazily, but only when sortAbsoluteInside is set and the mode
		/// is not Manual; otherwise the cached value is returned, which may be null.
		/// </summary>
		public SortingGroup AreaSortingGroup
		{
			get 
			{ 
				if (sortAbsoluteInside && itemsSortingMode != ActionAreaSortingMode.Manual && areaSortingGroup == null) 
				{
					areaSortingGroup = GetComponent<SortingGroup> ();
					if (areaSortingGroup == null) {
						areaSortingGroup = gameObject.AddComponent<SortingGroup>();
					}
				}

				return areaSortingGroup;
			}
		}

		/// <summary>
		/// Returns the same buffer, refilled on each call. Callers may change possessedObjects
		/// while looping over it, but a later call overwrites a list they still hold.
		/// </summary>
		public virtual List<SaveableObject> PossessedObjects
        {
 			get
            {
                possessedObjectsCopy.Clear();
                possessedObjectsCopy.AddRange(possessedObjects);

				return possessedObjectsCopy;
            }
        }
		
		public void ReleaseAllItems()
		{
			for (int i = 0; i < possessedObjects.Count; i++)
			{
				var item = possessedObjects[i] as ItemDraggable;
				if (item)
				{
					InterruptAction(item);
					// InterruptAction removes the item from possessedObjects, so the index steps
					// back to avoid skipping the next item; a non-draggable entry or a blot stays
					// and is stepped past.
					if (!possessedObjects.Contains(item))
						i = i - 1;
				}
			}
		}

		/// <summary>
		/// Walks the snapshot backwards, stopping each object's tweens and detaching each
		/// draggable, then drops all event subscribers.
		/// </summary>
		protected virtual void OnDestroy()
		{
			int numPossessedObjects = this.PossessedObjects.Count;

			for(int ii = numPossessedObjects - 1; ii >= 0; ii--)
            {
				var obj = this.PossessedObjects[ii];
                if (obj != null)
                {
                    // Kill
                    obj.transform.DOKill();

                    var item = obj.GetComponent<ItemDraggable>();
					if(item != null)
                    {
						InterruptAction(item);
					}
				}
			}
		
            OnItemAttached    = null;
            OnItemDetached    = null;
            OnItemInPosition  = null;
            OnItemIsHovering  = null;
        }

		public override void Initialize ()
		{
			base.Initialize ();

			InitializeAreaObjects (transform);
		}

		/// <summary>
		/// Blots skip the capacity and depth checks and are refused only when the owner is itself a
		/// draggable item.
		/// </summary>
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			if(item is ItemBlot)
            {
                if (this.Owner is ItemDraggable)
                {
                    return false;
                }
                return true;
			}
			
			return !IsAreaFull() && IsItemDepthAccepted(item) && base.CanItemTriggerArea(item, ignoreActiveStatus);
		}

		/// <summary>
		/// Determens if area has reached its max item count
		/// </summary>
		public bool IsAreaFull()
		{
			// Example: with maxItems 2, two possessed items make the area full; with -1 it is
			// never full.
			return (maxItems == -1) ? false : (possessedObjects.Count < maxItems) ? false : true;
		}

		protected bool IsItemDepthAccepted(ItemDraggable item)
		{
			// Example: MaxStackingDepth 1 accepts items of depth 0 or 1 and refuses depth 2.
			return (MaxStackingDepth == -1 || item.GetStackingDepth () <= MaxStackingDepth);
		}

		public override void ToggleArea (ObjectState state, bool withChildren = true)
		{
			base.ToggleArea (state, withChildren);
			
			if (withChildren) 
			{
				for (int i = 0; i < possessedObjects.Count; i++) 
				{
					possessedObjects[i].ToggleObject (state, withChildren);
				}
			}
		}

		protected override void OnActionTriggered(ItemDraggable itemDraggable)
		{
			base.OnActionTriggered(itemDraggable);
			
            // A blot still gets OnAttachedToArea below, but it is neither possessed nor announced
            // through OnItemAttached.
            if (itemDraggable is ItemBlot)
            {
				// Do NOT perform attachment actions.
            }
            else
            {
                // The Contains check keeps an item from being listed twice if its action triggers
                // again.
                if (!possessedObjects.Contains(itemDraggable))
                {
                    possessedObjects.Add(itemDraggable);
                }
                if (OnItemAttached != null)
                    OnItemAttached(this, itemDraggable);
            }

			itemDraggable.OnAttachedToArea(this);
        }
		
		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted (itemDraggable);

            // Blots only ever enter the sorting list, so that entry is all that is removed for
            // them.
            if (itemDraggable is ItemBlot)
            {
                RemoveItemFromPossessedSortingData(itemDraggable);
            }
			else
			{
                RemovePossessedObject(itemDraggable);

                // Reset stacking depth for item
                OverrideChildAreaStackingDepth(itemDraggable, -1);
                
                if (OnItemDetached != null)
					OnItemDetached(this, itemDraggable);

				itemDraggable.OnDetachedFromArea(this);
            }
        }

        /// <summary>
        /// Sorting data is removed only with sortAbsoluteInside, the only case in which SortInArea
        /// adds it.
        /// </summary>
        protected virtual void RemovePossessedObject(ItemDraggable itemDraggable)
        {
            possessedObjects.Remove(itemDraggable);

            if (sortAbsoluteInside)
            {
                RemoveItemFromPossessedSortingData(itemDraggable);
            }
        }

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned (itemDraggable);
			
			// Hands this area's limit, minus one, to the areas of the placed item.
			OverrideChildAreaStackingDepth(itemDraggable, MaxStackingDepth);
				
			// With stateAffectsChildren, the item takes on this area's current state.
			if (stateAffectsChildren) 
			{
				itemDraggable.ToggleObject (currentState, stateAffectsChildren);
			}

			if (OnItemInPosition != null)
				OnItemInPosition(this, itemDraggable);

			itemDraggable.OnOnItemPositioned(this);
		}

        public override void OnItemHovering(ItemDraggable itemDraggable)
        {
            base.OnItemHovering(itemDraggable);

            if (OnItemIsHovering != null)
                OnItemIsHovering(this, itemDraggable);
        }

        /// <summary>
        /// -1 passes through unchanged as unlimited. Example: an area with depth 3 gives its item's
        /// areas 2, and they in turn give 1 to the next level.
        /// </summary>
        protected void OverrideChildAreaStackingDepth(ItemDraggable item, int maxDepth)
        {
            if (maxDepth != -1)
            {
                maxDepth--;
            }

            var saveableAreas = item.GetSaveableAreas();
            foreach (var saveableArea in saveableAreas)
            {
                saveableArea.OverrideMaxStackingDepth = maxDepth;
            }
        }

        #region Register available objects

        /// <summary>
        /// Lists are cleared first, so calling again rebuilds them. A child with a SaveableObject
        /// is possessed and initialized; only a child without one is checked for an ObjectSortable.
        /// </summary>
        protected void InitializeAreaObjects(Transform parent)
		{
            possessedObjects.Clear();
            sortedObjectList.Clear();
            possessedSortableObjects.Clear();

            int childCount = parent.childCount;
            SaveableObject possessable = null;
            ObjectSortable sortable = null;
            for (int i = 0; i <= childCount - 1; i++)
            {
                possessable = parent.GetChild(i).GetComponent<SaveableObject>();
                if (possessable != null)
                {
                    possessedObjects.Add(possessable);

                    possessable.Initialize();
                }
                else
                {
                    sortable = parent.GetChild(i).GetComponent<ObjectSortable>();
                    if (sortable != null)
                    {
                        possessedSortableObjects.Add(sortable);

                        sortable.Initialize();
                    }
                }
            }
        }

		/// <summary>
		/// Sortables go first, then possessed objects, each of which also sorts the areas it owns.
		/// </summary>
		public void SortChildObjects()
		{
			foreach(var sortableObject in possessedSortableObjects)
            {
				SortInArea(sortableObject, sortableObject.transform.position);
            }

			foreach(var posessedObject in possessedObjects)
            {
				SortInArea(posessedObject, posessedObject.transform.position);
				posessedObject.SortOwnedAreas();
            }
		}

		#endregion

		/// <summary>
		/// Returns null when no possessed object has that ID.
		/// </summary>
		public SaveableObject GetPossessedObjectWithID(string id)
		{
			return possessedObjects.Find(obj => obj.UniqueDataID == id);
		}

		#region BLOT stuff

		/// <summary>
		/// Runs only when sorting is not absolute, and re-sorts the dynamic saveable objects at
		/// their current positions.
		/// </summary>
		public virtual void UpdateAreaSorting()
		{
			if (!IsItemsSortingAbsolute())
			{
				List<SaveableObject> currentBlots = possessedObjects.FindAll (obj => obj is SaveableObjectDynamic);

				for (int i=0;i<currentBlots.Count;i++)
				{
					var blotObject = (SaveableObjectDynamic)currentBlots [i];
					SortInArea (blotObject, blotObject.transform.position);
				}
			}

		}

		#endregion

        #region Sorting
        // All "Possessed Sorting" methods below are temporary hacks to make the 'sortAbsoluteInside'
        // work BUT as far as possible keeping the performance AND
        // within the 'delineated' context we're dealing with at the moment (7 Jan 2017).
        private class PossessedSortingData
        {
            /// <summary>
            /// Identity key; each proxy has at most one entry.
            /// </summary>
            public ISortingProxy sortingProxy;
            /// <summary>
            /// Local y in thousandths, rounded.
            /// </summary>
            public float yPos;
            /// <summary>
            /// Tie-breaker, unique within the list.
            /// </summary>
            public float timeAdded;
        }

        /// <summary>
        /// With sortAbsoluteInside, the item's height is recorded first. Absolute mode sorts only
        /// this item. The two list modes give every tracked item the order base + offset -
        /// GetSortingOrderShift() + index × SortingOrderDistancePerLevel, and give the SortingGroup
        /// the same value without the index term. Manual mode only records. Example: base 10,
        /// offset 2, shift 0, with items at 500 and 200, gives 12 and 12 plus one per-level
        /// distance.
        /// </summary>
        public override void SortInArea(ISortingProxy sortingProxy, Vector2 position)
        {
            if (sortAbsoluteInside)
            {
                // Update our local list with this newest obj
                AddItemToPossessedSortingData(sortingProxy, position);

                switch (itemsSortingMode)
                {
                    case ActionAreaSortingMode.Absolute:
                        // Sort the item
                        ObjectSorter.SortInArea(sortingProxy, position);
                        break;
                    case ActionAreaSortingMode.SortingRenderer:
                        // Sort all possessed objects according to measured position
                        sortedObjectList.Sort(SortByLowestFirst);

                        // Iterate the list of items that was just sorted, to set the new values on each of the items
                        for (int i = 0; i < sortedObjectList.Count; i++)
                        {
                            sortedObjectList[i].sortingProxy.SetSortingLayerValueAndOrder(SortingLayer.GetLayerValueFromID(itemsSortingRendererSettings.sortingRenderer.sortingLayerID), itemsSortingRendererSettings.sortingRenderer.sortingOrder + itemsSortingRendererSettings.sortingOrderOffset - GetSortingOrderShift() + (i * SortedRendererStaticValues.SortingOrderDistancePerLevel));
                        }
                        break;
                    case ActionAreaSortingMode.ExternalSortingProxy:
                        // Sort all possessed objects according to measured position
                        sortedObjectList.Sort(SortByLowestFirst);

                        // Iterate the list of items that was just sorted, to set the new values on each of the items
                        for (int i = 0; i < sortedObjectList.Count; i++)
                        {
                            sortedObjectList[i].sortingProxy.SetSortingLayerValueAndOrder(itemsExternalSortingProxySettings.externalSortingProxy.GetSortingLayerValue(), itemsExternalSortingProxySettings.externalSortingProxy.GetOrderInLayer() + itemsExternalSortingProxySettings.sortingOrderOffset - GetSortingOrderShift() + (i * SortedRendererStaticValues.SortingOrderDistancePerLevel));
                        }
                        break;
                }

                if (itemsSortingMode == ActionAreaSortingMode.ExternalSortingProxy)
                {
                    // The proxy's layer value is used as an index into SortingLayer.layers to get
                    // the layer ID the SortingGroup needs.
                    AreaSortingGroup.sortingLayerID = SortingLayer.layers[itemsExternalSortingProxySettings.externalSortingProxy.GetSortingLayerValue()].id;
                    AreaSortingGroup.sortingOrder = itemsExternalSortingProxySettings.externalSortingProxy.GetOrderInLayer() + itemsExternalSortingProxySettings.sortingOrderOffset - GetSortingOrderShift();

                }
                else if (itemsSortingMode == ActionAreaSortingMode.SortingRenderer)
                {
                    AreaSortingGroup.sortingLayerID = itemsSortingRendererSettings.sortingRenderer.sortingLayerID;
                    AreaSortingGroup.sortingOrder = itemsSortingRendererSettings.sortingRenderer.sortingOrder + itemsSortingRendererSettings.sortingOrderOffset - GetSortingOrderShift();
                }
            }
            else
            {
                base.SortInArea(sortingProxy, position);
            }
        }

        // Compare function to sort a list of sortable items by their current Y pos in descending order
        private int SortByLowestFirst(PossessedSortingData a, PossessedSortingData b)
        {
            // If y positions are unequal
            if (a.yPos < b.yPos)
            {
                // A lower item goes after a higher one, so lower items get larger indices and
                // higher orders, which draws them in front.
                return 1;
            }
            // If y positions are equal, make sure we sort by the time it was added so we get deterministic order
            else if (a.yPos == b.yPos)
            {
                // Equal heights fall back to insertion time, earlier first.
                return SortByTimeAdded(a, b);
            }
            return -1;
        }

        /// <summary>
        /// Ascending by timeAdded; 0 comes only from equal times, which insertion keeps unique
        /// across entries.
        /// </summary>
        private int SortByTimeAdded(PossessedSortingData a, PossessedSortingData b)
        {
            if (a.timeAdded > b.timeAdded)
            {
                return 1;
            }
            else if (a.timeAdded == b.timeAdded)
            {
                return 0;
            }
            return -1;
        }

        private void AddItemToPossessedSortingData(ISortingProxy obj, Vector2 pos)
        {
            // Bring position to local space
            pos = transform.InverseTransformPoint(pos);

            // Round to 1 MM to make sure we have even results over every sort operation
            pos.y = Mathf.Round(pos.y * 1000);

            // See if item already exists
            var newItem = sortedObjectList.Find(so => so.sortingProxy == obj);
            // A known proxy only updates its height and keeps its insertion time, so its tie order
            // stays fixed. Example: local y 0.12345 is stored as 123.
            if (newItem != null)
            {
                newItem.yPos = pos.y;
            }
            else
            {
                newItem = new PossessedSortingData();
                newItem.sortingProxy = obj;
                newItem.yPos = pos.y;

                // We are using this 'addition time' to make sure every result stays consistent over multiple frames.
                float time = Time.time;
                // Each clash bumps the time by 0.001; two items added in one frame at time 5.0 get
                // 5.0 and 5.001.
                while (sortedObjectList.FindIndex(so => so.timeAdded == time) != -1)
                {
                    time += 0.001f;
                }
                newItem.timeAdded = time;

                sortedObjectList.Add(newItem);
            }
        }

        private void RemoveItemFromPossessedSortingData(ISortingProxy obj)
        {
            // Removes every entry for the proxy; nothing changes if it was never tracked.
            sortedObjectList.RemoveAll(item => item.sortingProxy == obj);
        }

        #endregion
    }
}
