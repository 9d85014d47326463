using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway
{
	using System.Collections.Generic;

	/// <summary>
	/// A list of attributes
	/// </summary>
	/// <seealso cref="System.Collections.Generic.List&lt;CrmDataAttribute&gt;" />
	[DataContract]
	public class CrmDataAttributes : List<CrmDataAttribute>
	{
	}

	/// <summary>
	/// Holds the name and the value and the value type of a CRM attribute
	/// </summary>
	[DataContract]
	public class CrmDataAttribute
	{
		#region Properties

		/// <summary>
		/// Gets or sets tbe name.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[DataMember]
		public object Value { get; set; }

		#endregion Properties
	}
}
