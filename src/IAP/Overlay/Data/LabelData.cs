/*
 * Serializable text and text color for a label.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class LabelData
	{
		public string Text;
		public Color32 TextColor;
	}
}
