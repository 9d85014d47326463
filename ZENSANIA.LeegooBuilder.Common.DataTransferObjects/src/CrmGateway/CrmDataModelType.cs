namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Defines the type of CRM datamodel which is READ from the CRM
    /// reading a customer and related business partner addresses
    /// reading a project
    /// reading a proposal..
    /// </summary>
    /// <remarks>
    /// The InCRMWrite specifies what shall be written to the CRM and is Bidirectional flag
    /// </remarks>
    [IsScriptRelevant]
    public enum CrmDataModelType
    {
        StartObject = 0,
        CustomerAddress = 1,
        /// <summary>
        /// Explicit value. New members can take numbers between 1 and 500 without changing Dynamic.
        /// </summary>
        Dynamic = 500,  
    }
}
