using System;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// Parser of the saved item database for version 1, the layout
    /// {_version, _items, _hiddenItemIDs}. Its previous version is the same layout saved before
    /// the version stamp existed (read as version 0), which it brings forward by stamping it.
    /// </summary>
    public class IAPItemDatabaseParser : IParser
    {
        private const int Version = 1;

        private readonly IDataAccessor _dataAccessor;

        public IAPItemDatabaseParser(IDataAccessor dataAccessor)
        {
            _dataAccessor = dataAccessor;
        }

        public int GetVersion()
        {
            return Version;
        }

        /// <summary>
        /// True when saved data exists and carries this parser's version.
        /// </summary>
        public bool CanParseCurrentFile()
        {
            return _dataAccessor.DataExists() && ReadSavedVersion() == Version;
        }

        /// <summary>
        /// Brings data of the previous version up to this one; data of any other version is left
        /// untouched.
        /// </summary>
        public void UpdatePreviousVersion()
        {
            if (!_dataAccessor.DataExists() || ReadSavedVersion() != Version - 1)
            {
                return;
            }

            var json = _dataAccessor.LoadData();
            var header = JsonUtility.FromJson<VersionHeader>(json);
            var itemDatabase = JsonUtility.FromJson<IAPItemDatabase>(json);
            // Older data has no _version field; the stamp is written on top of the same fields.
            JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(new VersionHeader { _version = Version }), itemDatabase);
            _dataAccessor.SaveData(JsonUtility.ToJson(itemDatabase));
            IAPBaseLogger.Log("Saved item database updated from version " + header._version + " to " + Version);
        }

        private int ReadSavedVersion()
        {
            try
            {
                var header = JsonUtility.FromJson<VersionHeader>(_dataAccessor.LoadData());
                return header == null ? -1 : header._version;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// The version stamp alone, read from the saved JSON.
        /// </summary>
        [Serializable]
        private class VersionHeader
        {
            public int _version;
        }
    }
}
