/*
 * Serializable pairing of an index with one SVG visual asset.
 */
using System;
using SVGImporter;
namespace DRATEREX.Town.Core{
	[Serializable]
	public class OverrideFoldStatus{
		public int Index;
		public SVGAsset visuals;
	}
}
