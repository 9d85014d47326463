using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;

using System.Runtime.InteropServices;

/// <summary>
/// The remote-session check calls user32.dll and so works only on Windows.
/// </summary>
public class EnvironmentInformation
{
    [DllImport("user32.dll")]
    static extern int GetSystemMetrics(int nIndex);
    /// <summary>
    /// Returns boolean flag indicating whether the current
    /// process is running in RDP session or not.
    /// </summary>
    public static bool RunningInRdpSession()
    {
        const int SM_REMOTESESSION = 0x1000;
        // A non-zero result means the process runs in a remote session.
        return GetSystemMetrics(nIndex: SM_REMOTESESSION) != 0;
    }

    /// <summary>
    /// Checks whether the current process is running on a Windows Terminal Server
    /// or not.
    /// </summary>
    public static bool RunningOnTerminalServer()
    {
        // Because of &&, the native call is made only on a server OS.
        return OSVersionExtension.OSVersion.IsServer && RunningInRdpSession();
    }

    public static bool RunningOnCitrix()
    {
        #pragma warning disable CA1416
        var sessionName = Environment.GetEnvironmentVariable("SessionName");
        // Without a SessionName variable, the process is not treated as a Citrix session.
        if (sessionName == null)
        {
            return false;
        }

        // The match ignores case, so "ica-tcp#1" also counts.
        return sessionName.StartsWith("ICA", comparisonType: StringComparison.InvariantCultureIgnoreCase);
        #pragma warning restore CA1416
    }
}
