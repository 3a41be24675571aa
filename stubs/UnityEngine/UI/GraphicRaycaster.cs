// Stand-in for the Unity engine: GraphicRaycaster; while enabled, the UI graphics under its Canvas can be hit.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
