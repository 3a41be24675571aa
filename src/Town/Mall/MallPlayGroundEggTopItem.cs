/*
 * Draggable egg top whose serialized egg type is compared by the combine slot with the egg's own
 * type.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundEggTopItem : ItemDraggable
    {
        public PetEggTypeEnum PetEggType
        {
            get { return petEggType; }
        }

        [SerializeField]
        private PetEggTypeEnum petEggType;
    }
}
