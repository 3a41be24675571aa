/*
 * Spins a car's tires to match how far the car has been dragged horizontally from where it stood
 * at initialization. Drag handlers are attached at each drag start and removed at drag end, so
 * rotation updates only while dragging.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetStreet1CarTire : MonoBehaviour, IInitializeable
    {
        [SerializeField] private Transform[] tires;
        [SerializeField] private ItemDraggable itemDraggable;
        [SerializeField] private float tireRadius = 1f;
        
        private bool inited;
        private Vector3 initPosition;
        
        #region Initialization methods
        
        public void Initialize()
        {
            // The guard keeps repeated Initialize calls from recording a new start position or
            // subscribing twice.
            if (inited)
                return;
            
            inited = true;
            
            initPosition = transform.position;
            itemDraggable.OnItemDragStart += OnItemDragStart;
        }
        
        #endregion

        #region Game action methods

        private void OnItemDragStart(ItemDraggable item)
        {
            itemDraggable.OnItemDragging += OnItemDragging;
            itemDraggable.OnItemDragEnd += OnItemDragEnd;
        }

        private void OnItemDragging(ItemDraggable item)
        {
            // The tire angle in degrees is the x offset times tireRadius. For example, a car 3
            // units right of its start with tireRadius 1.5 gets 4.5 degrees about z.
            float distance = transform.position.x - initPosition.x;
            foreach (var tire in tires)
            {
                tire.localRotation = Quaternion.Euler(new Vector3(0, 0, distance * tireRadius));
            }
        
        }
        
        private void OnItemDragEnd(ItemDraggable item)
        {
            // Removing both handlers at drag end leaves only the drag-start handler until the next
            // drag.
            itemDraggable.OnItemDragEnd -= OnItemDragEnd;
            itemDraggable.OnItemDragging -= OnItemDragging;
        }

        #endregion
    }
}
