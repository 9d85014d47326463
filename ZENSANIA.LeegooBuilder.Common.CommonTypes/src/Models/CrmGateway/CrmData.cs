using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway
{
	using System;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
	using ZENSANIA.DataTransfer.DTO.Releaser;

	/// <summary>
	/// Holds the CRM data and version
	/// </summary>
	[DataContract]
	public class CrmData
	{
		#region Constructors

		/// <summary>
		/// Values starts as an empty tree, so callers can add nodes without a null check.
		/// </summary>
		public CrmData(CrmSystem crmSystem, ModuleVersion version)
		{
			CrmSystem = crmSystem;
			Version = version;
			Values = new ();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CrmData"/> class.
		/// </summary>
		/// <param name="crmSystem">The CRM system.</param>
		/// <param name="version">The version.</param>
		[Obsolete("Use ModuleVersion() as second parameter")]
		public CrmData(CrmSystem crmSystem, System.Version version)
		{
			CrmSystem = crmSystem;
			Version = new(version);
			Values = new();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets tbe CRM system.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[DataMember]
		public CrmSystem CrmSystem { get; set; }

		/// <summary>
		/// Gets or sets tbe version.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[DataMember]
		public ModuleVersion Version { get; set; }

		/// <summary>
		/// Values
		/// </summary>
		[DataMember]
		public TreeStructure<CrmDataNode> Values { get; set; }
		#endregion Properties
	}
}
