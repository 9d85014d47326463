/*
 * A typed container of CalculationDataColumn items; its constructors pass an empty start, a list,
 * or any sequence to LeegooBuilderContainer.
 */
using System.Collections.Generic;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class CalculationDataColumns : LeegooBuilderContainer<CalculationDataColumn>
    {
        public CalculationDataColumns()
        { }

        public CalculationDataColumns(List<CalculationDataColumn> list)
            : base(list)
        { }

        public CalculationDataColumns(IEnumerable<CalculationDataColumn> collection)
            : base(collection)
        { }
    }
}
