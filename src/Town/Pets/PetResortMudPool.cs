/*
 * Muddies items that settle in the pool area. Initialize subscribes to the area's OnItemInPosition
 * only in play mode and OnDestroy removes the handler; items implementing IMudVisual get
 * LetItemMud, all others are ignored.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortMudPool : SaveableObjectStatic
    {
        [SerializeField]
        private ActionAreaAttach poolArea;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                poolArea.OnItemInPosition += OnItemInPosition;
            }
        }

        void OnDestroy()
        {
            poolArea.OnItemInPosition -= OnItemInPosition;
        }

        void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            IMudVisual mudVisual = item as IMudVisual;

            if (mudVisual != null)
            {
                mudVisual.LetItemMud();
            }
        }
        
    }
}
