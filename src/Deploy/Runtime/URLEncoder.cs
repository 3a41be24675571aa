/*
 * Holds string key/value pairs and converts them to and from URL-encoded text such as
 * "a=1&b=x%20y". Load parses text into the dictionary and unescapes the values. ToString rebuilds
 * the text from the current pairs, escaping values but not keys.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Deploy.Runtime
{
	public class URLEncoder
	{
		private Dictionary<string, string> dictionary;
		
		private bool first = true;
		private string fileText = string.Empty;
		
		public URLEncoder()
		{
			dictionary = new Dictionary<string, string>();
		}
		
		public void Set(string key, string val)
		{
			dictionary [key] = val;
		}
		

		public bool TryGetValue (string key, out string val)
		{
			return dictionary.TryGetValue(key, out val);
		}

		public bool Load(string data)
		{
			// Null or empty input succeeds and leaves the existing pairs as they are.
			if (string.IsNullOrEmpty(data)) return true;
			// Each piece must hold exactly one '=' and a non-empty key. One malformed piece clears
			// every pair, including pairs from earlier calls, and returns false; for example
			// "a=1&b" fails at "b".
			string[] parms = data.Split('&');
			foreach (string p in parms)
			{
				string[] line = p.Split('=');
				if (line.Length != 2)
				{
					Debug.LogError("Url encoded data malformed @ " + p);
					dictionary.Clear();
					return false;
				}
				if (line[0].Length == 0)
				{
					Debug.LogError("Url encoded data malformed @ " + p);
					dictionary.Clear();
					return false;
				}
				
				line[1] = WWW.UnEscapeURL(line[1]);
				// A repeated key overwrites its earlier value. Keys are stored without unescaping.
				dictionary[line[0]] = line[1];
			}
			return true;
		}

		public void SetFromDictionary(Dictionary<string, string> _dictionary)
		{
			dictionary = new Dictionary<string, string>(_dictionary);
		}
		
		public Dictionary<string, string> ToDictionary()
		{
			return new Dictionary<string, string>(dictionary);
		}

		public override string ToString ()
		{
			// Reset because fileText and first are instance fields that every ToString call
			// reuses.
			fileText = string.Empty;
			first = true;
			foreach (KeyValuePair<string,string> pair in dictionary) 
			{
				AddToFileText (pair.Key, pair.Value);
			}
			return fileText;
		}

		private void AddToFileText (string key, string val)
		{
			// Puts '&' before every pair except the first; pair order follows the dictionary's
			// enumeration.
			fileText += !first ? "&" : string.Empty;
			fileText += key + "=" + WWW.EscapeURL(val);
			first = false;
		}
	}
}
