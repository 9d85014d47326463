using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	[Serializable]
	[DataContract]
	[IsScriptRelevant]
	public enum ViewDataType
	{
		/// <summary>
		/// The only member; Order 10 differs from its value of 0.
		/// </summary>
		[DataMember(Order = 10)]
		Unknown = 0,
	}
}
