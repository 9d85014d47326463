/*
 * Typed container of CompanyCustomDefinitionItem entries that can be created empty or from a list
 * or other sequence, passed on to the base container.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Collections.Generic;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
	public class CompanyCustomDefinitions: LeegooBuilderContainer<CompanyCustomDefinitionItem>
    {

		public CompanyCustomDefinitions()
		{
		}
		public CompanyCustomDefinitions(List<CompanyCustomDefinitionItem> list) : base(list)
		{
		}
		public CompanyCustomDefinitions(IEnumerable<CompanyCustomDefinitionItem> collection) : base(collection)
		{
		}
	}
}
