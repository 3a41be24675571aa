/*
 * Static lookup from a monster's animal type to a fixed default id. The switch covers Monster01
 * through Monster09, and any other type returns 0, so callers can treat 0 as having no default.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class AnimalMonsterOrignalDefaultData  {

		public static int GetMonsterOrignalDefaultId(Animal monster)
		{
			switch (monster.AnimalVisual.GetAnimalType())
			{
				case AnimalType.Monster01:
					return 10100;
				case AnimalType.Monster02:
					return 10300;
				case AnimalType.Monster03:
					return 10600;
				case AnimalType.Monster04:
					return 30400;
				case AnimalType.Monster05:
					return 30100;
				case AnimalType.Monster06:
					return 30700;
				case AnimalType.Monster07:
					return 20200;
				case AnimalType.Monster08:
					return 20100;
				case AnimalType.Monster09:
					return 20400;
			}
			return 0;
		}
	}
}
