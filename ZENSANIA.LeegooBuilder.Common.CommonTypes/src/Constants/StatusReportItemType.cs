namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Kind of a line in the configurator status report.
    /// </summary>
    public enum StatusReportItemType
    {
        ItemAdded,
        ItemDeleted,
        QuantityChanged,
        AddedByLogic,
        DeletedByLogic,
        ChangedQuantity
    }
}
