/*
 * Rewrites the $type values in a save string so that short class names become fully namespaced
 * type names. Some names also move between namespaces.
 */
using UnityEngine;

//now that we are moving onto using strongly typed class instances for our save data
// we need to make sure we maintain conpatibility on disc

//this version specifies that we want to do so by adding the namespace to the class name every time

namespace DRATEREX.Town.Core
{
    public class SaveDataParserV1 : SaveDataParser
    {
        /// <summary>
        /// Runs only the namespace pass. The manager calls it for data whose version is 0.
        /// </summary>
        public override string Parse(string source)
        {
            source = ImplementNameSpaces(source);
            return source;
        }

        /// <summary>
        /// Each Replace matches the exact quoted text, with one space after the colon, so values
        /// written with other spacing are left unchanged.
        /// </summary>
        string ImplementNameSpaces(string source)
        {
            Debug.Log("Start implementing namespaced at " + Time.time);
            // A value that is already namespaced has no quote directly before the short name, so
            // it does not match and a second pass leaves it as it is.
            source = source.Replace("\"$type\": \"ItemSaveData\"", "\"$type\": \"DRATEREX.Town.Core.ItemSaveData\"");
            source = source.Replace("\"$type\": \"DrinkableSaveData\"", "\"$type\": \"DRATEREX.Town.Core.DrinkableSaveData\"");
            // A nested type name written as Outer+Inner is mapped onto a top-level type in the
            // Street namespace.
            source = source.Replace("\"$type\": \"StreetHouse1Sofa+StreetHouse1SofaSaveData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1SofaSaveData\"");
            source = source.Replace("\"$type\": \"AnimalSaveData\"", "\"$type\": \"DRATEREX.Town.Core.AnimalSaveData\"");
            source = source.Replace("\"$type\": \"AnimalGlassesSaveData\"", "\"$type\": \"DRATEREX.Town.Core.AnimalGlassesSaveData\"");
            source = source.Replace("\"$type\": \"ConsumeableSaveData\"", "\"$type\": \"DRATEREX.Town.Core.ConsumeableSaveData\"");
            source = source.Replace("\"$type\": \"StreetHouse1PlateSaveData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1PlateSaveData\"");
            source = source.Replace("\"$type\": \"StreetHouse1ForkSaveData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1ForkSaveData\"");
            source = source.Replace("\"$type\": \"RadioSaveData\"", "\"$type\": \"DRATEREX.Town.Street.RadioSaveData\"");
            // Only the stored spelling BookSavaData is matched, and it is mapped onto the type
            // name BookSaveData.
            source = source.Replace("\"$type\": \"BookSavaData\"", "\"$type\": \"DRATEREX.Town.Core.BookSaveData\"");
            source = source.Replace("\"$type\": \"WearableSaveData\"", "\"$type\": \"DRATEREX.Town.Core.WearableSaveData\"");
            source = source.Replace("\"$type\": \"StreetHouse1WashingMachine+StreetHouse1WashingMachineData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1WashingMachineData\"");
            source = source.Replace("\"$type\": \"AnimalHatSaveData\"", "\"$type\": \"DRATEREX.Town.Core.AnimalHatSaveData\"");
            source = source.Replace("\"$type\": \"CameraSaveData\"", "\"$type\": \"DRATEREX.Town.Core.CameraSaveData\"");
            source = source.Replace("\"$type\": \"ToyBallSaveData\"", "\"$type\": \"DRATEREX.Town.Street.ToyBallSaveData\"");
            source = source.Replace("\"$type\": \"ToothbrushSaveData\"", "\"$type\": \"DRATEREX.Town.Street.ToothbrushSaveData\"");
            source = source.Replace("\"$type\": \"DockData\"", "\"$type\": \"DRATEREX.Town.Core.DockData\"");
            Debug.Log("Finished implementing namespaced at " + Time.time);
            return source;
        }

        string ImplementVersionNo(string source)
        {
            var insertIndex = source.IndexOf("},\n    \"ItemData\"");
            source.Insert(insertIndex, "\"" + SaveDataParseManager.versionDataTag + "\": 1");
            return source;
        }
    }

}
