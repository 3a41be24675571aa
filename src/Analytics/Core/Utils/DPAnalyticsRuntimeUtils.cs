/*
 * Serializes string-keyed dictionaries in two ways: DictionaryToString gives a loose form for log
 * lines, and DictionaryToJSON gives JSON text for the Sensors Data platform. DictionaryToJSON
 * writes each key through AppendString and each value through AppendValue. AppendValue picks a
 * JSON form by runtime type and recurses into enumerables, and it sends every piece of text
 * through AppendString, so quoting and escaping happen in one place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DRATEREX.Analytics.Core.Utils
{
    /// <summary>
    /// Turns event parameters into text for the log and into the JSON the Sensors Data platform
    /// takes.
    /// </summary>
    public static class DPAnalyticsRuntimeUtils
    {
        /// <summary>
        /// "{key: value, key2: value2}", or an empty string for a null or empty dictionary.
        /// </summary>
        public static string DictionaryToString(Dictionary<string, string> parameters)
        {
            // Unlike DictionaryToJSON, an empty dictionary also yields an empty string here rather
            // than "{}".
            if (parameters == null || parameters.Count == 0)
            {
                return string.Empty;
            }

            var builder = new StringBuilder("{");
            // The flag puts a separator before every pair except the first, so no trailing comma
            // is left.
            bool first = true;
            foreach (var pair in parameters)
            {
                if (!first) builder.Append(", ");
                // Keys and values go in as is, without quotes or escaping, for example {level: 3,
                // mode: hard}, which is meant for reading and not for parsing.
                builder.Append(pair.Key).Append(": ").Append(pair.Value);
                first = false;
            }
            return builder.Append("}").ToString();
        }

        /// <summary>
        /// A JSON object of the parameters, or null for a null dictionary. Strings, numbers,
        /// booleans and lists/arrays of them are written as such; anything else as its text.
        /// </summary>
        public static string DictionaryToJSON<T>(Dictionary<string, T> parameters)
        {
            // Null gives null, while an empty dictionary still gives "{}".
            if (parameters == null)
            {
                return null;
            }

            var builder = new StringBuilder("{");
            bool first = true;
            foreach (var pair in parameters)
            {
                if (!first) builder.Append(",");
                // Keys always go through AppendString, so they come out quoted and escaped.
                AppendString(builder, pair.Key);
                builder.Append(":");
                // The value is handled as an object, so its JSON form depends on its runtime type
                // and not on T.
                AppendValue(builder, pair.Value);
                first = false;
            }
            return builder.Append("}").ToString();
        }

        private static void AppendValue(StringBuilder builder, object value)
        {
            if (value == null)
            {
                // A null value becomes the JSON literal, for example {"a":null}.
                builder.Append("null");
            }
            else if (value is string)
            {
                // Strings are tested before IEnumerable, since a string is also enumerable and
                // would otherwise become an array of characters, "ab" turning into ["a","b"].
                AppendString(builder, (string)value);
            }
            else if (value is bool)
            {
                // Written in lowercase because JSON needs it, while bool.ToString would give
                // "True".
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is int || value is long || value is short || value is byte || value is float || value is double || value is decimal)
            {
                // The invariant culture keeps 1.5 as "1.5" in cultures that use a decimal comma.
                // Number types not listed above, such as uint or ulong, fall through to the last
                // branch and are written as quoted text.
                builder.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value is IEnumerable)
            {
                // Lists, arrays and any other enumerable, dictionaries included, become a JSON
                // array, and each item is recursed into, so nested lists stay nested.
                builder.Append("[");
                bool first = true;
                foreach (var item in (IEnumerable)value)
                {
                    if (!first) builder.Append(",");
                    AppendValue(builder, item);
                    first = false;
                }
                builder.Append("]");
            }
            else
            {
                // Anything else, such as an enum or a dictionary entry, is written as its quoted
                // ToString text.
                AppendString(builder, value.ToString());
            }
        }

        private static void AppendString(StringBuilder builder, string text)
        {
            builder.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else builder.Append(c);
                        break;
                }
            }
            // The closing quote pairs with the one opened above, so even an empty string comes out
            // as "".
            builder.Append('"');
        }
    }
}
