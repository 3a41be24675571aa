/*
 * Maps animal costumes to the town season they belong to; the only entry ties Costume1 to
 * Halloween.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class TownSeasonHelper
	{
		public readonly Dictionary<AnimalCostumeType, TownSeason> SeasonAnimalCostumes = new Dictionary<AnimalCostumeType, TownSeason>
		{
			{ AnimalCostumeType.Costume1, TownSeason.Halloween }
		};
	}
}
