/*
 * Tracks a web request from None through Pending and Running to one of three end states.
 */
using DRATEREX.Base;
using DRATEREX.Base.Services;
using DRATEREX.Base.Utils;
using UnityEngine;

namespace DRATEREX.Base.WWWSupport.Services
{
	public enum DPBaseWWWRequestState
	{
		None = 0,
		Pending = 1,
		Running = 2,
		Completed = 3,
		Cancelled = 4,
		Timeout = 5
	}
}
