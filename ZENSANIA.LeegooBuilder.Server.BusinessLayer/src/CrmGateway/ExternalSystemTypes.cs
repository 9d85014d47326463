/*
 * Names the kinds of connected external systems with fixed numeric values. Unknown is 0, the enum
 * default, and CustomCrm stands apart at 500.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    /// <summary>
    /// Arten der angebundenen externen Systeme.
    /// </summary>
    [IsScriptRelevant]
    public enum ExternalSystemTypes
    {
        Unknown = 0,
        MicrosoftDynamics365 = 1,
        Salesforce = 2,
        SapC4C = 3,
        MicrosoftGraph = 4,
        CustomCrm = 500
    }
}
