/*
 * Saved wrap state: a flag, the WrapEffectType and an int index.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;

namespace DRATEREX.Town.Core
{
    public struct EffectSaveData
    {
        public bool IsWrapped;
        public WrapEffectType WrapType;
        public int WrapSVGIndex;
    }
}
