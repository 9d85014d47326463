/*
 * Data contract holding a record count and a long filter row number, with no logic of its own.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	[DataContract]
	public class ElementsErrorInfoTag
	{
		[DataMember]
		public int NumberOfRecords { get; set; }

		[DataMember]
		public long FilterMaxRowNumber { get; set; }
	}
}
