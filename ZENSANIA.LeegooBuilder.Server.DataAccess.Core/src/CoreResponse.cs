using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// The result of a repository call: the data, or the error that stopped it.
	/// </summary>
	[DataContract]
	public class CoreResponse<T>
	{
		[DataMember]
		public T ObjectData { get; set; }

		[DataMember]
		public CoreErrorInfo ErrorInfo { get; set; }
	}
}
