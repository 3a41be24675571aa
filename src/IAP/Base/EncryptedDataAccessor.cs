using System;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// IDataAccessor that keeps the data as one string under one key of an encrypted key-value
    /// store. The altered action runs after every save.
    /// </summary>
    public class EncryptedDataAccessor : IDataAccessor
    {
        private readonly IEncryptedDataClient _client;
        private readonly string _dataKey;
        private Action _dataAlteredAction;

        public EncryptedDataAccessor(IEncryptedDataClient client, string dataKey)
        {
            _client = client;
            _dataKey = dataKey;
        }

        public void SetDataAlteredAction(Action action)
        {
            _dataAlteredAction = action;
        }

        /// <summary>
        /// Returns an empty string when nothing is stored.
        /// </summary>
        public string LoadData()
        {
            return _client.GetString(_dataKey);
        }

        public void SaveData(string data)
        {
            _client.SetString(_dataKey, data);
            _dataAlteredAction?.Invoke();
        }

        public bool DataExists()
        {
            return _client.HasKey(_dataKey);
        }
    }
}
