// Stand-in for the FullSerializer library: fsJsonPrinter, fsData to JSON text (compressed or indented).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DRATEREX.Deploy.FullSerializer
{
    public static class fsJsonPrinter
    {
        /// <summary>JSON text with new lines and indentation.</summary>
        public static string PrettyJson(fsData data)
        {
            var sb = new StringBuilder();
            Build(sb, data, 0, true);
            return sb.ToString();
        }

        /// <summary>JSON text without white space.</summary>
        public static string CompressedJson(fsData data)
        {
            var sb = new StringBuilder();
            Build(sb, data, 0, false);
            return sb.ToString();
        }

        private static void Indent(StringBuilder sb, int depth)
        {
            sb.Append('\n');
            sb.Append(' ', depth * 4);
        }

        private static void Build(StringBuilder sb, fsData data, int depth, bool pretty)
        {
            switch (data.Type)
            {
                case fsDataType.Null:
                    sb.Append("null");
                    break;
                case fsDataType.Boolean:
                    sb.Append(data.AsBool ? "true" : "false");
                    break;
                case fsDataType.Int64:
                    sb.Append(data.AsInt64.ToString(CultureInfo.InvariantCulture));
                    break;
                case fsDataType.Double:
                    sb.Append(FormatDouble(data.AsDouble));
                    break;
                case fsDataType.String:
                    AppendString(sb, data.AsString);
                    break;
                case fsDataType.Array:
                    List<fsData> list = data.AsList;
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        if (pretty) Indent(sb, depth + 1);
                        Build(sb, list[i], depth + 1, pretty);
                    }
                    if (pretty && list.Count > 0) Indent(sb, depth);
                    sb.Append(']');
                    break;
                case fsDataType.Object:
                    Dictionary<string, fsData> dict = data.AsDictionary;
                    sb.Append('{');
                    bool first = true;
                    foreach (var pair in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        if (pretty) Indent(sb, depth + 1);
                        AppendString(sb, pair.Key);
                        sb.Append(pretty ? ": " : ":");
                        Build(sb, pair.Value, depth + 1, pretty);
                    }
                    if (pretty && dict.Count > 0) Indent(sb, depth);
                    sb.Append('}');
                    break;
            }
        }

        private static string FormatDouble(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value)) return "null";
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            // Keeps a decimal point, so the value reads back as a double and not an integer.
            if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0) text += ".0";
            return text;
        }

        private static void AppendString(StringBuilder sb, string text)
        {
            sb.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
