/*
 * Lazily loaded singleton asset that serves an animal's visual parts: body SVG sets, hair data and
 * colors, costumes, and glasses and hat decorations. The static helpers all go through Instance,
 * which loads the asset from resources on first access and caches it. Body, hair and costume
 * lookups scan their arrays and return the first match. Glasses and hats are addressed by list
 * index, and the override collider and fold SVG entries are matched to that index. A missing body
 * or hair entry logs an error and returns null, while a missing costume returns null without
 * logging.
 */
using System.Collections.Generic;
using ZenvoRix;
using EasyEditor;
using SVGImporter;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
	[CreateAssetMenu(fileName = "AnimalPartManager", menuName = "AnimalPartManager")]
	public class AnimalPartsManager : ScriptableObject
	{
		private const string location = "Managers/AnimalVisualManagement/AnimalPartManager";
		private static AnimalPartsManager instance;

		public static AnimalPartsManager Instance
		{
			get
			{
				// Unity's null check is also true for a destroyed asset, which then triggers a
				// reload.
				if (instance == null)
					instance = ResourceManager.GetObject<AnimalPartsManager>(location);
				return instance;
			}
		}

		[Header("Bodies")]
	 	[SerializeField] private AnimalSVGs[] animalSVGs;

		[Header("Hair")]
		[SerializeField] private AnimalHairData[] hairSVGs;
		[SerializeField] private AnimalHairColorData hairColors;

		[Header("Costumes")]
		[SerializeField] private AnimalCostume[] costumes;

		[Header("Decorations")]
		[SerializeField] private AnimalDecorationList animalGlassesList;
		[SerializeField] private AnimalDecorationList animalHatList;


		//Body
		public static AnimalSVGs GetSVG(AnimalType animalType)
		{
			return Instance.GetAnimalSVGs(animalType);
		}

		public AnimalSVGs GetAnimalSVGs(AnimalType animalType)
		{
			// The first entry with the requested type wins; later duplicates are never reached.
			for (int i = 0; i < this.animalSVGs.Length; i++)
			{
				if(this.animalSVGs[i].AnimalType == animalType)
				{
					return this.animalSVGs[i];
				}
			}
			Debug.LogError("You didn't assign Animal SVG of type: " + animalType.ToString());
			return null;
		}


		//Hair
		public static Color GetHairColor(AnimalHairColorType type)
		{
			return Instance.GetHairColorData(type);
		}

		public Color GetHairColorData(AnimalHairColorType type)
		{
			return hairColors.GetColor(type);
		}

		public AnimalHairData GetHairData(AnimalHairType hairType)
		{
			for (int i = 0; i < hairSVGs.Length; i++)
			{
				if(hairSVGs[i].HairType == hairType)
				{
					return hairSVGs[i];
				}
			}
			Debug.LogError("You didn't assign hair data of type: " + hairType.ToString());
			return null;
		}


		//Costume
		public static AnimalCostume GetCostume(AnimalCostumeType costumeType)
		{
			return Instance.GetAnimalCostume(costumeType);
		}

		public AnimalCostume GetAnimalCostume(AnimalCostumeType costumeType)
		{
			for (int i = 0; i < this.costumes.Length; i++)
			{
				if(this.costumes[i].CostumeType == costumeType)
				{
					return this.costumes[i];
				}
			}
			return null;
		}

		//Glasses
		public static List<SVGAsset> GetAllGlasses()
		{
			// Returns the asset's own list rather than a copy, so changes made by a caller affect
			// every later lookup.
			return Instance.animalGlassesList.Visuals;
		}

		public static SVGAsset GetGlasses(int index, out AnimalDecorationOverrideColldier overrideCollider)
		{
			return Instance.GetAnimalGlasses (index, out overrideCollider);
		}

		public SVGAsset GetAnimalGlasses(int index, out AnimalDecorationOverrideColldier overrideCollider)
		{
			overrideCollider = null;

			// An out-of-range index returns null with overrideCollider left null. Within range,
			// the override entries may be in any order, and the first one whose Index matches is
			// used.
			if (index >= 0 && index < animalGlassesList.Visuals.Count) 
			{
				for (int i = 0 ; i < animalGlassesList.OverrideColliders.Count ; i ++) 
				{
					if (animalGlassesList.OverrideColliders[i].Index == index) 
					{
						overrideCollider = animalGlassesList.OverrideColliders[i];
						break;
					}
				}
				return animalGlassesList.Visuals[index];
			}

			return null;
		}

		//Hat
		public static List<SVGAsset> GetAllHats()
		{
			return Instance.animalHatList.Visuals;
		}

		public static bool TryGetHat(int index, out SVGAsset svg, out AnimalDecorationOverrideColldier overrideCollider, out SVGAsset foldSvg)
		{
			return Instance.GetAnimalHat (index, out svg, out overrideCollider , out foldSvg);
		}

		/// <summary>
		/// For an in-range index, the collider and fold SVG are looked up independently, and each
		/// stays null when no entry matches. The result is true only if the visual itself is
		/// non-null, so a null entry inside the list also yields false.
		/// </summary>
		bool GetAnimalHat(int index, out SVGAsset svg, out AnimalDecorationOverrideColldier overrideCollider, out SVGAsset foldSvg)
		{
			svg = null;
			overrideCollider = null;
			foldSvg = null;

			if (index >= 0 && index < animalHatList.Visuals.Count) 
			{
				svg = animalHatList.Visuals [index];
				for (int i = 0 ; i < animalHatList.OverrideColliders.Count ; i ++) 
				{
					if (animalHatList.OverrideColliders[i].Index == index) 
					{
						overrideCollider = animalHatList.OverrideColliders[i];
						break;
					}
				}
				for (int i = 0 ; i < animalHatList.OverrideFoldStatuss.Count ; i ++) 
				{
					if (animalHatList.OverrideFoldStatuss[i].Index == index) 
					{
						foldSvg = animalHatList.OverrideFoldStatuss[i].visuals;
						break;
					}
				}
			}

			return svg != null;

		}
	}
}
