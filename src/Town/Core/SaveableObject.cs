/*
 * Serves as the base for scene objects that own action areas, hold save data and sort their
 * renderers. Initialize collects this GameObject's own areas, initializes the renderer controller
 * and each area, sets this object as their owner, subscribes to attach events and finally runs the
 * base initializer. Save data is created lazily by the subclass's NewSaveData on the first read of
 * SaveData. ToggleObject passes each state change to the owned areas and shows or hides the
 * renderers.
 */
using UnityEngine;
using System.Collections.Generic;
using EasyEditor;

namespace DRATEREX.Town.Core
{
	public abstract class SaveableObject :  ObjectInitializer, ISortingProxy, ZenvoRix.IDPRaycastReceiverSortingProxy
    {
		public ObjectState CurrentState
		{
			get
			{
				return currentState;
			}
		}

		public int MaxSortingOrder
		{
			get
			{
				return maxSortingOrder;
			}
		}

		public string UniqueDataID
		{
			get
			{
				return SaveData.UniqueId;
			}
		}

		public int DefaultLocationID
		{
			get
			{
				// Reads the backing field directly, unlike UniqueDataID, so it throws until
				// SaveData has been read or applied.
				return saveData.DefaultLocationId;
			}
		}

		/// <summary>
		/// Returns early on an unchanged state so areas are not toggled twice. Renderers turn off
		/// on entering InActiveAndHiding and back on only when leaving it; other transitions leave
		/// them alone.
		/// </summary>
		public virtual void ToggleObject(ObjectState state, bool withChildren = true)
		{
			if (state == currentState)
				return;

			ToggleOwnedAreas(state, withChildren);

			if (state == ObjectState.InActiveAndHiding)
				sortedRendererController.ToggleRenderers(false);
			else if (currentState == ObjectState.InActiveAndHiding)
				sortedRendererController.ToggleRenderers(true);

			// Set last, because the renderer check above compares against the previous state.
			currentState = state;
		}

		protected virtual void ToggleOwnedAreas(ObjectState state, bool withChildren)
		{
			for (int i = 0; i < ownedAreas.Count; i++) {
				if (ownedAreas [i] != null)
					ownedAreas [i].ToggleArea (state, withChildren);
				else
					Debug.LogError ("SaveableObject: some ownedAreas in "+gameObject.name+" are missing!");
			}
		}

		/// <summary>
		/// Takes the largest width and the largest height separately across renderers, so the
		/// result can come from two renderers: sizes 2x1 and 1x3 give 2x3. With no renderers the
		/// result is zero.
		/// </summary>
		public Vector2 GetObjectDimensions()
		{
			var size = Vector2.zero;

			foreach (var renderer in sortedRendererController.Renderers) {
				if (renderer.bounds.size.x > size.x)
					size.x = renderer.bounds.size.x;
				
				if (renderer.bounds.size.y > size.y)
					size.y = renderer.bounds.size.y;
			}

			return size;
		}

        #region unity methods

        [Inspector(group = "Other settings")]
		[SerializeField]
		protected SortedRendererController sortedRendererController;
			
		/// <summary>
		/// Direct areas are added first so the loop initializes and owns them too. Null entries are
		/// skipped with a message.
		/// </summary>
		public override void Initialize()
		{
			FindAndAddDirectLinkedArea();

			if (sortedRendererController)
			{
				sortedRendererController.Initialize();
			}

			foreach (var area in ownedAreas)
			{
				if (area == null)
				{
					print (this.gameObject.name + " Has Area Missing !!!!");
					continue;
				}

				area.Initialize();
				area.Owner = this;
			}

			ListenToOwnedAreaActions();
			base.Initialize();
		}

		public virtual void Reset() {}

        #endregion

		public virtual void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
		{
			if (sortedRendererController)
			{
				// Keeps the highest order the controller assigned to a renderer. That value is
				// also int.MinValue when the controller holds no renderers.
				maxSortingOrder = sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingLayerValue, sortingOrder);
			}
			else
			{
				maxSortingOrder = int.MinValue;
			}
		}

