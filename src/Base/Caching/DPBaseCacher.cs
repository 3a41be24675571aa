using System;
using System.Collections.Generic;
using System.IO;
using DRATEREX.Base.Caching.Services;
using DRATEREX.Base.Utils;

namespace DRATEREX.Base.Caching
{
    /// <summary>
    /// Keeps downloaded files (images and the like) on disk, grouped by a cache key such as a
    /// module key. DPBaseCacherRegistry records when each file was last used; files unused for
    /// 14 days are deleted by Initialize.
    /// </summary>
    public class DPBaseCacher
    {
        #region Members

        private static DPBaseCacher instance;

        #endregion

        #region Properties

        public static DPBaseCacher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DPBaseCacher();
                }
                return instance;
            }
        }

        private static DPBaseCacherRegistry Registry
        {
            get { return DPBaseCacherRegistry.Instance; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the registry from prefs, deletes the files that are out of date and saves the
        /// registry again.
        /// </summary>
        public void Initialize()
        {
            Registry.LoadRegistry();

            Dictionary<string, List<string>> removedOutdatedEntries;
            Registry.ClearOutdatedEntries(out removedOutdatedEntries);

            foreach (var entry in removedOutdatedEntries)
            {
                foreach (var fileName in entry.Value)
                {
                    DPBaseFileUtils.TryDeleteFile(DPBaseFileUtils.GetCacheFilePath(entry.Key, fileName));
                }
            }

            if (!Registry.IsRegistrySaved)
            {
                Registry.SaveRegistry();
            }
        }

        /// <summary>
        /// True when the registry lists the file and it is on disk.
        /// </summary>
        public bool IsCached(string cacheKey, string fileName)
        {
            return Registry.IsEntryRegistered(cacheKey, fileName)
                   && File.Exists(DPBaseFileUtils.GetCacheFilePath(cacheKey, fileName));
        }

        public void WriteToCache(string cacheKey, string fileName, byte[] bytes)
        {
            try
            {
                DPBaseFileUtils.WriteAllBytesSafely(DPBaseFileUtils.GetCacheFilePath(cacheKey, fileName), bytes);
            }
            catch (Exception exception)
            {
                DPBaseCacherLogHelper.Log("Writing to cache failed: " + exception.Message);
                return;
            }

            Registry.UpdateEntry(cacheKey, fileName);
            Registry.SaveRegistry();
        }

        /// <summary>
        /// Returns false when the file is not cached. Otherwise the file is read, its last use is
        /// refreshed, and onRead gets its bytes before this returns.
        /// </summary>
        public bool ReadFromCache(string cacheKey, string fileName, Action<byte[]> onRead)
        {
            if (!IsCached(cacheKey, fileName))
            {
                return false;
            }

            byte[] bytes;
            try
            {
                bytes = File.ReadAllBytes(DPBaseFileUtils.GetCacheFilePath(cacheKey, fileName));
            }
            catch (Exception exception)
            {
                DPBaseCacherLogHelper.Log("Reading from cache failed: " + exception.Message);
                return false;
            }

            Registry.UpdateEntry(cacheKey, fileName);
            Registry.SaveRegistry();

            if (onRead != null)
            {
                onRead(bytes);
            }
            return true;
        }

        #endregion
    }
}
