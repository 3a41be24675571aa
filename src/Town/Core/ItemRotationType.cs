/*
 * Serializable rotation setup made of a rotation type plus a Y angle float.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Town.Core
{
    [System.Serializable]
    public struct ItemRotationConfig
    {
        public ItemRotationType itemRotationType;
        public float rotationY;
    }

    public enum ItemRotationType
    {
        Normal,
        
        Ground,

        Box,
        
        LeftHand,

        RightHand,
        
        Hat,

        TableUpsideDown,

        TableFaceLeft,

        BagOnWall,
        
        /// <summary>
        /// Drag is set to 10 while the earlier members run from 0 to 8, so 9 is unused.
        /// </summary>
        Drag = 10
    }
}
