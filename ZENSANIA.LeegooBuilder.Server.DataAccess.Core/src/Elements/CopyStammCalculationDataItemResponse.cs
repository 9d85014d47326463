/*
 * Declares a response whose CoreResponse data payload is a small contract holding a single Guid
 * named NewID.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	[DataContract]
	public class CopyStammCalculationDataItemResponse: CoreResponse<ObjectDataOfCopyStammCalculationDataItemResponse>
	{

	}

	[DataContract]
	public class ObjectDataOfCopyStammCalculationDataItemResponse 
	{
		[DataMember]
		public Guid NewID { get; set; }
	}
}
