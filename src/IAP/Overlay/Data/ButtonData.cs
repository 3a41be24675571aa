/*
 * Serializable label and background color of a buy button.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class ButtonData
	{
		public LabelData LabelData;
		public Color32 BackgroundColor;
	}
}
