using UnityEngine;
using System.Collections.Generic;
using SVGImporter;
using EasyEditor;

namespace DRATEREX.Town.Core
{
	public class SortedRendererController : MonoBehaviour, IInitializeable
	{
		public delegate void SortedRendererControllerHandler();

		public event SortedRendererControllerHandler OnControllerUpdated;

		public List<Renderer> Renderers
		{
			get
			{
				return renderers;
			}
		}

		#region unity methods

		[SerializeField]
		private UnityEngine.Rendering.SortingGroup sortingGroup;

		[SerializeField]
		private List<Renderer> renderers;
		private Renderer bottomRenderer;
		private Renderer topRenderer;

		public void Initialize()
		{
			RestoreRenderersToBaseData();
			RefreshRenderersData();
		}

		private void OnDestroy()
		{
			OnControllerUpdated = null;
		}

		private void RaiseOnControllerUpdated()
		{
			if (OnControllerUpdated != null) {
				OnControllerUpdated();
			}
		}

		public void ToggleRenderers(bool on)
		{
			foreach (var renderer in normalRenderersLookUp.Keys) {
				renderer.enabled = on;
			}

			foreach (var svgrenderer in svgRenderersLookUp.Keys) {
				svgrenderer.enabled = on;
			}
		}

		public int GetTopSortingLayerValue()
		{
			var layerValue = 0;

			if (sortingGroup != null) {
				layerValue = SortingLayer.GetLayerValueFromID(sortingGroup.sortingLayerID);
			} else 
			if (topRenderer != null) {
				layerValue = SortingLayer.GetLayerValueFromID(topRenderer.sortingLayerID);
			} else {
				Debug.LogError ("SortedRendererController: can't get top layer, topRenderer is null, probebly "+this.gameObject.name+ " is not initialized!");
			}

			return layerValue;
		}

		public int GetTopOrderInLayer()
		{
			var order = 0;

			if (sortingGroup != null) {
				order = sortingGroup.sortingOrder;
			} else
			if (topRenderer != null) {
				order = topRenderer.sortingOrder;
			} else {
				Debug.LogError ("SortedRendererController: can't get top order, topRenderer is null, probebly "+this.gameObject.name+ " is not initialized!");
			}

			return order;
		}

		public int GetBottomSortingLayerValue()
		{
			var layerValue = 0;

			if (sortingGroup != null) {
				layerValue = SortingLayer.GetLayerValueFromID(sortingGroup.sortingLayerID);
			} else 
			if (bottomRenderer != null) {
				layerValue = SortingLayer.GetLayerValueFromID(bottomRenderer.sortingLayerID);
			} else {
				Debug.LogError ("SortedRendererController: can't get bottom layer, bottomRenderer is null, probebly "+this.gameObject.name+ " is not initialized!");
			}

			return layerValue;
		}

		public int GetBottomOrderInLayer()
		{
			var order = 0;

			if (sortingGroup != null) {
				order = sortingGroup.sortingOrder;
			} else
			if (bottomRenderer != null) {
				order = bottomRenderer.sortingOrder;
			} else {
				Debug.LogError ("SortedRendererController: can't get buttom order, bottomRenderer is null, probebly "+this.gameObject.name+ " is not initialized!");
			}

			return order;
		}

		#endregion

		public void SetSortingOrderShift(int sortingOrderShift)
		{
			this.sortingOrderShift = sortingOrderShift;
		}

		public int SetSortingLayerAndRelativeSortingOrder(int sortingLayerValue, int sortingOrder)
		{
			return SetSortingLayerIDAndRelativeSortingOrder(SortingLayer.layers[sortingLayerValue].id, sortingOrder);
		}

		public void UpdateBaseSortingOrder(Renderer renderer, SortedRendererData baseData)
		{
			if (normalRenderersLookUp.ContainsKey(renderer))
				normalRenderersLookUp[renderer] = baseData.BaseSortingOrder;
		}

		public void UpdateBaseSortingOrder(SVGRenderer renderer, SortedRendererData baseData)
		{
			if (svgRenderersLookUp.ContainsKey(renderer))
				svgRenderersLookUp[renderer] = baseData.BaseSortingOrder;
		}

