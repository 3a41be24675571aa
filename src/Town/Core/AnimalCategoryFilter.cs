/*
 * Sorts animals into child, animal-adult and human-adult groups from their visual flags, splits
 * item lists by a chosen group, and cycles through groups in a fixed order. AnimalOrder is a fixed
 * display sequence of animal types.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core{
	public enum AnimalCategory{
		/// <summary>
		/// Set to -1 so All starts at 0. Filtering by None returns two empty lists.
		/// </summary>
		None = -1,
		All,
		Child,
		AnimalAdult,
		HumanAdult
	}

	public static class AnimalCategoryFilter{

		/// <summary>
		/// Returned by reference, so any change a caller makes is seen by every other caller.
		/// </summary>
		static List<AnimalType> animalOrder = new List<AnimalType>{
            AnimalType.ZenleTix,	
            AnimalType.HumanChild03,	
            AnimalType.Human06,	
            AnimalType.Human05,	
            AnimalType.ChildCat,	
            AnimalType.Cat,	
            AnimalType.Hippo,	
            AnimalType.ChildRaccoon,	
            AnimalType.Human07,	
            AnimalType.Human04,	
            AnimalType.HumanChild02,	
            AnimalType.Monkey,	
            AnimalType.Cow,	
            AnimalType.HumanChild04,	
            AnimalType.Human08,	
            AnimalType.Human03,	
            AnimalType.ChildCow,	
            AnimalType.Elephant,	
            AnimalType.Raccoon,	
            AnimalType.ChildHippo,	
            AnimalType.Human09,	
            AnimalType.Human02,	
            AnimalType.HumanChild01,	
            AnimalType.Pig,	
            AnimalType.Sheep,	
            AnimalType.HumanChild05,	
            AnimalType.Human10,	
            AnimalType.Human01,	
            AnimalType.ChildPig,	
            AnimalType.Bear,	
            AnimalType.Monster01,	
            AnimalType.Monster06,	
            AnimalType.Monster02,	
            AnimalType.Monster07,	
            AnimalType.Monster03,	
            AnimalType.Monster08,	
            AnimalType.Monster04,	
            AnimalType.Monster05,	
            AnimalType.Monster09,	
            AnimalType.Monster10,	
            AnimalType.Monster11,	
            AnimalType.Monster12,	
        };
        public static List<AnimalType> AnimalOrder {
			get {
				return animalOrder;
			}
		}
			
		/// <summary>
		/// IsChild is checked first, so a child is Child whatever IsAnimal says. Adults split on
		/// IsAnimal.
		/// </summary>
		public static AnimalCategory GetAnimalCategory(Animal animal){

			AnimalCategory category = AnimalCategory.Child;

			if (!animal.AnimalVisual.IsChild) {
				if (animal.AnimalVisual.IsAnimal) {
					category = AnimalCategory.AnimalAdult;
				} else {
					category = AnimalCategory.HumanAdult;
				}
			}

			return category;
		}

        /// <summary>
        /// Same filter, with the remaining list thrown away.
        /// </summary>
        public static List<ItemDraggable> GetFiltedAnimals(List<ItemDraggable> items, AnimalCategory category){
			List<ItemDraggable> remainningAnimals;
            return GetFiltedAnimals(items, category, out remainningAnimals);
		}

		//Return all remaining animals
		public static List<ItemDraggable> GetFiltedAnimals(List<ItemDraggable> items, AnimalCategory category, out List<ItemDraggable> remainningAnimals){
			// All copies every item, non-animals included, and leaves the remaining list empty.
			// For other categories, items that are not an Animal go into neither list. For
			// example, with Child, [child cat, adult cow, chair] gives filtered [child cat] and
			// remaining [adult cow].
			List<ItemDraggable> filtedList = new List<ItemDraggable> ();
			remainningAnimals = new List<ItemDraggable> ();

			if (category == AnimalCategory.All) {
				filtedList.AddRange (items);
			} else if (category != AnimalCategory.None) {
				for (int i = 0; i < items.Count; i++) {

					Animal itemAsAnimal = items [i] as Animal;

					if (itemAsAnimal != null) {
						if (GetAnimalCategory (itemAsAnimal) == category) {
							filtedList.Add (items [i]);
						} else {
							remainningAnimals.Add (items [i]);
						}
					}
				}
			}

			return filtedList;
		}


		/// <summary>
		/// Cycles All, Child, AnimalAdult, HumanAdult and back to All; None or any other value goes
		/// to All.
		/// </summary>
		public static AnimalCategory GetNextCategory(AnimalCategory currentCategory){
			AnimalCategory nextCategory;

			switch (currentCategory) {
			case AnimalCategory.All:
				nextCategory = AnimalCategory.Child;
				break;
			case AnimalCategory.Child:
				nextCategory = AnimalCategory.AnimalAdult;
				break;
			case AnimalCategory.AnimalAdult:
				nextCategory = AnimalCategory.HumanAdult;
				break;
			case AnimalCategory.HumanAdult:
				nextCategory = AnimalCategory.All;
				break;
			default:
				nextCategory = AnimalCategory.All;
				break;
			}

			return nextCategory;
		}
	}
}
