/*
 * Draggable ice hockey item that shows one of several vector graphics and saves which one. It
 * remembers the skate area it triggered and forgets it on any detach. The stick check area calls
 * OnStickInCheckArea, which forwards the push to that skate area only while one is remembered.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayMountainIceHockey : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer svgRender;
		[SerializeField]
		private List<SVGAsset> svgList;
		[SerializeField]
		protected int svgIndex;
		private SVGAsset currentGraphic;
		private Bounds bounds;
		private HolidayMountainSkateArea skateArea;
		public override void OnItemTriggeredArea(ActionArea area)
		{
			base.OnItemTriggeredArea(area);
			if (area is HolidayMountainSkateArea)
			{
				skateArea = area as HolidayMountainSkateArea;
			}
		}
		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);
			skateArea = null;
		}
		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			// The cast expects the record written by GetSaveData below; SVGIndex is then clamped
			// by nothing, so UpdateVisual's range check decides whether the graphic changes.
			svgIndex = (data as IceHockeySaveData).SVGIndex;
			UpdateVisual();
		}
		public override SaveData GetSaveData()
		{
			IceHockeySaveData data = new IceHockeySaveData((ItemSaveData)base.GetSaveData());
			data.SVGIndex = svgIndex;
			return data;
		}
		public bool IsPointInOwnArea(Vector3 position)
		{
			// The hit test is 2D. z is dropped from the point and the bounds, and the current
			// graphic's local bounds are shifted by the world position without rotation or scale.
			// The result is kept in the field for the debug line in Update, and currentGraphic
			// must already be set by UpdateVisual.
			position = (Vector2)position;
			bounds = currentGraphic.bounds;
			bounds.center = bounds.center + transform.position;
			bounds.max = (Vector2)bounds.max;
			bounds.min = (Vector2)bounds.min;
			return bounds.Contains(position);
		}
		public void OnStickInCheckArea(Vector2 strength)
		{
			if (skateArea != null)
			{
				skateArea.OnItemBePushed(this, strength);
			}
		}
		private void OnValidate()
		{
			UpdateVisual();
		}
		protected virtual void UpdateVisual()
		{
			// An out-of-range index logs an error and keeps the previous graphic and
			// currentGraphic.
			if (svgIndex >= svgList.Count || svgIndex < 0)
			{
				Debug.LogError("Can not find SVGAsset at " + svgIndex);
				return;
			}
			currentGraphic = svgList[svgIndex];
			svgRender.vectorGraphics = currentGraphic;
		}
		private void Update()
		{
			Debug.DrawLine(bounds.max, bounds.min, Color.red);
		}
	}
}
