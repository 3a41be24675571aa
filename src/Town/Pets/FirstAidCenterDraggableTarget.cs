/*
 * Wraps a 2D drag component and re-raises its drag start, drag and drag end callbacks as events
 * that carry this object's transform. It also keeps the IsDragging flag in step with those
 * callbacks. Initialize must run before any drag is reported, and it can be called more than once
 * without doubling the handlers.
 */
using UnityEngine;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterDraggableTarget : MonoBehaviour, IInitializeable, ICameraBlocker
    {
        [SerializeField] private DPDrag2D drag;
        public DPDrag2D Drag => drag;
        private bool isDragging;
        public bool IsDragging => isDragging;

        public delegate void DraggableTargetHandler(Transform transform);
        public event DraggableTargetHandler? OnItemDragStart, OnItemDragging, OnItemDragEnd;
        public void Initialize()
        {
            // Removing the handlers before adding them leaves one subscription per callback,
            // however often Initialize runs.
            drag.OnDragStart -= OnDragStart;
            drag.OnDragging -= OnDragging;
            drag.OnDragEnd -= OnDragEnd;

            drag.OnDragStart += OnDragStart;
            drag.OnDragging += OnDragging;
            drag.OnDragEnd += OnDragEnd;
        }

        private void OnDragStart(DPDrag drag)
        {
            isDragging = true;
            OnItemDragStart?.Invoke(transform);
        }

        private void OnDragging(DPDrag drag)
        {
            OnItemDragging?.Invoke(transform);
        }

        private void OnDragEnd(DPDrag drag)
        {
            // End listeners still see IsDragging as true, because the flag is cleared only after
            // they have run.
            OnItemDragEnd?.Invoke(transform);
            isDragging = false;
        }
    }
}
