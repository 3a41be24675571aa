/*
 * Maps hair color types to colors; GetColor scans the array in order and returns the color of the
 * first matching entry, or white when nothing matches.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	[CreateAssetMenu]
	public class AnimalHairColorData : ScriptableObject
	{
		[SerializeField] private HairColorData[] hairColors;

		public Color GetColor(AnimalHairColorType type)
		{
			Color color = Color.white;
			for (int i = 0; i < hairColors.Length; i++)
			{
				if(hairColors[i].type == type)
				{
					color = hairColors[i].color;
					break;
				}
			}
			return color;
		}

		[System.Serializable]
		public struct HairColorData
		{
			public AnimalHairColorType type;
			public Color color;
		}
	}
}
