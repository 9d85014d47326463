namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Specifies the available CRM document origins
    /// </summary>
    [IsScriptRelevant]
    public enum CrmDocumentOrigin
    {
        /// <summary>
        /// Can be used for default value input for project interactions
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Document is generated from Project (Interaction: 'Document Generation (Project)')
        /// </summary>
        Project = 0,
        /// <summary>
        /// Document is generated from Project (Interaction: 'LeegooWeb Document Generation (Proposal)')
        /// </summary>
        Proposal =1,
        /// <summary>
        /// Document is generated from Project (Interaction: 'LeegooWeb Document Generation (Configuration Item)')
        /// </summary>
        ConfigurationItem =2,
        UnformatedText = 3
    }
}
