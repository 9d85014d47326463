/*
 * Gives company items their own named collection type, and each constructor passes its argument
 * straight to the base container.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    public class Companies : LeegooBuilderContainer<CompanyItem>
    {
    	public Companies() : base()
    	{}
    	public Companies(List<CompanyItem> list) : base(list)
    	{}
    	public Companies(IEnumerable<CompanyItem> collection) : base(collection)
    	{}
    }
}
