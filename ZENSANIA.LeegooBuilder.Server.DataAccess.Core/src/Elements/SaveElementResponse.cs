/*
 * Response contract whose CoreResponse payload is a plain string; it adds no members.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	[DataContract]
	public class SaveElementResponse : CoreResponse<string>
	{

	}
}
