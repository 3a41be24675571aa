/*
 * Item save record extended with a balloon's type and level, filled and read by
 * MallFloor4BalloonItem.
 */
using DRATEREX.Town.Core;


namespace DRATEREX.Town.Mall
{
    public class BalloonSaveData: ItemSaveData
    {
        public BalloonSaveData(ItemSaveData itemData) : base(itemData)
        {
        }

        #region Variables

        public BalloonTypeEnum BalloonType;
        public BalloonLevelEnum BalloonLevel;

        #endregion
    }
}
