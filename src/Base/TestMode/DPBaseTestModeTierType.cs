/*
 * Names the backend tiers that test mode can target; Production is zero and so is the default.
 */
using UnityEngine;

namespace DRATEREX.Base.TestMode
{
	public enum DPBaseTestModeTierType
	{
		Production = 0,
		Preview = 1,
		Staging = 2
	}
}
