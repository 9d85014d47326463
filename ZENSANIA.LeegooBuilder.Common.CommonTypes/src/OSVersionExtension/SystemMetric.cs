namespace OSVersionExtension
{
    /// <summary>
    /// Index passed to IWin32API.GetSystemMetrics; no caller names a member.
    /// </summary>
    public enum SystemMetric
    {
    }
}
