/*
 * Serializable UnityEvent subclasses carrying the animator, plus the new frame index for frame
 * changes, so the animator's event fields serialize.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public class OnCompleteEvent : UnityEvent<StreetSVGAnimator>
    {
        public OnCompleteEvent() : base() { }
    }
    
    [Serializable]
    public class OnFrameChangeEvent : UnityEvent<StreetSVGAnimator, int>
    {
        public OnFrameChangeEvent() : base() { }
    }
}
