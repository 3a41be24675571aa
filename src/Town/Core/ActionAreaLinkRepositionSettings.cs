/*
 * Serializable pair of enums that chooses how an action-area link is repositioned and which side
 * it aligns to.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public enum ActionAreaLinkRepositionAlignment
    {
        Bottom,
        Top,
        Left,
        Right,
    }

    public enum ActionAreaLinkRepositionMode
    {
        None,
        ToEdge,
        ToInside,
        ToInsideRandom,
    }
    
    /// <summary>
    /// A default instance holds the first members of both enums, None for the mode and Bottom for
    /// the alignment.
    /// </summary>
    [System.Serializable]
    public struct ActionAreaLinkRepositionSettings
    {
        public ActionAreaLinkRepositionMode repositionMode;
        public ActionAreaLinkRepositionAlignment repositionAlignment;
    }
}
