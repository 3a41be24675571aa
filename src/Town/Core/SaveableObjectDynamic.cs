/*
 * Gives a dynamic object save data carrying a freshly generated unique ID the first time the data
 * is accessed.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class SaveableObjectDynamic : SaveableObject {

		protected override SaveData NewSaveData()
		{
			var data = new SaveData();
			data.UniqueId = UniqueIDGenerator.GenerateUniqueID();
			return data;
		}
	}
}
