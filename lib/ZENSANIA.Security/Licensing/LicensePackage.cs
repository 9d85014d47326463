namespace ZENSANIA.Licensing;

/// <summary>The licence keys a configuration file (license.json) lists.</summary>
public class LicensePackage
{
    public List<string> Licenses { get; set; } = new();
}
