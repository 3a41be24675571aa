/*
 * Serializable asset for one decoration category: an ordered list of SVG visuals, plus
 * override-collider and fold-status entries that lookups in AnimalPartsManager match to a visual
 * by comparing each entry's Index with the visual's list position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	[CreateAssetMenu]
	public class AnimalDecorationList : ScriptableObject
	{
		[SerializeField] private List<SVGImporter.SVGAsset> visuals;
		[SerializeField] private List<AnimalDecorationOverrideColldier> overrideColliders;
		[SerializeField] private List<OverrideFoldStatus> overrideFoldStatuss;

		public List<SVGImporter.SVGAsset> Visuals
		{
			get
			{
				return this.visuals;
			}
		}

		public List<AnimalDecorationOverrideColldier> OverrideColliders
		{
			get
			{
				return this.overrideColliders;
			}
		}
		public List<OverrideFoldStatus> OverrideFoldStatuss
		{
			get
			{
				return this.overrideFoldStatuss;
			}
		}
	}
}
