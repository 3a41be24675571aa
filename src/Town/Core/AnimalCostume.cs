/*
 * Asset that holds the SVG art for one costume type: body, arm and leg parts, folded and unfolded
 * forms, and a hanger height.
 */
using UnityEngine;
using SVGImporter;
namespace DRATEREX.Town.Core{
	[CreateAssetMenu]
	public class AnimalCostume : ScriptableObject {
		[SerializeField]
		private string costumeTypeName;
		[SerializeField]
		private AnimalCostumeType costumeType;
		public AnimalCostumeType CostumeType{
			get {
				return costumeType;
			}
		}

		[SerializeField]
		private SVGAsset body;
		[SerializeField]
		private SVGAsset leg;
		[SerializeField]
		private SVGAsset arm;

		/// <summary>
		/// Head logs an error and returns null. Any part not named in the switch also returns null.
		/// </summary>
		public SVGAsset GetBodyPart(AnimalPartType partType){
			SVGAsset svg = null;

			switch (partType) {
			case AnimalPartType.Body:
				svg = body;
				break;
			case AnimalPartType.Arm:
				svg = arm;
				break;
			case AnimalPartType.Head:
				Debug.LogError ("Head is not a part of costume!");
				break;
			case AnimalPartType.Leg:
				svg = leg;
				break;
			}

			return svg;
		}

		[SerializeField]
		private SVGAsset folded;
		[SerializeField]
		private SVGAsset unfolded;
		public SVGAsset GetFoldedSVG(){
			return folded;
		}
		public SVGAsset GetUnfoldedSVG(){
			return unfolded;
		}

		[SerializeField]
		private float hangerHeight;
		public float GetHangerHeight(){
			return hangerHeight;
		}
	}
}
