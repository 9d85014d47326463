namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class supports the .NET Framework infrastructure and is not intended to be used directly from your code.
/// The class defines URI values for standard claim types issued by all Leegoo Builder server at runtime.
/// </summary>
public static class LeegooBuilderAuthenticationMethods
{
    /// <summary>
    /// The URI for a claim using Leegoo Builder username and password authentication.
    /// </summary>
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    public const string Password = @"http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/password";

    /// <summary>
    /// The URI for a claim for Secure Remote Password authentication.
    /// </summary>
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    public const string SecureRemotePassword = @"http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/secureremotepassword";

    /// <summary>
    /// The URI for a claim for Windows authentication.
    /// </summary>
    /// <qualityGate howToTest="UnitTest" reviewStatus="Checked"/>
    public const string Windows = @"http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/windows";
}
