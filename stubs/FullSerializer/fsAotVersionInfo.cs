// Stand-in for the FullSerializer library: fsAotVersionInfo, which model members an ahead-of-time converter covers.
using System;

namespace DRATEREX.Deploy.FullSerializer
{
    public struct fsAotVersionInfo
    {
        public struct Member
        {
        }
    }
}
