/*
 * Inspector group labels kept as string constants; LinkingSettings matches the group name used on
 * the link area's linking fields.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaValues
	{
        public const string GeneralSettings = "General Settings";
        public const string OwnSortingSettings = "Own Sorting Settings";
        public const string ItemsSortingSettings = "Possessed Items Sorting Settings";
        public const string RepositionSettings = "Reposition Settings";
		public const string LinkingSettings = "LinkingSettings";
	}
}
