/*
 * Serializable record naming an element by internal ID, element ID and description; it only
 * carries data.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region Datenklasse für Info

	[DataContract]
	public class UnusedInfo
	{
		[DataMember]
		public Guid InternalElementID { get; set; }
		[DataMember]
		public string ElementID { get; set; }
		[DataMember]
		public string Description { get; set; }
    }
    #endregion
}
