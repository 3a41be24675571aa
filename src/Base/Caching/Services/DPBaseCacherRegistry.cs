/*
 * Keeps a persistent record of file names, grouped by cache key, with the local time each name was
 * last registered, stored as JSON in PlayerPrefs through FullSerializer. A static helper formats
 * log output for plain messages, lists and nested collections, and builds that text only when
 * DPLogger is enabled. The registry is a lazily created singleton: callers load it, change entries
 * in memory (which clears IsRegistrySaved), and must call SaveRegistry to write them back.
 * ClearOutdatedEntries drops entries older than a fixed cutoff and reports what it removed.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Deploy.FullSerializer;
using UnityEngine;

namespace DRATEREX.Base.Caching.Services
{
	public static class DPBaseCacherLogHelper
    {
        /// <summary>
        /// Built once; the color tags are Unity rich-text markup, so the tag shows cyan in the
        /// console.
        /// </summary>
        private static readonly string cacherLogName = string.Format("<color=cyan>{0}</color>", typeof(DPBaseCacher).Name);

        public static void Log(string message)
        {
			DPLogger.Log(cacherLogName, string.Format("{0}\n", message));
		}

		/// <summary>
		/// Output is a header "message (count)" then one tab-indented line per item, e.g. "Saved
		/// (2)", "\t-&gt; a", "\t-&gt; b"; list must be non-null when logging is enabled.
		/// </summary>
		public static void Log(string message, List<string> list)
		{
			if (DPLogger.IsEnabled)
			{
				var sb = new System.Text.StringBuilder();
				sb.Append(string.Format("{0} ({1})", message, list.Count));

				foreach (var item in list)
				{
					sb.AppendLine();
					sb.Append(string.Format("\t-> {0}", item));
				}

				sb.AppendLine();

				DPLogger.Log(cacherLogName, sb.ToString());
			}
		}
        
		/// <summary>
		/// The header count is the number of keys, not files; each key line starts with
		/// "&gt;&gt;&gt;" and its file names follow it.
		/// </summary>
		public static void Log(string message, Dictionary<string, List<string>> dictionary)
		{
			if (DPLogger.IsEnabled)
			{
				var sb = new System.Text.StringBuilder();
				sb.Append(string.Format("{0} ({1})", message, dictionary.Keys.Count));

				foreach (var pair in dictionary)
				{
					sb.AppendLine();
					sb.Append(string.Format(">>> {0}", pair.Key));
					foreach (var listPair in pair.Value)
					{
						sb.AppendLine();
						sb.Append(string.Format("\t-> {0}", listPair));
					}
				}

				sb.AppendLine();

				DPLogger.Log(cacherLogName, sb.ToString());
			}
		}

		/// <summary>
		/// Same layout as the list-dictionary overload, but each file line also shows its stored
		/// timestamp after a tab.
		/// </summary>
		public static void Log(string message, Dictionary<string, Dictionary<string, DateTime>> collection)
		{
			if (DPLogger.IsEnabled)
			{
				var sb = new System.Text.StringBuilder();
				sb.Append(string.Format("{0} ({1})", message, collection.Keys.Count));

				foreach (var pair in collection)
				{
					sb.AppendLine();
					sb.Append(string.Format(">>> {0}", pair.Key));
					foreach (var dictPair in pair.Value)
					{
						sb.AppendLine();
						sb.Append(string.Format("\t-> {0}\t {1}", dictPair.Key, dictPair.Value));
					}
				}

				sb.AppendLine();

				DPLogger.Log(cacherLogName, sb.ToString());
			}
		}
    }

	public class DPBaseCacherRegistry
	{
		/// <summary>
		/// Created on first access to Instance; the private constructor keeps this the only way to
		/// get a registry.
		/// </summary>
		static DPBaseCacherRegistry instance;
		public static DPBaseCacherRegistry Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DPBaseCacherRegistry();
				}

				return instance;
			}
		}

		private fsSerializer fullSerializer;
		/// <summary>
		/// Maps cache key to a map of file name to the time of its last UpdateEntry.
		/// </summary>
		private Dictionary<string, Dictionary<string, DateTime>> registryCollection;
		/// <summary>
		/// Fixed at construction as 14 days before the instance was created and never recomputed,
		/// so a long session keeps the same cutoff.
		/// </summary>
		private DateTime dateOutdated;

		/// <summary>
		/// Starts true because a fresh registry holds nothing unsaved; every change that alters
		/// entries sets it false.
		/// </summary>
		private bool isRegistrySaved = true;
		public bool IsRegistrySaved { get { return isRegistrySaved; } }

		private DPBaseCacherRegistry()
		{
			fullSerializer = new fsSerializer();
			registryCollection = new Dictionary<string, Dictionary<string, DateTime>>();
			dateOutdated = DateTime.Now.AddDays(-14);
		}

		/// <summary>
		/// The PlayerPrefs key is the full type name, so all code shares one stored registry.
		/// </summary>
		private string GetPrefsKey()
		{
			return typeof(DPBaseCacherRegistry).ToString();
		}

		#region Erase
		/// <summary>
		/// Clears both the in-memory map and the stored copy; the saved flag is left to the caller.
		/// </summary>
		private void EraseRegistry()
		{
			DPBaseCacherLogHelper.Log("Erasing registry");

			registryCollection = new Dictionary<string, Dictionary<string, DateTime>>();

			PlayerPrefs.DeleteKey(GetPrefsKey());
		}

		/// <summary>
		/// Erases the registry key.
		/// Note: It does not get written into prefs until you call SaveRegistry!
		/// </summary>
		/// <param name="key">Key.</param>
		public void EraseRegistryKey(string key)
		{
			registryCollection.Remove(key);
		}
		#endregion

		#region Load/Save
		/// <summary>
		/// Returns false when nothing is stored (memory untouched) and when parsing or
		/// deserializing fails; in the latter case both copies are erased and the flag is cleared,
		/// so a later save writes an empty registry.
		/// </summary>
		public bool LoadRegistry()
		{
			DPBaseCacherLogHelper.Log("Trying to load registry from prefs");
			
			bool success = false;

			if (PlayerPrefs.HasKey(GetPrefsKey()))
			{
				var prefs = PlayerPrefs.GetString(GetPrefsKey());

				fsData data = null;
				var result = fsResult.Success;

				// The += operator merges results, so Succeeded is false if either the parse or the
				// deserialize step failed.
				result += fsJsonParser.Parse(prefs, out data);

				result += fullSerializer.TryDeserialize(data, ref registryCollection);

				success = result.Succeeded;

				if (success)
				{
					DPBaseCacherLogHelper.Log("Registry loaded", registryCollection);
				}
				else
				{
					DPBaseCacherLogHelper.Log("Loading registry failed");
					EraseRegistry();
					isRegistrySaved = false;
				}
			}
			
			return success;
		}

		public bool SaveRegistry()
		{
			DPBaseCacherLogHelper.Log("Saving registry", registryCollection);

			var success = false;

			fsData data = null;
			// If serialization fails the method returns false and leaves PlayerPrefs and the saved
			// flag as they were.
			var fsResult = fullSerializer.TrySerialize(registryCollection, out data);

			if (fsResult.Succeeded)
			{
				var prefs = fsJsonPrinter.PrettyJson(data);
				PlayerPrefs.SetString(GetPrefsKey(), prefs);
				// PlayerPrefs.Save flushes the preference to disk right away instead of waiting
				// for application exit.
				PlayerPrefs.Save();
				isRegistrySaved = true;
				success = true;
			}
			
			return success;
		}
		#endregion

		#region Entry operations
		/// <summary>
		/// A known file name just gets its timestamp refreshed; an unknown key gets a new group
		/// holding this one file.
		/// </summary>
		public void UpdateEntry(string cacheKey, string fileName)
		{
			DPBaseCacherLogHelper.Log("Updating registry.\n Cache key: " + cacheKey + "\n File name: " + fileName);

			Dictionary<string, DateTime> dictionary;
			if (registryCollection.TryGetValue(cacheKey, out dictionary))
			{
				dictionary[fileName] = DateTime.Now;
			}
			else
			{
				registryCollection.Add(cacheKey, new Dictionary<string, DateTime>() { { fileName, DateTime.Now } });
			}

			isRegistrySaved = false;
		}

		/// <summary>
		/// A new key with an empty list still adds an empty group, and the flag is cleared even if
		/// no name was given.
		/// </summary>
		public void UpdateEntry(string cacheKey, List<string> fileNames)
		{
			DPBaseCacherLogHelper.Log("Updating registry.\n Cache key: " + cacheKey + "\n File names: ", fileNames); 

			Dictionary<string, DateTime> dictionary;
			if (!registryCollection.TryGetValue(cacheKey, out dictionary))
			{
				dictionary = new Dictionary<string, DateTime>();
				registryCollection.Add(cacheKey, dictionary);
			}


			foreach (var item in fileNames)
			{
				dictionary[item] = DateTime.Now;
			}
				
			isRegistrySaved = false;
		}

		public void UpdateEntry(Dictionary<string, List<string>> entries)
		{
			foreach (var entry in entries)
			{
				UpdateEntry(entry.Key, entry.Value);
			}
		}

		/// <summary>
		/// Only marks the registry unsaved when the key existed; removing a group's last file drops
		/// the key so no empty groups remain.
		/// </summary>
		public void RemoveEntry(string cacheKey, string fileName)
		{
			DPBaseCacherLogHelper.Log("Removing from registry.\n Cache key: " + cacheKey + "\n File name: " + fileName);

			Dictionary<string, DateTime> dictionary;
			if (registryCollection.TryGetValue(cacheKey, out dictionary))
			{
				dictionary.Remove(fileName);
				if (dictionary.Count == 0)
				{
					registryCollection.Remove(cacheKey);
				}
				isRegistrySaved = false;
			}
		}

		public void RemoveEntry(string cacheKey, List<string> fileNames)
		{
			DPBaseCacherLogHelper.Log("Removing from registry.\n Cache key: " + cacheKey + "\n File names: ", fileNames);

			Dictionary<string, DateTime> dictionary;
			if (registryCollection.TryGetValue(cacheKey, out dictionary))
			{
				foreach (var item in fileNames)
				{
					dictionary.Remove(item);
				}
				if (dictionary.Count == 0)
				{
					registryCollection.Remove(cacheKey);
				}
				isRegistrySaved = false;
			}
		}

		public void RemoveEntry(Dictionary<string, List<string>> entries)
		{
			foreach (var entry in entries)
			{
				RemoveEntry(entry.Key, entry.Value);
			}
		}

		public bool IsEntryRegistered(string cacheKey, string fileName)
		{
			var isRegistered = false;

			Dictionary<string, DateTime> dictionary;
			if (registryCollection.TryGetValue(cacheKey, out dictionary))
			{
				isRegistered = dictionary.ContainsKey(fileName);
			}

			return isRegistered;
		}

		/// <summary>
		/// True only if the key exists and every name is present. With {a,b} stored, asking for
		/// [a,c] gives false and [c]; an unknown key gives false with all names copied; an empty
		/// list gives true for a known key but false for an unknown one.
		/// </summary>
		public bool IsEntryRegistered(string cacheKey, List<string> fileNames, out List<string> notRegisteredFileNames)
		{
			var isRegistered = false;
			notRegisteredFileNames = new List<string>();

			Dictionary<string, DateTime> dictionary;
			if (registryCollection.TryGetValue(cacheKey, out dictionary))
			{
				foreach (var item in fileNames)
				{
					if (!dictionary.ContainsKey(item))
					{
						notRegisteredFileNames.Add(item);
					}
				}

				isRegistered = notRegisteredFileNames.Count == 0;
			}
			else
			{
				notRegisteredFileNames = new List<string>(fileNames);
			}

			return isRegistered;
		}

		/// <summary>
		/// Each failing key gets its own copy of the missing names; an empty input returns true.
		/// </summary>
		public bool IsEntryRegistered(Dictionary<string, List<string>> entries, out Dictionary<string, List<string>> notRegisteredEntries)
		{
			notRegisteredEntries = new Dictionary<string, List<string>>();
			List<string> notRegisteredFileNames;

			foreach (var entry in entries)
			{
				if (!IsEntryRegistered(entry.Key, entry.Value, out notRegisteredFileNames))
				{
					notRegisteredEntries.Add(entry.Key, new List<string>(notRegisteredFileNames));
				}

			}

			return notRegisteredEntries.Count == 0;
		}

		/// <summary>
		/// Works in two phases because a Dictionary cannot be changed while it is enumerated:
		/// outdated names are collected per key and removed after that key's scan, and emptied keys
		/// are removed after the outer loop. The shared name list is cleared after each key that
		/// had removals.
		/// </summary>
		public void ClearOutdatedEntries(out Dictionary<string, List<string>> removedOutdatedEntries)
		{
			DPBaseCacherLogHelper.Log("Trying to remove outdated entries from registry");

			removedOutdatedEntries = new Dictionary<string, List<string>>();

			var collectionCacheKeysToRemove = new List<string>();
			var dictionaryFileNamesToRemove = new List<string>();
			foreach (var paar in registryCollection)
			{
				var registeredFileNames = paar.Value;

				foreach (var innerPaar in registeredFileNames)
				{
					if (AssertDateOutdated(innerPaar.Value))
					{
						dictionaryFileNamesToRemove.Add(innerPaar.Key);
					}
				}

				if (dictionaryFileNamesToRemove.Count > 0)
				{
					removedOutdatedEntries.Add(paar.Key, new List<string>(dictionaryFileNamesToRemove));

					foreach (var item in dictionaryFileNamesToRemove)
					{
						registeredFileNames.Remove(item);
					}

					if (registeredFileNames.Count == 0)
					{
						collectionCacheKeysToRemove.Add(paar.Key);
					}

					if (isRegistrySaved)
					{
						isRegistrySaved = false;
					}

					dictionaryFileNamesToRemove.Clear();
				}
			}

			foreach (var item in collectionCacheKeysToRemove)
			{
				registryCollection.Remove(item);
			}

			DPBaseCacherLogHelper.Log("Removed outdated entries", removedOutdatedEntries);
		}

		/// <summary>
		/// Returns whether the given date is older than dateOutdated.
		/// </summary>
		/// <remarks>Returns true if the given date is older than dateOutdated, otherwise false.</remarks>
		/// <param name="date">Date.</param>
		private bool AssertDateOutdated(DateTime date)
		{
			// Strictly earlier than the cutoff; a timestamp equal to it is kept.
			return DateTime.Compare(date, dateOutdated) < 0;
		}
		#endregion

		/// <summary>
		/// Returns a new list, so callers can change it without touching the registry.
		/// </summary>
		public List<string> GetRegisteredCacheKeys()
		{
			var list = new List<string>();

			foreach (var pair in registryCollection)
			{
				list.Add(pair.Key);
			}

			return list;
		}

		/// <summary>
		/// An unknown cache key yields an empty list rather than null.
		/// </summary>
		public List<string> GetRegisteredFileNames(string cacheKey)
		{
			var list = new List<string>();

			Dictionary<string, DateTime> fileNames;
			if (registryCollection.TryGetValue(cacheKey, out fileNames))
			{
				foreach (var pair in fileNames)
				{
					list.Add(pair.Key);
				}
			}

			return list;
		}
	}
}
