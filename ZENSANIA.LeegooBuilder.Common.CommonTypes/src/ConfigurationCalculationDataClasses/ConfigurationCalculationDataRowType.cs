/*
 * Lists the calculation data row views: all rows, only summary rows, rows without summaries, or
 * filtered rows.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses
{
    public enum ConfigurationCalculationDataRowType
    {
        RowViewAllRows,
        RowViewOnlySummaryRows,
        RowViewWithoutSummaryRows,
        RowViewAllRowsFiltered
    }
}
