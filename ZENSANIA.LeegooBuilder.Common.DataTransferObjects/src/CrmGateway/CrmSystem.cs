namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    [IsScriptRelevant]
    public enum CrmSystem
    {
        Unknown = 0,
        MicrosoftDynamics365 = 1,
        Salesforce = 2,
        SapC4C = 3,
        /// <summary>
        /// connector functionality of Microsoft Graph API - Beta
        /// </summary>
        MicrosoftGraph = 4,
        /// <summary>
        /// Kept apart from the numbered systems; new systems can use 5 to 499.
        /// </summary>
        CustomCrm = 500,
    }
}
