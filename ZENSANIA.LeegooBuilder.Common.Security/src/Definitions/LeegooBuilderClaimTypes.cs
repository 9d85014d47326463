namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class supports the .NET Framework infrastructure and is not intended to be used directly from your code.
/// The class defines URI values for  standard claim types issued by all Leegoo Builder server at runtime.
/// </summary>
public static class LeegooBuilderClaimTypes
{
    /// <summary>
    /// The URI for a claim when the resources' name.action combination is given.
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    /// </summary>
    public const string LeegooBuilderSecurityResourceAction = "http://zensania/leegoobuilder/claims/securityresourceaction";

    /// <summary>
    /// The URI for a claim for a userid.
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    /// </summary>
    public const string Userid = "http://zensania/leegoobuilder/claims/userid";

    /// <summary>
    /// The URI for a claim pertaining to authentication issued by passive STS.
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    /// </summary>
    public const string IsPassive = "http://zensania/leegoobuilder/claims/ispassive";

    /// <summary>
    /// The URI for a claim for a userrole.
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    /// </summary>
    public const string UserRole = "http://zensania/leegoobuilder/claims/userrole";

    /// <summary>
    /// The URI for a claim for the account domain sid
    /// </summary>
    /// <remarks>
    /// This data is included for information to Leegoo Builder Client/Server that do not have direct Active directory access, It should not be trusted
    /// to determine whether the calling token is authorized for Leegoo Builder functionalities
    /// </remarks>
    public const string AccountDomainSid = "http://zensania/leegoobuilder/claims/accountdomainsid";

    /// <summary>
    /// The URI for a claim for the way how the SecurityTokenService distinguished a user
    /// </summary>
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    public const string AuthenticationType = "http://zensania/leegoobuilder/claims/authenticationtype";
}
