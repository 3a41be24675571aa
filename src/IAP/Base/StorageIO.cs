using UnityEngine;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// The ownership cache: the item database saved as JSON through an IDataAccessor, by default
    /// encrypted in PlayerPrefs, so HasPurchasedItem answers without a store connection.
    /// </summary>
    public class StorageIO
    {
        /// <summary>
        /// Key of the item database in the encrypted store.
        /// </summary>
        public const string ItemDatabaseKey = "IAPItemDatabase";

        private readonly IDataAccessor _dataAccessor;

        public StorageIO() : this(CreateDataAccessor())
        {
        }

        public StorageIO(IDataAccessor dataAccessor)
        {
            _dataAccessor = dataAccessor;
        }

        /// <summary>
        /// The accessor of the saved item database, shared by StorageIO and DataUpdater.
        /// </summary>
        public static IDataAccessor CreateDataAccessor()
        {
            return new EncryptedDataAccessor(new EncryptedDataClient(), ItemDatabaseKey);
        }

        /// <summary>
        /// Returns the saved database, or an empty one when the saved data cannot be read.
        /// </summary>
        public IAPItemDatabase Load()
        {
            IAPItemDatabase itemDatabase = null;
            var json = _dataAccessor.LoadData();

            try
            {
                itemDatabase = JsonUtility.FromJson<IAPItemDatabase>(json);
            }
            catch (System.Exception e)
            {
                IAPBaseLogger.Log("The saved item database could not be read: " + e.Message);
            }

            return itemDatabase ?? new IAPItemDatabase();
        }

        public bool HasCache()
        {
            return _dataAccessor.DataExists();
        }

        public void Save(IAPItemDatabase itemDatabase)
        {
            _dataAccessor.SaveData(JsonUtility.ToJson(itemDatabase));
        }
    }
}
