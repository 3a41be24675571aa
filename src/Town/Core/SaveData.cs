/*
 * Root save record with an id and two location ids, plus value types that capture world and
 * parent-relative transforms.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SaveData
    {
        public string UniqueId;
        public int LocationId;
        public int DefaultLocationId;

        /// <summary>
        /// Every derived constructor runs this first, so both ids start at the current location
        /// until a subclass overwrites them.
        /// </summary>
        public SaveData()
        {
            DefaultLocationId = LocationTypeHelper.GetCurrentLocationId();
            LocationId = LocationTypeHelper.GetCurrentLocationId();
        }

        /// <summary>
        /// Uses DefaultLocationId, so it names the game the object started in, even after the
        /// object moves.
        /// </summary>
        public string NativeGame
        {
            get
            {
                return ItemTypeHelper.GetGameName(DefaultLocationId);
            }
        }
    }

    public struct PositionData
    {
        public Vector3 position;
        public Quaternion rotation;
        public PositionData(Transform t)
        {
            position = t.position;
            rotation = t.rotation;
        }
    }

    public class LocalPositionData
    {
        public string parentId;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 realLocalPosition;
        public LocalPositionData(ItemDraggable item)
        {
            parentId = item.Parent.UniqueDataID;
            // Item's world position in the parent's space. For example, a parent at (10,0,0),
            // unrotated and unscaled, with the item at (12,1,0) gives (2,1,0).
            localPosition = item.Parent.transform.InverseTransformPoint(item.transform.position);
            // Removing the parent's rotation leaves the item's rotation relative to the parent.
            localRotation = Quaternion.Inverse(item.Parent.transform.rotation) * item.transform.rotation;
            // Relative to the transform's own hierarchy parent, which need not be item.Parent.
            realLocalPosition = item.transform.localPosition;
        }
    }
}
