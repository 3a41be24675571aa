/*
 * While the drag component is dragging, this object is moved under frontPlane and gets a
 * SortingGroup on the "FrontPlan" layer so it draws in front. When the drag ends, the group is
 * removed and the original parent is restored. Initialize must run for the handlers to be
 * attached.
 */
using ZenvoRix;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.Rendering;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterDragInFrontPlane : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        DPDrag2D drag2D = default;
        [SerializeField]
        Transform frontPlane = default;

        Transform oldParent = default;

        public void Initialize()
        {
            if (Application.isPlaying)
            {
                drag2D.OnDragStart -= OnDragStart;
                drag2D.OnDragStart += OnDragStart;
                drag2D.OnDragEnd -= OnDragEnd;
                drag2D.OnDragEnd += OnDragEnd;
            }
        }

        void OnDragStart(DPDrag drag)
        {
            // The parent is captured at each drag start so the drag end can restore it.
            oldParent = transform.parent;
            transform.SetParent(frontPlane);
            SortingGroup sg = gameObject.AddComponent<SortingGroup>();
            sg.sortingLayerName = "FrontPlan";
            sg.sortingOrder = 0;
        }

        void OnDragEnd(DPDrag drag)
        {
            // The group is removed at once, so it is gone before the next drag start adds one
            // again.
            DestroyImmediate(gameObject.GetComponent<SortingGroup>());
            transform.SetParent(oldParent);
        }
    }
}
