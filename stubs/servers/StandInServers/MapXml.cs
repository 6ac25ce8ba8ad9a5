// Part of the stand-in servers (stubs/servers/StandInServers): reads and writes the Map/Entry XML the
// seal services exchange with the client (BrimeTor.Token.Map read through ObjectXMLSerializer:
// <Map><Entry><key>value</key>...</Entry></Map>). Request maps may carry element names the client
// writes as "<ccustid#>", which are not XML names, so they are read with a pattern, not a parser.
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace StandInServers
{
    public static class MapXml
    {
        public static string Write(IEnumerable<KeyValuePair<string, string>> entries)
        {
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Map><Entry>");
            foreach (var e in entries)
            {
                sb.Append('<').Append(e.Key).Append('>').Append(SecurityElement.Escape(e.Value ?? ""))
                  .Append("</").Append(e.Key).Append('>');
            }
            return sb.Append("</Entry></Map>").ToString();
        }

        public static string Write(params string[] keyValues)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                list.Add(new KeyValuePair<string, string>(keyValues[i], keyValues[i + 1]));
            }
            return Write(list);
        }

        /// <summary>The text of the first element named name (with or without a trailing '#'), or null.</summary>
        public static string Value(string xml, string name)
        {
            if (xml == null)
            {
                return null;
            }
            Match m = Regex.Match(xml, "<" + Regex.Escape(name) + "#?>(.*?)</" + Regex.Escape(name) + "#?>", RegexOptions.Singleline);
            if (!m.Success)
            {
                return null;
            }
            return m.Groups[1].Value.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"")
                .Replace("&apos;", "'").Replace("&amp;", "&");
        }
    }
}
