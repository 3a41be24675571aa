/*
 * Marks components that expose a single parameterless Initialize step.
 */
using DRATEREX.Base;
using DRATEREX.Base.Tween;
using UnityEngine;

namespace DRATEREX.Base
{
	public interface IDPBaseInitializable
	{
		void Initialize();
	}
}
