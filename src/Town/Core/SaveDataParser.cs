/*
 * Defines one migration step that takes a save string and returns it rewritten for the next data
 * version.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public abstract class SaveDataParser
    {
        public abstract string Parse(string source);
    }
}
