// Stand-in for SQL Server's xml type methods: TSqlRewriter turns x.nodes('path') AS R(c) into a json_each over
// xml_nodes(x, 'path') (each node as its own XML text, an attribute or text node as an element holding its value),
// and c.value('path', 'type') into xml_value(c, 'path', 'type'); FOR XML AUTO writes its values with xml_escape.
// Registered on every opened SqlConnection.
using System.Globalization;
using System.Text.Json;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    internal static class SqlXmlMethods
    {
        internal static void Register(SqliteConnection connection)
        {
            connection.CreateFunction("xml_nodes", (string xml, string path) => Nodes(xml, path), isDeterministic: true);
            connection.CreateFunction("xml_value", (string node, string path, string type) => Value(node, path, type), isDeterministic: true);
            connection.CreateFunction("xml_escape", (string text) => System.Security.SecurityElement.Escape(text), isDeterministic: true);
        }

        // A fragment may have several top-level elements; it is read under one wrapper, so '/x' starts at the wrapper.
        private static string Nodes(string xml, string path)
        {
            if (xml == null) return null;
            if (xml.StartsWith("<?xml", StringComparison.Ordinal)) xml = xml.Substring(xml.IndexOf("?>", StringComparison.Ordinal) + 2);
            var root = XElement.Parse("<standin_xml>" + xml + "</standin_xml>");
            var relative = path.StartsWith("/", StringComparison.Ordinal) && !path.StartsWith("//", StringComparison.Ordinal) ? path.Substring(1) : path;
            var nodes = ((IEnumerable<object>)root.XPathEvaluate(relative)).Select(node => node switch
            {
                XElement element => element.ToString(SaveOptions.DisableFormatting),
                XAttribute attribute => new XElement(attribute.Name.LocalName, attribute.Value).ToString(SaveOptions.DisableFormatting),
                _ => new XElement("text", ((XText)node).Value).ToString(SaveOptions.DisableFormatting)
            });
            return JsonSerializer.Serialize(nodes);
        }

        private static object Value(string node, string path, string type)
        {
            if (node == null) return null;
            var result = XElement.Parse(node).XPathEvaluate(path);
            string text = result is IEnumerable<object> found
                ? found.FirstOrDefault() switch { XElement e => e.Value, XAttribute a => a.Value, XText x => x.Value, _ => null }
                : Convert.ToString(result, CultureInfo.InvariantCulture);
            if (text == null) return null;
            var baseType = type.Split('(')[0].Trim().ToLowerInvariant();
            return baseType switch
            {
                "uniqueidentifier" => Guid.Parse(text).ToString().ToUpperInvariant(),
                "int" or "bigint" or "smallint" or "tinyint" => long.Parse(text, CultureInfo.InvariantCulture),
                "bit" => text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : 0L,
                "float" or "real" or "decimal" or "numeric" or "money" => double.Parse(text, CultureInfo.InvariantCulture),
                _ => text
            };
        }
    }
}
