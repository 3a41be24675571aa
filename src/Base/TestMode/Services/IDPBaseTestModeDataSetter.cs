/*
 * Write-only contract for setting whether test mode is on and which tier it uses.
 */
using UnityEngine;

namespace DRATEREX.Base.TestMode.Services
{
	public interface IDPBaseTestModeDataSetter
	{
		bool IsTestModeEnabled { set; }
		DPBaseTestModeTierType TestModeTierType {set;}
	}
}
