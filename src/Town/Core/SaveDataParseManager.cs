/*
 * Upgrades a raw save string to the newest format by reading its version number and then running
 * each migration step from that version onward, in order. The parser array is built lazily on
 * first use and is indexed by version, so parsers[i] turns version i data into version i+1.
 */
using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class SaveDataParseManager
    {
        public static string versionDataTag = "dataVersionNo";
        /// <summary>
        /// The version digits are read from the last two characters of an 18-character window that
        /// starts at the tag.
        /// </summary>
        public static int versionTagLength = 18;

        private static SaveDataParser[] parsers = null;

        public static string TryParseSaveData(string source)
        {
            if (parsers == null)
            {
                SetUpParsers();
            }
            source = ParseToTargetVersion(source);
            return source;
        }

        static string ParseToTargetVersion(string source)
        {
            var sourceVersion = GetDataVersion(source);
            // Data with no tag counts as version 0 and runs parsers[0]. With one parser, version 1
            // runs nothing, and any version at or above the array length skips every step.
            for (var i = sourceVersion; i < parsers.Length; i++)
            {
                source = parsers[i].Parse(source);
            }
            return source;
        }

        static void SetUpParsers()
        {
            parsers = new SaveDataParser[1];
            parsers[0] = new SaveDataParserV1();
        }

        static int GetDataVersion(string source)
        {
            var version = 0;			//assume version 0 if not found
            if (source.Contains(versionDataTag))
            {
                var startIndex = source.IndexOf(versionDataTag);
                // Needs at least versionTagLength characters from the tag's start; otherwise
                // ToCharArray throws outside the try blocks below.
                var chars = source.ToCharArray(startIndex, versionTagLength);
                var success = false;
                try
                {
                    // The last character is the units digit. For a window ending in "12", first is
                    // 2, second is 1, and the version becomes 2 + 1*10 = 12.
                    var first = System.Convert.ToInt32(chars[versionTagLength - 1].ToString());
                    version = first;
                    success = true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Problem reading savedata version : " + e);
                }

                try
                {
                    var second = System.Convert.ToInt32(chars[versionTagLength - 2].ToString());
                    // If the units digit failed to parse, the tens character alone becomes the
                    // version.
                    version = success ? version + second * 10 : second;

                }
                catch (Exception e)
                {
                    Debug.LogError("Problem reading savedata version : " + e);
                }
            }
            return version;
        }
    }
}
