using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Reflection access to entity members, value conversion and the XML id lists handed to SQL.
	/// </summary>
	public static class CoreHelper
	{
		private const BindingFlags MemberFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static object GetFieldValue(object item, string fieldName)
		{
			var field = item.GetType().GetField(fieldName, MemberFlags);
			if (field == null)
				throw new ArgumentException($"{item.GetType().Name} has no field {fieldName}.", nameof(fieldName));
			return field.GetValue(item);
		}

		public static object GetValue(object item, string propertyName)
		{
			var property = item.GetType().GetProperty(propertyName, MemberFlags);
			if (property == null)
				throw new ArgumentException($"{item.GetType().Name} has no property {propertyName}.", nameof(propertyName));
			return property.GetValue(item);
		}

		public static void SetValue(object item, string propertyName, object value, object[] index)
		{
			var property = item.GetType().GetProperty(propertyName, MemberFlags);
			if (property == null)
				throw new ArgumentException($"{item.GetType().Name} has no property {propertyName}.", nameof(propertyName));
			// Text, as a change set carries its values (ToString, so the current culture), is parsed to the property's type.
			if (value is string text && !property.PropertyType.IsAssignableFrom(typeof(string)))
				value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromString(null, CultureInfo.CurrentCulture, text);
			property.SetValue(item, value, index);
		}

		/// <summary>
		/// Converts a value to T; null gives default(T).
		/// </summary>
		public static T ChangeType<T>(object value)
		{
			if (value == null || value is DBNull)
				return default;
			if (value is T typed)
				return typed;
			var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (target.IsEnum)
				return (T)Enum.ToObject(target, value);
			if (target == typeof(Guid))
				return (T)(object)Guid.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
			return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The column sizes (DatabaseFieldSize) of the properties by name; null where none is given.
		/// </summary>
		public static Dictionary<string, int?> GetFieldMaxLength(IEnumerable<PropertyInfo> properties)
		{
			var result = new Dictionary<string, int?>();
			foreach (var property in properties)
				result[property.Name] = property.GetCustomAttribute<DatabaseFieldSizeAttribute>(true)?.Size;
			return result;
		}

		/// <summary>
		/// The values as XML for SQL: attribute based one root with an element per value
		/// (&lt;vs&gt;&lt;v a="..."/&gt;&lt;/vs&gt;), else one fragment per value
		/// (&lt;Values&gt;&lt;Value&gt;...&lt;/Value&gt;&lt;/Values&gt;).
		/// </summary>
		public static string GetXMLFragment<T>(IEnumerable<T> values, bool attributeBased, string elementName = "v", string attributeName = "a")
		{
			var xml = new StringBuilder();
			var listName = elementName + "s";
			if (attributeBased)
				xml.Append('<').Append(listName).Append('>');
			foreach (var value in values ?? Enumerable.Empty<T>())
			{
				var text = XmlEscape(Convert.ToString(value, CultureInfo.InvariantCulture));
				if (attributeBased)
					xml.Append('<').Append(elementName).Append(' ').Append(attributeName).Append("=\"").Append(text).Append("\"/>");
				else
					xml.Append('<').Append(listName).Append("><").Append(elementName).Append('>').Append(text)
						.Append("</").Append(elementName).Append("></").Append(listName).Append('>');
			}
			if (attributeBased)
				xml.Append("</").Append(listName).Append('>');
			return xml.ToString();
		}

		/// <summary>
		/// True when the first element of the fragment carries its value in attributes.
		/// </summary>
		public static bool IsAttributeBasedXMLFragment(string xml)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return false;
			using (var reader = XmlReader.Create(new global::System.IO.StringReader(xml), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element && reader.HasAttributes)
						return true;
					if (reader.NodeType == XmlNodeType.Text)
						return false;
				}
			}
			return false;
		}

		private static string XmlEscape(string text)
		{
			return text?.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
		}
	}
}
