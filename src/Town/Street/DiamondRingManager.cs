/*
 * Scriptable asset that maps each diamond ring type to an SVG. The singleton is loaded from
 * resources on first access, and each lookup searches the serialized list for the first entry of
 * the given type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	[CreateAssetMenu()]
	public class DiamondRingManager : ScriptableObject
	{
		private const string location = "Managers/DiamondRingManager";
		static DiamondRingManager instance;
		public static DiamondRingManager Instance {
			get {
				if (instance == null) {
					instance = ResourceManager.GetObject<DiamondRingManager> (location);
				}
				return instance;
			}
		}

		[SerializeField]
		List<DiamondRingItemData> listDiamondRingItemData = new List<DiamondRingItemData> ();

		[System.Serializable]
		public struct DiamondRingItemData
		{
			public DiamondRingType type;
			public SVGImporter.SVGAsset svg;
		}

		public static DiamondRingItemData GetDiamondRingItemData(DiamondRingType type)
		{
			// List.Find returns a default struct, whose svg is null, when no entry has this type.
			return Instance.listDiamondRingItemData.Find(data => data.type == type);
		}
	}
}