		/// <summary>
		/// Without a controller, both the layer value and the order report 0.
		/// </summary>
		public int GetSortingLayerValue()
		{
			if (sortedRendererController)
			{
				return sortedRendererController.GetBottomSortingLayerValue();
			}
			return 0;
		}

		public int GetOrderInLayer()
		{
			if (sortedRendererController)
			{
				return sortedRendererController.GetBottomOrderInLayer();
			}
			return 0;
		}

		#region actionarea actions

		/// <summary>
		/// Removing each handler before adding it stops a repeated Initialize from subscribing
		/// twice.
		/// </summary>
		private void ListenToOwnedAreaActions()
		{
			foreach (var item in GetSaveableAreas())
			{
				item.OnItemAttached -= OnItemAttachedToOwnedArea;
				item.OnItemInPosition -= OnItemInPositionInOwnedArea;
				item.OnItemDetached -= OnItemDetachedFromOwnedArea;
				item.OnItemIsHovering -= OnItemHoveringInOwnedArea;

				item.OnItemAttached += OnItemAttachedToOwnedArea;
				item.OnItemInPosition += OnItemInPositionInOwnedArea;
				item.OnItemDetached += OnItemDetachedFromOwnedArea;
				item.OnItemIsHovering += OnItemHoveringInOwnedArea;
			}
		}

		/// <summary>
		/// Hooks for subclasses; the base versions do nothing.
		/// </summary>
		protected virtual void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item) { }

		protected virtual void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item) { }

		protected virtual void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item) { }

		protected virtual void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item) { }

		#endregion

		#region savedata methods

		/// <summary>
		/// Null until it is first read or applied; the SaveData getter fills it from NewSaveData.
		/// </summary>
		private SaveData saveData;

		public SaveData SaveData { 
			get { 
				if(saveData == null)
					saveData = NewSaveData();
				return saveData; 
			} 
			set { 
				saveData = value; 
			} 
		}

		protected abstract SaveData NewSaveData();

		/// <summary>
		/// Only swaps the record. Passing null makes the next SaveData read create a fresh one.
		/// </summary>
		public virtual void ApplySaveData(SaveData data)
		{
			saveData = data;
		}

		public virtual SaveData GetSaveData()
		{
			return SaveData;
		}

		public virtual HierarchyData GetHierarchyData()
		{
			var hierarchyData = new HierarchyData(this, null);
			return hierarchyData;
		}

		#endregion

		#region linked areas

		/// <summary>
		/// Adds the ActionArea components on this same GameObject to ownedAreas, once each, so
		/// areas already set in the inspector are not duplicated.
		/// </summary>
		private void FindAndAddDirectLinkedArea()
		{
			var areas = GetComponents<ActionArea>();

			if (areas == null || areas.Length == 0)
				return;

			if (ownedAreas == null)
				ownedAreas = new List<ActionArea>();

			foreach (var directArea in areas)
			{
				if (!ownedAreas.Contains(directArea))
					ownedAreas.Add(directArea);
			}
		}

		/// <summary>
		/// A null entry fails the is check and is dropped without any message.
		/// </summary>
		public List<ActionAreaAttach> GetSaveableAreas()
		{
			var savedAreas = new List<ActionAreaAttach>();

			foreach (var area in ownedAreas)
			{
				if (area is ActionAreaAttach)
					savedAreas.Add((ActionAreaAttach)area);
			}

			return savedAreas;
		}

		#endregion

		public void SortOwnedAreas()
		{
			var savedAreas = GetSaveableAreas();

			foreach (var area in savedAreas)
			{
				area.SortChildObjects();
			}
		}

        #region protected members

        /// <summary>
        /// May contain null entries from the inspector. Initialize and ToggleOwnedAreas log those
        /// entries and skip them.
        /// </summary>
        [Inspector(group = "Hierarchy")]
        [SerializeField]
        protected List<ActionArea> ownedAreas = new List<ActionArea>();
			
        protected ObjectState currentState;
        protected int maxSortingOrder;

        #endregion
    }
}
