/*
 * When an Animal is attached to one of the configured drop areas, items held in its selected slots
 * are dropped and those slots are disabled; when it is detached, the slots are re-enabled. The
 * DropItemArea flag mask chooses which slots are affected and also which area types are added to
 * the ignore list used when re-attaching dropped items. Initialize must run in play mode to
 * register the area events and build that list. OnDestroy restores the slots of the last attached
 * animal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace DRATEREX.Town.Core
{
    public class DropItemsOnAnimal : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private ActionAreaAttach[] dropItemAreaArray;
        [SerializeField]
        private ActionAreaAttach dropItemArea;
        [SerializeField]
        [EasyEditor.EnumFlag]
        private AnimalAreaTypeEnum DropItemArea = AnimalAreaTypeEnum.LeftHandArea | AnimalAreaTypeEnum.RightHandArea;
        /// <summary>
        /// Passed to TryToAttach for dropped items; InitalData appends the per-slot lists to it
        /// each time it runs.
        /// </summary>
        private List<Type> ignoreList = new List<Type>() { typeof(ActionAreaAnimalMouth) };
        private List<Type> glassesIgnoreList = new List<Type>() {  typeof(ActionAreaGlasses) };
        private List<Type> handIgnoreList = new List<Type>() {  typeof(ActionAreaAnimalHandSlot) };
        private List<Type> hatIgnoreList = new List<Type>() {  typeof(ActionAreaWear),typeof(ActionAreaHat) };
        private List<Type> wearIgnoreList = new List<Type>() {  typeof(ActionAreaWear) };
        [SerializeField]
        private Transform desiredDropPostion;
        /// <summary>
        /// Last item seen by OnItemAttached cast to Animal; null when that item was not an Animal.
        /// </summary>
        private Animal cacheAnimal;
        public void Initialize()
        {
            if (Application.isPlaying)
            {
                RegistAreaEvents();
                InitalData();
            }
        }

        public void RegistAreaEvents()
        {
            if(dropItemArea)
            {
                dropItemArea.OnItemAttached += OnItemAttached;
            }

            if (dropItemArea)
            {
                dropItemArea.OnItemDetached += OnItemDetached;
            }

            for (int i = 0; i < dropItemAreaArray.Length; i++)
            {
                dropItemAreaArray[i].OnItemAttached += OnItemAttached;
                dropItemAreaArray[i].OnItemDetached += OnItemDetached;
            }
        }

        public void CleanAreaEvents()
        {
            if (dropItemArea)
            {
                dropItemArea.OnItemAttached -= OnItemAttached;
            }

            if (dropItemArea)
            {
                dropItemArea.OnItemDetached -= OnItemDetached;
            }

            for (int i = 0; i < dropItemAreaArray.Length; i++)
            {
                dropItemAreaArray[i].OnItemAttached -= OnItemAttached;
                dropItemAreaArray[i].OnItemDetached -= OnItemDetached;
            }
        }

        private void OnDestroy()
        {
            if(cacheAnimal != null)
            {
                ToggleAreasOnAnimal(cacheAnimal, true);
                cacheAnimal = null;
            }
        }

        private void OnItemAttached(ActionAreaAttach area, ItemDraggable item)
        {
            // as yields null for non-Animal items, and DropItems ignores null, so only animals
            // trigger dropping.
            cacheAnimal = item as Animal;
            DropItems(cacheAnimal);
        }

        private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            Animal animal = item as Animal;
            if (animal != null)
            {
                ToggleAreasOnAnimal(animal, true);
                cacheAnimal = null;
            }
        }

        /// <summary>
        /// Items are dropped before the slots are disabled, so held items are moved off first.
        /// </summary>
        private void DropItems(Animal animal)
        {
            if (animal != null)
            {
                TryDropItemInArea(animal.LeftHandArea, AnimalAreaTypeEnum.LeftHandArea);
                TryDropItemInArea(animal.RightHandArea, AnimalAreaTypeEnum.RightHandArea);
                TryDropItemInArea(animal.HatArea, AnimalAreaTypeEnum.HatArea);
                TryDropItemInArea(animal.GlassesArea, AnimalAreaTypeEnum.GlassesArea);

                ToggleAreasOnAnimal(animal, false);
            }
        }

        /// <summary>
        /// Only flagged slots add types; the right hand is covered by the shared hand list, and
        /// AreaWear matches no case in CheckIgnoreList, so it adds nothing.
        /// </summary>
        public void InitalData()
        {
            CheckIgnoreList(AnimalAreaTypeEnum.LeftHandArea);
            CheckIgnoreList(AnimalAreaTypeEnum.HatArea);
            CheckIgnoreList(AnimalAreaTypeEnum.GlassesArea);
            CheckIgnoreList(AnimalAreaTypeEnum.AreaWear);
        }

        /// <summary>
        /// Acts on the drop areas themselves: off subscribes the detach handler and drops items
        /// from animals already present, on unsubscribes it; both set those animals' slots.
        /// </summary>
        public void ToggleAreasOnAnimal(bool on)
        {
            if (dropItemArea)
            {
                SetAreaToggle(dropItemArea, on);
            }
            for (int i = 0; i < dropItemAreaArray.Length; i++)
            {
                SetAreaToggle(dropItemAreaArray[i], on);
            }
        }

        private void SetAreaToggle(ActionAreaAttach area, bool on)
        {
            if (on)
            {
                area.OnItemDetached -= OnItemDetached;
            }
            else
            {
                area.OnItemDetached += OnItemDetached;
            }

            // For each Animal already held by the area, off drops its items first, then its slots
            // are set either way.
            for (int i = 0; i < area.PossessedObjects.Count; i++)
            {
                Animal animal = area.PossessedObjects[i] as Animal;
                if (animal)
                {
                    if (!on)
                    {
                        DropItems(animal);
                    }
                    ToggleAreasOnAnimal(animal, on);
                }
            }
        }

        public void ToggleAreasOnAnimal(Animal animal, bool on)
        {
            ToggleHands(animal.LeftHandArea, on, AnimalAreaTypeEnum.LeftHandArea);
            ToggleHands(animal.RightHandArea, on, AnimalAreaTypeEnum.RightHandArea);
            ToggleHands(animal.HatArea, on, AnimalAreaTypeEnum.HatArea);
            ToggleHands(animal.GlassesArea, on, AnimalAreaTypeEnum.GlassesArea);
            ToggleHands(animal.ClothesArea, on, AnimalAreaTypeEnum.AreaWear);
        }

        private void TryDropItemInArea(ActionAreaAttach area, AnimalAreaTypeEnum animalAreaType)
        {
            // Bitwise test against the mask: with the default LeftHand|RightHand (4|8 = 12),
            // HatArea gives 12 & 1 = 0 and is skipped, while LeftHandArea gives 12 & 4 = 4 and
            // proceeds.
            if((DropItemArea & animalAreaType) == 0)
            {
                return;
            }

            if (area != null && area.PossessedObjects.Count > 0)
            {
                for (int i = 0; i < area.PossessedObjects.Count; i++)
                {
                    ItemDraggable item = area.PossessedObjects[i] as ItemDraggable;
                    if (item != null)
                    {
                        DropItem(area, item);
                    }
                }
            }
        }

        /// <summary>
        /// The null check covers call time only; the real work runs 0.1 seconds later through
        /// InvokeHelper.
        /// </summary>
        private void DropItem(ActionAreaAttach area, ItemDraggable item)
        {
            if (area == null || item == null)
            {
                Debug.LogError("area == " + area + " item ==" + item);
                return;
            }

            InvokeHelper.Invoke(() => {

                area.InterruptAction(item);

                // Keeps the item's x and moves it to the y of desiredDropPostion, or of this
                // object when none is set.
                Vector2 position = new Vector2(item.transform.position.x, (desiredDropPostion != null ? desiredDropPostion.position.y : transform.position.y));

                // ignoreList keeps the item from attaching to the mouth or to the flagged slot
                // types.
                item.TryToAttach(ignoreList, position, true);

                ItemTweener.ScaleDownItemDraggable(item, null);

            }, 0.1f);
        }

        private void ToggleHands(ActionAreaAttach animalArea, bool on, AnimalAreaTypeEnum animalAreaType)
        {
            if ((DropItemArea & animalAreaType) == 0)
            {
                return;
            }

            // Disables the slot when turning off and returns it to its default state when turning
            // on.
            animalArea.ToggleArea(!on ? ObjectState.Disabled : ObjectState.Default, true);

            if (on)
            {
                // While on, items placed in the slot are no longer dropped by this component.
                animalArea.OnItemInPosition -= DropItem;
            }
            else
            {
                // Removing before adding means repeated off calls do not stack DropItem handlers.
                animalArea.OnItemInPosition -= DropItem;
                animalArea.OnItemInPosition += DropItem;
            }
        }

        /// <summary>
        /// Overload for areas that are not ActionAreaAttach; it only changes the area state and
        /// hooks no drop handler.
        /// </summary>
        private void ToggleHands(ActionArea animalArea, bool on, AnimalAreaTypeEnum animalAreaType)
        {
            if ((DropItemArea & animalAreaType) == 0)
            {
                return;
            }

            animalArea.ToggleArea(!on ? ObjectState.Disabled : ObjectState.Default, true);
        }

        private void CheckIgnoreList(AnimalAreaTypeEnum animalAreaType)
        {
            if ((DropItemArea & animalAreaType) == 0)
            {
                return;
            }

            switch (animalAreaType)
            {
                case AnimalAreaTypeEnum.HatArea:
                    ignoreList.AddRange(hatIgnoreList);
                    break;
                case AnimalAreaTypeEnum.GlassesArea:
                    ignoreList.AddRange(glassesIgnoreList);
                    break;
                case AnimalAreaTypeEnum.LeftHandArea:
                case AnimalAreaTypeEnum.RightHandArea:
                    ignoreList.AddRange(handIgnoreList);
                    break;
            }
        }

        /// <summary>
        /// One bit per slot, so values combine in the DropItemArea mask.
        /// </summary>
        public enum AnimalAreaTypeEnum
        {
            HatArea = 1,
            GlassesArea = 1 << 1,
            LeftHandArea = 1 << 2,
            RightHandArea = 1 << 3,
            AreaWear = 1 << 4,
        }
    }
}
