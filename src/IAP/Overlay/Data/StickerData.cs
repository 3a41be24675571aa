/*
 * Serializable sticker settings: an enable flag, its label and its background color.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class StickerData
	{
		public bool IsEnable;
		public LabelData LabelData;
		public Color32 BackgroudColor;
	}
}
