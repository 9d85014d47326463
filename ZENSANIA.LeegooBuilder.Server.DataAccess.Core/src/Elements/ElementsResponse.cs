/*
 * Response type whose CoreResponse payload is an Elements instance; it adds no members.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	[DataContract]
	public class ElementsResponse: CoreResponse<Elements>
	{


	}
}
