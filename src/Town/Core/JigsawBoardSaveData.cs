/*
 * Save record holding a jigsaw type along with the id and default location copied from the source
 * record.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class JigsawBoardSaveData : SaveData
    {
        public JigsawTypeEnum JigsawType;

        public JigsawBoardSaveData(SaveData baseData)
        {
        
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;

        }
    }
}
