namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A tap reported by <see cref="DPTapChecker"/>: the finger that touched and released.
    /// </summary>
    public class TapInfo
    {
        private int fingerId;

        public TapInfo(int fingerId)
        {
            this.fingerId = fingerId;
        }
    }
}
