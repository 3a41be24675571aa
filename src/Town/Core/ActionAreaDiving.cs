/*
 * Diving area that takes all its behaviour unchanged from ActionAreaDivingBase.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaDiving : ActionAreaDivingBase { }
}
