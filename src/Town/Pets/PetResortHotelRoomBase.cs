/*
 * Base class for stackable hotel rooms. A room attached under another room limits itself to room
 * slots there, finds the top room of its stack and splits the stack into its own subtree and
 * everyone else. After positioning it checks distances, and any subtree room closer than 4 units
 * to another room leaves its slot. That room is re-parented and tries to attach elsewhere at the
 * stack root's position, with room slots excluded. Attach sounds play when a room settles into one
 * of this room's areas, except while the town is loading.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortHotelRoomBase : ItemDraggable
    {
        [SerializeField, EnumFlag]
        private DirectionTypeEnum attachDirection;

        public DirectionTypeEnum AttachDirectionType
        {
            get { return attachDirection; }
        }

        private bool isFinishInitializ;

        private PetResortHotelRoomAreaSlot parentArea;
        private PetResortHotelRoomBase root;
        private List<PetResortHotelRoomBase> roomBaseList = new List<PetResortHotelRoomBase>(10);
        private List<PetResortHotelRoomBase> roomChildList = new List<PetResortHotelRoomBase>(10);

        /// <summary>
        /// Passed to TryToAttach in InterruptArea, so a room pushed out of a slot cannot land in
        /// another room slot.
        /// </summary>
        private List<Type> ignoreArea =
            new List<Type>
            {
                    typeof(PetResortHotelRoomAreaSlot)
            };

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        public virtual void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            isFinishInitializ = true;
        }

        public override bool CanAttachArea(ActionArea area)
        {
            // Areas inside another draggable item must be exactly PetResortHotelRoomAreaSlot (a
            // subclass fails the type equality). Areas not under an item go straight to the base
            // rules.
            if (area.GetComponentInParent<ItemDraggable>() != null)
            {
                if (area.GetType() != typeof(PetResortHotelRoomAreaSlot))
                {
                    return false;
                }
            }

            return base.CanAttachArea(area);
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);

            // The loading check keeps restored stacks from playing a burst of attach sounds.
            if (!TownLoader.IsLoading() && item is PetResortHotelRoomBase)
            {
                PlayAttachSound();
            }
        }

        private void PlayAttachSound()
        {
            ItemSoundManager.Instance.PlayCustomItemSound("PetResort_PetHouse_Attach", transform, true);
        }

        public void InterruptArea()
        {
            // Does nothing unless the last attach was to a room slot, because parentArea is null
            // for any other area.
            if (parentArea)
            {
                transform.parent = parent.transform.parent;

                parentArea.InterruptAction(this);

                // The stack root's position is used when there is one, so the room tries to attach
                // near the base of the stack it left.
                Vector3 rootPos = root != null ? root.transform.position : transform.position;

                TryToAttach(ignoreArea, (Vector2)rootPos, true);
            }
        }

        public PetResortHotelRoomBase GetParentRoot()
        {
            // Recurses while the parent is a room, returning the topmost room; a room with no room
            // parent returns itself.
            PetResortHotelRoomBase parentRoom = parent as PetResortHotelRoomBase;
            if (parentRoom != null)
            {
                return parentRoom.GetParentRoot();
            }

            return this;
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            // The as cast leaves parentArea null for non-slot areas. The lists are cleared before
            // the rebuild so that earlier stacks leave nothing behind.
            parentArea = area as PetResortHotelRoomAreaSlot;
            roomBaseList.Clear();
            roomChildList.Clear();
            GetRoomList();
        }

        public override void OnOnItemPositioned(ActionArea area)
        {
            base.OnOnItemPositioned(area);
            CheckRoomPosition();
        }

        void GetRoomList()
        {
            PetResortHotelRoomBase roomParent = parent as PetResortHotelRoomBase;
            // With no room parent both lists stay empty, and CheckRoomPosition then does nothing.
            if (roomParent == null)
            {
                return;
            }

            root = roomParent.GetParentRoot();
            PetResortHotelRoomBase[] bases = root.GetComponentsInChildren<PetResortHotelRoomBase>();

            for (int i = 0; i < bases.Length; i++)
            {
                roomBaseList.Add(bases[i]);
            }
			// roomBaseList holds every room in the stack outside this subtree, and roomChildList this
			// room and its subtree; GetComponentsInChildren also returns this room, so it appears twice in
			// roomChildList.
			roomBaseList.Remove(this);

			bases = GetComponentsInChildren<PetResortHotelRoomBase>();
            roomChildList.Add(this);
            for (int i = 0; i < bases.Length; i++)
            {
                roomChildList.Add(bases[i]);
                roomBaseList.Remove(bases[i]);
            }
        }

        void CheckRoomPosition()
        {
            for (int i = 0; i < roomChildList.Count; i++)
            {
                for (int j = 0; j < roomBaseList.Count; j++)
                {
                    // Strict world-space distance test: rooms 3 units apart trigger it, 4 units
                    // apart do not. The break stops after the first overlap found for each subtree
                    // room.
                    if ((roomChildList[i].transform.position - roomBaseList[j].transform.position).magnitude < 4f)
                    {
                        roomChildList[i].InterruptArea();
                        break;
                    }
                }
            }
        }
    }
}
