/*
 * Per-hair-style asset that holds front and back SVGs, a default color and height values used when
 * placing hair and hats on an animal.
 */
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core
{
	[CreateAssetMenu]
	public class AnimalHairData : ScriptableObject
	{
		[SerializeField] private AnimalHairType hairType;

		[SerializeField] private SVGImporter.SVGAsset frontHairSVG;
		[SerializeField] private SVGImporter.SVGAsset backHairSVG;
		[SerializeField] private AnimalHairColorType defaultColor;
		[SerializeField] private float hatHeight;
		[SerializeField] private bool customFrontHairHeight = false;
		[Visibility("customFrontHairHeight", true)]
		[SerializeField] private CustomHairHeightData[] customFrontHairHeights;

		public AnimalHairType HairType
		{
			get { return this.hairType; }
		}

		public AnimalHairColorType DefaultColor
		{
			get {return this.defaultColor; }
		}

		public SVGImporter.SVGAsset FrontHairSVG
		{
			get { return this.frontHairSVG; }
		}
		public SVGImporter.SVGAsset BackHairSVG
		{
			get { return this.backHairSVG; }
		}

		/// <summary>
		/// Returns the height from the first entry whose animal matches. It returns 0 when the
		/// array is null or no entry matches. The customFrontHairHeight flag is not consulted here;
		/// only the array's contents decide the result.
		/// </summary>
		public float GetFrontHairHeight(AnimalType animalType)
		{
			float retVal = 0;
			if (customFrontHairHeights != null)
			{
				for (int i = 0; i < customFrontHairHeights.Length; i++)
				{
					if (customFrontHairHeights[i].animal == animalType)
					{
						retVal = customFrontHairHeights[i].height;
						break;
					}
				}
			}
			return retVal;
		}

		public float GetHatHeight(AnimalType animalType)
		{
			return this.hatHeight;
		}

		[System.Serializable]
		public struct CustomHairHeightData
		{
			public AnimalType animal;
			public float height;
		}
	}
}
