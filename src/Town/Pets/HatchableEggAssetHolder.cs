/*
 * Provides a ScriptableObject lookup from a pet color to SVG assets. Both lookups scan the list in
 * order and stop at the first entry whose color matches. If no entry matches, they return null,
 * which leaves an egg's renderer without a graphic.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    [Serializable]
    public class HatchableEggAsset
    {
        public PetColor Color;
        public SVGAsset EggAsset;
    }

    /// <summary>
    /// The attribute adds this asset type to Unity's create-asset menu under the given path.
    /// </summary>
    [CreateAssetMenu(fileName = "HatchableEggAssetHolder", menuName = "Town/Pets/HatchableEggAssetHolder")]
    public class HatchableEggAssetHolder : ScriptableObject
    {
        [SerializeField]
        private List<HatchablePetColorAsset> assets;

        public SVGAsset GetEggAsset(PetColor color)
        {
            SVGAsset eggAsset = null;

            foreach (var itemAsset in assets)
            {
                if (itemAsset.Color == color)
                {
                    eggAsset = itemAsset.BaseAsset;
                    break;
                }
            }

            return eggAsset;
        }

        public SVGAsset GetPatternAsset(PetColor color, PetPattern pattern)
        {
            SVGAsset patternAsset = null;

            foreach (var itemAsset in assets)
            {
                if (itemAsset.Color == color)
                {
                    // The matching entry picks the asset for the pattern through its own
                    // PatternAsset method.
                    patternAsset = itemAsset.PatternAsset(pattern);
                    break;
                }
            }

            return patternAsset;
        }
    }
}
