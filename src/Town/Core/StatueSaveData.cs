/*
 * Item save record that adds an integer statue index; LocationId keeps the current location.
 */
namespace DRATEREX.Town.Core
{
    public class StatueSaveData : ItemSaveData
    {
        /// <summary>
        /// 石像的类别
        /// </summary>
        public int StatueIndex;

        public StatueSaveData(ItemSaveData baseData) : base(baseData)
        {

        }
    }
}
