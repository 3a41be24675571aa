// Stand-in for the Unity engine: GraphicRaycaster; while enabled, the UI graphics under its Canvas can be hit.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        public bool ignoreReversedGraphics = true;

        /// <summary>The raycast targets under this raycaster's canvas at the pointer's position, topmost first.</summary>
        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (RaycastResult r in UIRaycast.All(eventData.position))
            {
                if (r.gameObject != null && r.gameObject.transform.IsChildOf(transform)) resultAppendList.Add(r);
            }
        }
    }
}
