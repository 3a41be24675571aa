namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A tap reported by <see cref="DPTapChecker"/>: the finger that touched and released.
    /// </summary>
    public struct TapInfo
    {
        private int fingerId;

        public TapInfo(int fingerId)
        {
            this.fingerId = fingerId;
        }

        public int FingerId { get { return fingerId; } }
    }
}
