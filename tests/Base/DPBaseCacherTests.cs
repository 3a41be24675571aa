/*
 * Tests of the file cache. The first test writes a file and reads it back through a callback; a
 * name that was never written gives false. The second test checks pruning of stale entries.
 * Last-use dates live in a registry saved as JSON in PlayerPrefs: module name, then file name,
 * then a round-trip date string. The test edits that registry by hand, so it depends on that
 * shape. It then shows that Initialize drops entries over 14 days old, together with their files.
 */
using System;
using System.IO;
using DRATEREX.Base.Caching;
using DRATEREX.Base.Caching.Services;
using DRATEREX.Base.Utils;
using DRATEREX.Deploy.FullSerializer;
using UnityEngine;
using Xunit;

namespace Tests.Base
{
    /// <summary>J2: the cache keeps files and forgets those unused for more than 14 days.</summary>
    [Collection("Engine")]
    public class DPBaseCacherTests
    {
        [Fact]
        public void CachedFileIsReadBack()
        {
            BaseTestSupport.ResetWorld();
            DPBaseCacher.Instance.Initialize();

            // Initialize comes first here, so this write and the reads below go through a cache
            // that has already loaded its registry from prefs.
            DPBaseCacher.Instance.WriteToCache("DPIAP", "item.png", new byte[] { 1, 2, 3 });

            byte[] read = null;
            Assert.True(DPBaseCacher.Instance.ReadFromCache("DPIAP", "item.png", bytes => read = bytes));
            Assert.Equal(new byte[] { 1, 2, 3 }, read);
            Assert.False(DPBaseCacher.Instance.ReadFromCache("DPIAP", "missing.png", bytes => { }));
        }

        [Fact]
        public void EntriesOlderThanFourteenDaysAreRemovedWithTheirFiles()
        {
            BaseTestSupport.ResetWorld();
            DPBaseCacher.Instance.WriteToCache("DPIAP", "old.png", new byte[] { 1 });
            DPBaseCacher.Instance.WriteToCache("DPIAP", "recent.png", new byte[] { 2 });

            // The registry in prefs says old.png was last used 15 days ago, recent.png 13 days ago.
            string key = typeof(DPBaseCacherRegistry).ToString();
            // The key is the registry type's full name, and the top-level dictionary is keyed by
            // module, so this edit depends on that JSON layout.
            fsData registry = fsJsonParser.Parse(PlayerPrefs.GetString(key));
            var files = registry.AsDictionary["DPIAP"].AsDictionary;
            // Fifteen days is past the 14-day limit and thirteen is not, so exactly one entry
            // should go. The "o" format keeps the date round-trippable for the parser.
            files["old.png"] = new fsData(DateTime.Now.AddDays(-15).ToString("o"));
            files["recent.png"] = new fsData(DateTime.Now.AddDays(-13).ToString("o"));
            PlayerPrefs.SetString(key, fsJsonPrinter.PrettyJson(registry));

            // The pruning happens here: Initialize reads the edited registry and removes old.png
            // from memory, from disk and from the saved registry.
            DPBaseCacher.Instance.Initialize();

            Assert.False(DPBaseCacher.Instance.IsCached("DPIAP", "old.png"));
            Assert.False(File.Exists(DPBaseFileUtils.GetCacheFilePath("DPIAP", "old.png")));
            Assert.True(DPBaseCacher.Instance.IsCached("DPIAP", "recent.png"));
            // The stale name is also gone from the saved JSON, so the pruning is persisted and not
            // only applied in memory.
            Assert.DoesNotContain("old.png", PlayerPrefs.GetString(key));
        }
    }
}
