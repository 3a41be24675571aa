/*
 * Write-only contract for pushing a label and a colour onto a test-mode button.
 */
using UnityEngine;

namespace DRATEREX.Base.TestMode.Services
{
	public interface IDPBaseTestModeButtonConfigSetter
	{
		string ButtonText { set; }
		Color ButtonColor { set; }
	}
}
