/*
 * Lazily loaded ScriptableObject mapping each plush toy type to its SVG; GetVisual scans the array
 * for the first matching type.
 */
using System;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu]
    public class PlucheToyManager : ScriptableObject
    {
        public static PlucheToyManager Instance
        {
            get
            {
                if(instance == null)
                {
                    // Loaded once from the resource path and cached for later calls.
                    instance = ResourceManager.GetObject<PlucheToyManager>("Managers/PlucheToyManager");
                }
                return instance;
            }
        }

        public static PlucheSVG GetVisual(PlucheToyType type)
        {
            for (int i = 0; i < Instance.plucheSVGs.Length; i++)
            {
                // Linear scan over the serialized array; duplicates after the first are ignored.
                if(Instance.plucheSVGs[i].plucheType == type)
                {
                    return Instance.plucheSVGs[i];
                }
            }

            // When no entry matches, a default struct is returned whose svg is null.
            return new PlucheSVG();
        }

        #region Custom Classes and Structs

        [Serializable]
        public struct PlucheSVG
        {
            public PlucheToyType plucheType;
            public SVGImporter.SVGAsset svg;
        }

        #endregion
        
        private static PlucheToyManager instance;

        #region Variables

        [SerializeField]
        private PlucheSVG[]         plucheSVGs;

        #endregion
    }
}
