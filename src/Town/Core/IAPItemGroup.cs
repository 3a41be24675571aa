/*
 * Serializable pairing of a Games value with the IAPItem entries shown for it.
 */
using System;
using UnityEngine.Serialization;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public struct IAPItemGroup
    {
        public Games GameType;
        //For inspector preview. 
        public IAPItem[] items;
    }
}
