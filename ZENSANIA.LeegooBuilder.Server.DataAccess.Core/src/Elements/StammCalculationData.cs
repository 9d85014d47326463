/*
 * Container of StammCalculationDataItem built on LeegooBuilderContainer. Its three constructors
 * only pass an empty start, a List or any IEnumerable on to the base container.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	public class StammCalculationData : LeegooBuilderContainer<StammCalculationDataItem>
	{
		public StammCalculationData()
		{
		}
		public StammCalculationData(List<StammCalculationDataItem> list)
			: base(list)
		{
		}
		public StammCalculationData(IEnumerable<StammCalculationDataItem> collection)
			: base(collection)
		{
		}
	}
}
