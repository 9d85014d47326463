using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
	/// <summary>
	/// Information about an assignment of configurator attributes and attribute definitions after the creation update process.
	/// </summary>
	[DataContract]
	public class ConfiguratorAttributeValueAssignmentInfo
	{
		#region properties
		/// <summary>
		/// The original attribute name.
		/// </summary>
		[DataMember]
		public string AttributeName
		{
			get;
			set;
		}

		/// <summary>
		/// The attribute name of the attribute definition.
		/// </summary>
		[DataMember]
		public string ValueFromAttributeDefinition
		{
			get;
			set;
		}

		/// <summary>
		/// The attribute value of the configurator.
		/// </summary>
		[DataMember]
		public string ValueFromConfigurator
		{
			get;
			set;
		}

		#endregion properties

		/// <summary>
		/// Shown as "configurator value =&gt; definition value", for example "red =&gt; Red".
		/// </summary>
		public override string ToString()
		{
			return ValueFromConfigurator + " => " + ValueFromAttributeDefinition;
		}

	}
}
