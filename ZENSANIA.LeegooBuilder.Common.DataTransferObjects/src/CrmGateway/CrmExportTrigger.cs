namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// A export will be triggered by this names
    /// </summary>
    [IsScriptRelevant]
    public enum CrmExportTrigger
    {
        /// <summary>
        /// Zero is Never, so default(CrmExportTrigger) is Never.
        /// </summary>
        Never = 0,
        CrmGatewayEditor = 1,
        Script = 2,
        ClientAutomationWebApiClient = 3,
        ApplicationClosing = 4,
        ConfigurationEditorClosed = 5,
        ProposalReleased = 6,
        ProposalExit = 7,
        AfterSave = 8
    }
}
