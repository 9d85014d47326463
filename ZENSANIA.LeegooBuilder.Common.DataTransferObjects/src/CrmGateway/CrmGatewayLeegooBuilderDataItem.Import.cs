namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    public partial class CrmGatewayLeegooBuilderDataItem
    {
        /// <summary>
        /// Takes a new value (the previous one stays in OriginalDataValue) and marks the item as assigned.
        /// </summary>
        public void SetValue(string value)
        {
            DataValue = value;
            Status = AssignStatus.Assigned;
        }
    }
}
