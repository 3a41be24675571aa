using System.IO;
using UnityEngine;

namespace DRATEREX.Base.Utils
{
    /// <summary>
    /// File locations of the base: every cache key is a folder under the cache root in the
    /// persistent data folder, and every cached file a file in it.
    /// </summary>
    public static class DPBaseFileUtils
    {
        #region Constants

        private const string CacheRootFolderName = "DPBaseCache";

        #endregion

        #region Public Methods

        public static string GetCacheRootPath()
        {
            return Path.Combine(Application.persistentDataPath, CacheRootFolderName);
        }

        public static string GetCacheFolderPath(string cacheKey)
        {
            return Path.Combine(GetCacheRootPath(), ToSafeFileName(cacheKey));
        }

        public static string GetCacheFilePath(string cacheKey, string fileName)
        {
            return Path.Combine(GetCacheFolderPath(cacheKey), ToSafeFileName(fileName));
        }

        /// <summary>
        /// Characters a file system refuses (and folder separators) become underscores, so a URL
        /// segment with a query string still names one file.
        /// </summary>
        public static string ToSafeFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "_";
            }

            var chars = name.ToCharArray();
            var invalid = Path.GetInvalidFileNameChars();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '/' || chars[i] == '\\' || chars[i] == '?' || chars[i] == ':' || chars[i] == '*'
                    || System.Array.IndexOf(invalid, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Writes to a temporary file first and then moves it in place, so a reader never sees a
        /// half-written file.
        /// </summary>
        public static void WriteAllBytesSafely(string path, byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temporaryPath = path + ".tmp";
            File.WriteAllBytes(temporaryPath, bytes ?? new byte[0]);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(temporaryPath, path);
        }

        public static void TryDeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException)
            {
                // A file in use stays; the registry no longer lists it, so it is not read again.
            }
        }

        #endregion
    }
}
