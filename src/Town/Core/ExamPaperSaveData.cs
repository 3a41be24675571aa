/*
 * Item save record that adds a paper index, which starts at -1 unless set.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ExamPaperSaveData : ItemSaveData
    {
        public int paperIndex = -1;

        public ExamPaperSaveData(ItemSaveData baseData) : base(baseData)
        { 
        
        }
    }
}
