/*
 * Declares a hover attach area that adds nothing to ActionAreaAttachHover.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class PetResortPoopBagHoverArea : ActionAreaAttachHover
	{
	}
}
