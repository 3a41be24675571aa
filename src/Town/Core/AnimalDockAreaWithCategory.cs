/*
 * Narrows the dock row to one animal category and orders it by how much each animal is used.
 * ChangeCategory rebuilds the visible list and the set left out. MoveAnimals then slides the row
 * to its new x slots, sinks the left-out animals, raises the chosen ones, and runs the caller's
 * callback once the rise ends. AnimalDock calls the two in that order.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class AnimalDockAreaWithCategory : AnimalDockArea
    {
        const float TRANSITION_TIME = 0.3f;
        /// <summary>
        /// 21474835 * 100 = 2147483500 stays below int.MaxValue, so multiplying a clamped usage by
        /// 100 cannot overflow.
        /// </summary>
        private const int MAX_INT_LIMIT = 21474835;
        private Action MoveAnimalDelegate;
        private List<ItemDraggable> animalsNotInCategory = new List<ItemDraggable>();
        
        public void ChangeCategory(AnimalCategory category)
        {
            // Rebuilt from all owned, non-hidden animals so that a previous filter does not carry
            // over.
            animalList.Clear();
            animalsNotInCategory.Clear();
            for (int i = 0; i < PossessedObjects.Count; i++)
            {
                var animal = PossessedObjects[i] as Animal;
                if (animal != null && !animal.IsHidden)
                {
                    animalList.Add(animal);
                }
            }
            animalList = AnimalCategoryFilter.GetFiltedAnimals(animalList, category, out animalsNotInCategory);
            // Puts the highest usage first, then SortListInNormal spreads the list out from the
            // centre.
            animalList.Sort(SortByAnimalUsage);
            SortListInNormal(ref animalList);
        }

        public void MoveAnimals(Action callback, bool withTween)
        {
            // The callback is stored so it runs once, at the end of the rise.
            MoveAnimalDelegate = callback;
            ResetAnimalPosition(null, withTween, TRANSITION_TIME);
            MoveAnimalsNotInCatetoryDown(withTween);
            MoveAnimalsInCatetoryUp(withTween);
        }

        private void MoveAnimalsNotInCatetoryDown(bool withTween)
        {
            Tweener animalTween = null;
            for (int i = 0; i < animalsNotInCategory.Count; i++)
            {
                animalsNotInCategory[i].transform.DOKill(true);
                if (withTween)
                {
                    animalTween = animalsNotInCategory[i].transform.DOLocalMoveY(-10f, TRANSITION_TIME);
                }
                else
                {
                    animalsNotInCategory[i].transform.localPosition = animalsNotInCategory[i].transform.localPosition.CopyChangeY(-8f);
                }
            }

            // Only the last tween gets the completion handler; all tweens start together and run
            // for the same time, so the last one marks the end of the group. With no tween,
            // because there are no animals or none was requested, the handler runs at once.
            if (animalTween != null)
            {
                animalTween.OnComplete(OnMoveDownAnimalFinish);
            }
            else
            {
                OnMoveDownAnimalFinish();
            }
        }

        private void OnMoveDownAnimalFinish()
        {
            for (int i = 0; i < animalsNotInCategory.Count; i++)
            {
                // Left-out animals end up inactive and hiding.
                animalsNotInCategory[i].ToggleObject(ObjectState.InActiveAndHiding);
            }
        }

        private void MoveAnimalsInCatetoryUp(bool withTween)
        {
            Tweener animalTween = null;
            for (int i = 0; i < animalList.Count; i++)
            {
                animalList[i].ToggleObject(ObjectState.Active);
                float targetY = (animalList[i] as Animal).AnimalVisual.IsChild ? TRANSITION_TIME : animalHideOffsetY;
                if (withTween)
                {
                    animalTween = animalList[i].transform.DOLocalMoveY(targetY, TRANSITION_TIME);
                }
                else
                {
                    animalList[i].transform.localPosition = animalList[i].transform.localPosition.CopyChangeY(targetY);
                }
            }

            // Works like the move down: the callback fires after the last rise, or at once.
            if (animalTween != null)
            {
                animalTween.OnComplete(OnMoveUpAnimalFinish);
            }
            else
            {
                OnMoveUpAnimalFinish();
            }
        }

        private void OnMoveUpAnimalFinish()
        {
            if (MoveAnimalDelegate != null)
            {
                MoveAnimalDelegate();
                // Cleared after use so that a later finish does not call it again.
                MoveAnimalDelegate = null;
            }
        }

        private int SortByAnimalOrder(ItemDraggable a, ItemDraggable b)
        {
            int compareResult = GetAnimalOrderIndex(a as Animal) - GetAnimalOrderIndex(b as Animal);
            if (compareResult != 0)
            {
                compareResult = compareResult/Mathf.Abs(compareResult);
            }
            return compareResult;
        }

        private int GetAnimalOrderIndex(Animal animal)
        {
            // Position of the animal's type in AnimalCategoryFilter.AnimalOrder, used as a
            // tie-break.
            return AnimalCategoryFilter.AnimalOrder.IndexOf(animal.AnimalVisual.GetAnimalType());
        }

        private void SortListInNormal<T>(ref List<T> list)
        {
            // Deals a sorted list outward from the middle: even positions go to the front and odd
            // ones to the back. [A,B,C,D,E] becomes [E,C,A,B,D], so in the centred row the first
            // (most used) animal sits in the middle slot.
            var arrayDemo = list.ToArray();
            list.Clear();
            for (int i = 0; i < arrayDemo.Length; i++)
            {
                if (i%2 == 0)
                {
                    list.Insert(0, arrayDemo[i]);
                }
                else
                {
                    list.Add(arrayDemo[i]);
                }
            }
        }

        private int SortByAnimalUsage(ItemDraggable a, ItemDraggable b)
        {
            int valueA = Mathf.Clamp((a as Animal).CurrentUsage, 0, MAX_INT_LIMIT);
            int valueB = Mathf.Clamp((b as Animal).CurrentUsage, 0, MAX_INT_LIMIT);
            // The key is usage times -100 plus type order, so higher usage sorts first and equal
            // usage falls back to type order. Usage 3 at index 5 gives -295 and usage 2 at index 1
            // gives -199, so the first sorts ahead. The result is reduced to -1, 0 or 1.
            valueA = -valueA*100 + GetAnimalOrderIndex(a as Animal);
            valueB = -valueB*100 + GetAnimalOrderIndex(b as Animal);

            int result = valueA - valueB;
            if (result != 0)
            {
                result = result/Mathf.Abs(result);
            }
            return result;
        }
    }
}
