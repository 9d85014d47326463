namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class holds constants for all authentication types supported by the Leegoo Builder client.
/// </summary>
public static class LeegooBuilderAuthenticationTypes
{
    /// <summary>
    /// Windows authentication type, means authentication through (H)TTPSys
    /// </summary>
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    public const string Windows = "Windows";

    /// <summary>
    /// Password authentication type, means authentication using the IdentityModel assembly
    /// </summary>
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    public const string Password = "Password";
}
