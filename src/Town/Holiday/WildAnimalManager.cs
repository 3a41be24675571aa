/*
 * Asset that holds per-type wild animal data: idle and active animation lists, optional collider
 * overrides and a treat position. The instance is loaded from resources on first access and cached
 * in a static field. GetWildAnimalData searches linearly and returns the first entry whose type
 * matches; with no match, List.Find returns the struct's default, whose lists are null.
 */
using DG.Tweening;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using ZenvoRix;
using SVGImporter;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    [CreateAssetMenu]
    public class WildAnimalManager : ScriptableObject
    {
        private const string location = "Managers/WildAnimalManager";
        private static WildAnimalManager instance;
        public static WildAnimalManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<WildAnimalManager>(location);
                }
                return instance;
            }
        }
        [SerializeField]
        private List<WildAnimalData> listWildAnimalData = new List<WildAnimalData>();

        public static WildAnimalManager.WildAnimalData GetWildAnimalData(WildAnimalTypes type)
        {
            return Instance.listWildAnimalData.Find(data => data.type == type);
        }

        [Serializable]
        public struct WildAnimalAnimationData
        {
            public List<SVGAsset> SVGList;
            /// <summary>
            /// ItemWildAnimal loops an animation when this is -1 or greater than 1, and plays it
            /// once otherwise.
            /// </summary>
            public int loopTimes;
            public SoundInfo sound;
        }

        [Serializable]
        public struct WildAnimalData
        {
            public WildAnimalTypes type;
            public List<WildAnimalManager.WildAnimalAnimationData> idleAnimations;
            public List<WildAnimalManager.WildAnimalAnimationData> activeAnimations;
            public bool customCollider;
            public Vector2 colliderOffset, colliderSize;
            public Vector3 treatPosition;
        }
    }
}
