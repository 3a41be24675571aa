/*
 * A draggable jigsaw piece that shows the SVG for its jigsaw type and records whether it sits in
 * its correct slot. JigsawSaveData persists the type, the index and the placed flag. SetDragPlane
 * caches the drag plane so that RestJigsawItem can assign a new type and scatter the piece to a
 * random point on that plane. The piece refuses areas that belong to another draggable item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class MallPlayGroundJigsawItem : ItemDraggable
	{

		[SerializeField]
		private JigsawTypeEnum jigsawType;

		[SerializeField]
		private int jigsawIndex;

		[SerializeField]
		private SVGRenderer jigsawRenderer;

		[SerializeField]
		private JigsawItemType[] jigsawItemAsset;

		/// <summary>
		/// These area types are passed to TryToAttach as ones to skip when a reset piece is
		/// dropped.
		/// </summary>
		private List<Type> ignoreAreaList = new List<Type>()
		{
			typeof(PlayGroundJigsawAreaSlot),
			typeof(TownTrashbin),
		};

		private DPPlane cacheDPPlene;

		private bool bRightPosition;

		public int JigsawIndex
		{
			get
			{
				return jigsawIndex;
			}
		}

		public override void Initialize()
		{
			base.Initialize();

			SetSVGRenderer();
		}

		public override void SetDragPlane(DPPlane dragPlane)
		{
			base.SetDragPlane(dragPlane);

			cacheDPPlene = dragPlane;
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);

			var jigsawData = data as JigsawSaveData;
			jigsawType = jigsawData.JigsawType;
			jigsawIndex = jigsawData.JigsawIndex;
			bRightPosition = jigsawData.RightPosition;

			SetSVGRenderer();
		}

		public override SaveData GetSaveData()
		{
			var data = new JigsawSaveData(base.GetSaveData() as ItemSaveData);
			data.JigsawType = jigsawType;
			data.JigsawIndex = this.jigsawIndex;
			data.RightPosition = bRightPosition;

			return data;
		}

		/// <summary>
		/// Order matters: bRightPosition is cleared first because RestPosition returns early for a
		/// placed piece, and RestPosition also needs a plane cached by SetDragPlane.
		/// </summary>
		public void RestJigsawItem(JigsawTypeEnum mJigsawType)
		{
			jigsawType = mJigsawType;
			SetSVGRenderer();
			bRightPosition = false;
			RestPosition();
		}

		public void SetRightPositionState(bool state)
		{
			bRightPosition = state;
		}

		public override bool CanAttachArea(ActionArea area)
		{
			if (area.GetComponentInParent<ItemDraggable>() != null)
				return false;

			return base.CanAttachArea(area);
		}

		private void SetSVGRenderer()
		{
			jigsawRenderer.vectorGraphics = FindSVGAssetByJigsawType(jigsawType);
		}

		/// <summary>
		/// Linear search where the first entry with a matching type wins; with no match it logs an
		/// error and the renderer gets null.
		/// </summary>
		private SVGAsset FindSVGAssetByJigsawType(JigsawTypeEnum jigsawType)
		{
			for(int i = 0; i < jigsawItemAsset.Length; ++i)
			{
				if(jigsawItemAsset[i].jigsawType == jigsawType)
				{
					return jigsawItemAsset[i].jigsawSVG;
				}
			}

			Debug.LogErrorFormat(" don't find {0} type asset", jigsawType);
			return null;
		}

		private void RestPosition()
		{
			if(this.bRightPosition)
				return;

			Vector3 center = this.cacheDPPlene.transform.position;
			// Picks a point inside the plane's rectangle; with the center at (0,0), width 4 and
			// height 2, x falls in [-2,2] and y in [-1,1].
			float randomX = UnityEngine.Random.Range(center.x - this.cacheDPPlene.width * 0.5f, center.x + this.cacheDPPlene.width * 0.5f);
			float randomY = UnityEngine.Random.Range(center.y - this.cacheDPPlene.height * 0.5f, center.y + this.cacheDPPlene.height * 0.5f);
			this.transform.position = new Vector2(randomX, randomY);
			TryToAttach(ignoreAreaList, this.transform.position, true);
		}
	}

}