		private int sortingOrderShift;
		private Dictionary<Renderer, int> normalRenderersLookUp = new Dictionary<Renderer, int>();
		private Dictionary<SVGRenderer, int> svgRenderersLookUp = new Dictionary<SVGRenderer, int>();

		private int SetSortingLayerIDAndRelativeSortingOrder(int sortingLayerID, int sortingOrder)
		{
			var maxOrder = int.MinValue;
			foreach (KeyValuePair<Renderer, int> item in normalRenderersLookUp) {
				var renderer = item.Key;
				RecordObjectSortingOrder(renderer);
				renderer.sortingLayerID = sortingLayerID;
				renderer.sortingOrder = item.Value + sortingOrder + sortingOrderShift;

				if (renderer.sortingOrder > maxOrder)
					maxOrder = renderer.sortingOrder;
			}

			foreach (KeyValuePair<SVGRenderer, int> item in svgRenderersLookUp) {
				var renderer = item.Key;
				RecordObjectSortingOrder(renderer);
				renderer.sortingLayerID = sortingLayerID;
				renderer.sortingOrder = item.Value + sortingOrder + sortingOrderShift;

				if (renderer.sortingOrder > maxOrder)
					maxOrder = renderer.sortingOrder;
			}

			if (sortingGroup != null) {
				sortingGroup.sortingLayerID = sortingLayerID;
				sortingGroup.sortingOrder = sortingOrder + sortingOrderShift;
			}

			RaiseOnControllerUpdated();

			return maxOrder;
		}

		private void RecordObjectSortingOrder(UnityEngine.Object objectToUndo)
		{
			#if UNITY_EDITOR
			UnityEditor.Undo.RecordObject(objectToUndo, "Changing sorting order" + gameObject.name);
			#endif
		}

		[Inspector]
		private void RefreshRenderersData()
		{
			svgRenderersLookUp.Clear();
			normalRenderersLookUp.Clear();

			var lowest = int.MaxValue;
			var highest = int.MinValue;
			bottomRenderer = null;
			topRenderer = null;

			for (int i = 0; i < renderers.Count; i++) {
				var renderer = renderers [i];
				var svgRenderer = renderer.GetComponent<SVGRenderer> ();
				var sortedRendererData = renderer.GetComponent<SortedRendererData> ();

				if (sortedRendererData == null) {
					sortedRendererData = renderer.gameObject.AddComponent<SortedRendererData> ();
					Debug.Log ("Adding SortedRendererData to "+renderer.name);
				}

				RecordObjectSortingOrder (sortedRendererData);
				sortedRendererData.BaseSortingOrder = renderer.sortingOrder;

				if (lowest > sortedRendererData.BaseSortingOrder) {
					bottomRenderer = renderer;
					lowest = sortedRendererData.BaseSortingOrder;
				}

				if (highest < sortedRendererData.BaseSortingOrder) {
					topRenderer = renderer;
					highest = sortedRendererData.BaseSortingOrder;
				}

				if (svgRenderer != null)
					svgRenderersLookUp.Add (svgRenderer, sortedRendererData.BaseSortingOrder);
				else
					normalRenderersLookUp.Add (renderer, sortedRendererData.BaseSortingOrder);
			}
		}

		[Inspector]
		private void RestoreRenderersToBaseData()
		{
			for (int i = 0; i < renderers.Count; i++) {
				var renderer = renderers [i];
				var svgRenderer = renderer.GetComponent<SVGRenderer> ();
				var sortedRendererData = renderer.GetComponent<SortedRendererData> ();

				if (sortedRendererData == null) {
					sortedRendererData = renderer.gameObject.AddComponent<SortedRendererData> ();
					Debug.Log ("SortedRendererData is missing on " + renderer.name);
				} else {
					if (svgRenderer != null) {
						RecordObjectSortingOrder(svgRenderer);
						svgRenderer.sortingOrder = sortedRendererData.BaseSortingOrder;
					}
					else {
						RecordObjectSortingOrder(renderer);
						renderer.sortingOrder = sortedRendererData.BaseSortingOrder;
					}
				}
			}
		}
	}
}
