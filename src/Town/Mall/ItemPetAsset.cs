/*
 * Assembles the graphics for a hatchable pet from a per-pet-type asset holder. Each head or body
 * color entry carries a base SVG and a list of pattern SVGs. GetHatchablePetAsset takes the base
 * from the entry matching the base color and the pattern from the entry matching the pattern
 * color, separately for head and body, and returns them in a HatchablePetAsset.
 */
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// Plain result container; any part left unmatched stays null.
    /// </summary>
    public class HatchablePetAsset
    {
        public SVGImporter.SVGAsset Head;
        public SVGImporter.SVGAsset Body;
        public SVGImporter.SVGAsset HeadPattern;
        public SVGImporter.SVGAsset BodyPattern;
    }

    [System.Serializable]
    public class HatchablePetColorAsset
    {
        [SerializeField] private string label;
        [SerializeField] private PetColor color;
        [SerializeField] private SVGImporter.SVGAsset asset;

        [SerializeField]
        private List<HatchablePetPatternAsset> patterns;

        public PetColor Color
        {
            get { return color; }
        }

        public SVGImporter.SVGAsset BaseAsset
        {
            get { return asset; }
        }

        /// <summary>
        /// Returns the asset of the first pattern entry equal to pattern, or null when none
        /// matches.
        /// </summary>
        public SVGImporter.SVGAsset PatternAsset(PetPattern pattern)
        {
            SVGImporter.SVGAsset asset = null;
            for (int i = 0; i < patterns.Count; i++)
            {
                if (patterns[i].Pattern == pattern)
                {
                    asset = patterns[i].Asset;
                    break;
                }
            }

            return asset;
        }
    }

    [System.Serializable]
    public class HatchablePetPatternAsset
    {
        [SerializeField] private PetPattern pattern;
        [SerializeField] private SVGImporter.SVGAsset asset;

        public PetPattern Pattern
        {
            get { return pattern; }
        }

        public SVGImporter.SVGAsset Asset
        {
            get { return asset; }
        }
    }

    [CreateAssetMenu(fileName = "HatchablePetAssetHolder",
                     menuName = "Town/Pets/HatchablePetAssetHolder")]
    public class HatchablePetAssetHolder : ScriptableObject
    {
        [SerializeField] private ItemPetType type;
        [SerializeField] private List<HatchablePetColorAsset> headColors;
        [SerializeField] private List<HatchablePetColorAsset> bodyColors;

        public ItemPetType Type
        {
            get { return type; }
        }

        public HatchablePetAsset GetHatchablePetAsset(PetColor   baseColor,
                                                      PetPattern pattern, PetColor patternColor)
        {
            HatchablePetAsset asset = new HatchablePetAsset();
            // The loops do not break, so if two entries share a color the later one wins;
            // baseColor and patternColor may be equal, in which case one entry supplies both. For
            // example, with base color A and pattern color B, Head comes from A's base asset and
            // HeadPattern from B's pattern list.
            foreach (var color in headColors)
            {
                if (color.Color == baseColor)
                {
                    asset.Head = color.BaseAsset;
                }

                if (color.Color == patternColor)
                {
                    asset.HeadPattern = color.PatternAsset(pattern);
                }
            }

            foreach (var color in bodyColors)
            {
                if (color.Color == baseColor)
                {
                    asset.Body = color.BaseAsset;
                }

                if (color.Color == patternColor)
                {
                    asset.BodyPattern = color.PatternAsset(pattern);
                }
            }

            return asset;
        }
    }
}
