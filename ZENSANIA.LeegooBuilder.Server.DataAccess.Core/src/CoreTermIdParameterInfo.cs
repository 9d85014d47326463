using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Text ids (terms) of messages, each with its format parameters.
	/// </summary>
	[DataContract]
	public class CoreTermIdParameterInfo
	{
		[DataMember]
		public List<KeyValuePair<string, object[]>> Terms { get; set; } = new List<KeyValuePair<string, object[]>>();

		public int Count => Terms.Count;

		public void Add(string termId, params object[] parameters)
		{
			Terms.Add(new KeyValuePair<string, object[]>(termId, parameters ?? new object[0]));
		}
	}
}
