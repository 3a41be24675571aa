/*
 * Holds, as a lazily loaded ScriptableObject, the table that maps each balloon type and level to
 * its SVG graphic. Callers use the static lookups, which scan the serialized list for the type and
 * then its level array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu(fileName = "BalloonManager")]
    public class ItemBalloonManager : ScriptableObject
    {
        public static ItemBalloonManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Loaded once from the resource path and cached in the static field for later
                    // calls.
                    instance = ResourceManager.GetObject<ItemBalloonManager>(location);
                }
                return instance;
            }
        }

        public static BalloonItemData GetBalloonItemData(BalloonTypeEnum balloonType)
        {
            // Linear search; if several entries share a type, the first in the list wins.
            return Instance.listBalloonItemData.Find(
                delegate (BalloonItemData data)
                {
                    return data.balloonType == balloonType;
                }
            );
        }

        public static SVGImporter.SVGAsset GetBalloonItemSVGAsset(BalloonTypeEnum balloonType, BalloonLevelEnum levelType)
        {
            var data  = GetBalloonItemData(balloonType);
            var levelData = data.balloonLevelData;
            // Returns the normal graphic of the first level entry matching levelType, or null when
            // the type has no such level.
            for (var i = 0; i < levelData.Length; i++)
            {
                if(levelData[i].balloonLevel == levelType)
                {
                    return levelData[i].svgNormal;
                }
            }
            return null;
        }

        #region Custom Classes and Structs

        [Serializable]
        public struct BalloonItemData
        {
            public BalloonTypeEnum           balloonType;
            public BalloonLevel[] balloonLevelData;
        }

        [Serializable]
        public struct BalloonLevel
        {
            public BalloonLevelEnum           balloonLevel;
            public SVGImporter.SVGAsset svgNormal;
        }

        #endregion

        /// <summary>
        /// Resource path passed to ResourceManager when the instance is first requested.
        /// </summary>
        private const string                  location = "Managers/BalloonManager";
        private static         ItemBalloonManager instance;

        #region Variables

        [SerializeField]
        private List<BalloonItemData> listBalloonItemData = new List<BalloonItemData>();

        #endregion
    }
}
