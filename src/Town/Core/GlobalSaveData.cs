/*
 * Save container that maps string keys to TimeState; the dictionary is null until it is assigned.
 */
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public struct GlobalSaveData
    {
        public Dictionary<string, TimeState> TimeState;
    }
}
