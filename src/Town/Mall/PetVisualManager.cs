/*
 * Shared asset loaded from Resources on first use, mapping each pet type to its PetSVGs and
 * hatchable holder and listing the necklace SVGs. The static GetSVG and GetHatchablePetAsset go
 * through Instance, so the asset is loaded on their first call.
 */
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu(fileName = "PetVisualManager", menuName = "PetVisualManager")]
    public class PetVisualManager : ScriptableObject
    {
        const string location = "Managers/PetVisualManager";
        static PetVisualManager instance;

        public static PetVisualManager Instance
        {
            get
            {
                // Loads once from the fixed resource path and reuses the cached instance after
                // that.
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<PetVisualManager>(location);
                }
                return instance;
            }
        }

        [SerializeField, Header("Bodies")]
        private PetSVGs[] petSVGs;
        [SerializeField, Header("Decorations")]
        private List<SVGAsset> petNecklaces;
        [SerializeField, Header("Hatchable pets")]
        private List<HatchablePetAssetHolder> hatchableAssets;

        public List<SVGAsset> PetNecklaces { get { return petNecklaces; } }

        public static PetSVGs GetSVG(ItemPetType petType)
        {
            return Instance.GetPetSVGs(petType);
        }

        public PetSVGs GetPetSVGs(ItemPetType petType)
        {
            // Linear search returns the first set with this type; with none, it logs an error and
            // returns null, which callers such as PetVisual then dereference.
            for (int i = 0; i < petSVGs.Length; i++)
            {
                if (petSVGs[i].PetType == petType)
                {
                    return petSVGs[i];
                }
            }
            Debug.LogError("You didn't assign pet SVG of type: " + petType);
            return null;
        }

        public static bool GetHatchablePetAsset(ItemPetType type, PetColor color, PetPattern pattern, PetColor patternColor, out HatchablePetAsset asset)
        {
            asset = null;
            foreach (HatchablePetAssetHolder holder in Instance.hatchableAssets)
            {
                // Stops at the first holder of this type even when it returns no asset, so the
                // result is false without trying later holders.
                if(holder.Type == type)
                {
                    asset = holder.GetHatchablePetAsset(color, pattern, patternColor);
                    break;
                }
            }
            return asset != null;
        }
    }
}
