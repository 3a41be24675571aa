using System;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{

	/// <summary>
	/// A UnityEvent that passes a bool
	/// </summary>
	[Serializable]
	public class OnChange : UnityEvent<bool> {}
}
