/*
 * Pairs a company item with a company role. The empty constructor sets neither.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
	
	public class CompanyChangedClass
	{
		public CompanyRoleEnumClass.Role CompanyRole { get; set; }
		public CompanyItem Company { get; set; }

		public CompanyChangedClass()
		{
		}
	}
}
