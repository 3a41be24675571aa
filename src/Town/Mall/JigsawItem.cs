/*
 * Pairs a jigsaw type with its SVG asset in inspector-editable data, and extends item save data
 * with the jigsaw's type, index and whether it sits in the right position.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using System;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [Serializable]
    public class JigsawItemType
    {
        public JigsawTypeEnum jigsawType;

        public SVGAsset jigsawSVG;
    }

    public class JigsawSaveData : ItemSaveData
    {
        public JigsawTypeEnum JigsawType;

        public int JigsawIndex;

        public bool RightPosition;

        public JigsawSaveData(ItemSaveData itemData) : base(itemData)
        {
        }
    }
}
