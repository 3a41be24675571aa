/*
 * Contract for finding which of a set of bundle IDs are not installed; they come back through an
 * out list.
 */
using System.Collections.Generic;

namespace DRATEREX.CrossPromotion3.Core.PlatformHelper
{
	public interface IPlatformHelper
	{
		void Initialize ();

		void QueryBundleIDsNotOnDevice (string[] idsToCheck, out List<string> notInstalledApps);
	}
}
