/*
 * Loads, saves and checks stored string data, and takes a callback that is registered for changes
 * to the data.
 */
using System;

namespace DRATEREX.IAP.Base
{
	public interface IDataAccessor
	{
		void SetDataAlteredAction (Action action);

		string LoadData ();

		void SaveData (string data);

		bool DataExists ();
	}
}
