using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway
{
	/// <summary>
	/// Holds the name and the value and the value type of a CRM attribute
	/// </summary>
	[DataContract]
	public class CrmDataNode
	{
		#region Properties

		/// <summary>
		/// Gets or sets the name.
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

		/// <summary>
		/// A Type value is not a plain data contract type, so serializing this member may need
		/// extra known types or surrogate handling.
		/// </summary>
		[DataMember]
		public Type DataType { get; set; }

		/// <summary>
		/// May be null; no constructor here creates the list.
		/// </summary>
		[DataMember]
		public CrmDataAttributes Attributes { get; set; }

		#endregion Properties
	}
}
