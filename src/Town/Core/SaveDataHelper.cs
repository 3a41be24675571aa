/*
 * Builds and classifies save IDs by prefix. An ID starting with S- is static, one starting with F-
 * is fixed, and any other string counts as normal.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public static class SaveDataHelper
    {
        public static string CreateStaticID(string id)
        {
			return STATIC_PREFIX + id;
        }

        public static string CreateFixedID(string id)
        {
			return FIXED_ID_PREFIX + id;
        }

        /// <summary>
        /// Strips the prefix by replacing it with the empty normal prefix. Replace removes every
        /// occurrence, not just the leading one: "S-AS-1" becomes "A1".
        /// </summary>
        public static string CreateNormalID(string specialid)
        {
            if (IsStaticID(specialid))
            {
                return specialid.Replace(STATIC_PREFIX, NORMAL_PREFIX);
            }

            if (IsFixedID(specialid))
            {
               return specialid.Replace(FIXED_ID_PREFIX, NORMAL_PREFIX);
            }
            return specialid;
        }

        public static bool IsStaticID(string id)
        {
            return id.StartsWith(STATIC_PREFIX);
        }

        public static bool IsFixedID(string id)
        {
            return id.StartsWith(FIXED_ID_PREFIX);
        }

        /// <summary>
        /// True for any ID without either prefix, including the empty string.
        /// </summary>
        public static bool IsNormalID(string id)
        {
            return !IsStaticID(id) && !IsFixedID(id);
        }

        //ie S-2F94MF2
        private static string STATIC_PREFIX = "S-";

        //ie F-1013 familykids
        private static string FIXED_ID_PREFIX = "F-";

        //dynamic created by player and leaveable by player
        private static string NORMAL_PREFIX = string.Empty;
    }
}
