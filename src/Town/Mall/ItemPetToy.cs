/*
 * Draggable pet toy whose mouth attach point's local position is returned as a Vector2, so the z
 * value is dropped.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
namespace DRATEREX.Town.Mall
{
    public class ItemPetToy : ItemDraggable
    {
        [SerializeField]
        private Transform mouthAttachPoint = null;

        public Vector2 MouthAttachOffset()
        {
            return mouthAttachPoint.localPosition;
        }
    }
}
