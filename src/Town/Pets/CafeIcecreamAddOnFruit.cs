using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	/// <summary>
	/// A consumable ice cream topping with no behaviour beyond ItemConsumable.
	/// </summary>
	public class CafeIcecreamAddOnFruit : ItemConsumable {}
}
