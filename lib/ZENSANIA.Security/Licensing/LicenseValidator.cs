using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.License;

namespace ZENSANIA.Licensing;

/// <summary>
/// Checks licence keys. This build holds no licence verification key, so no key can be checked
/// and every question is refused with an error saying the key is no valid licence.
/// </summary>
public class LicenseValidator
{
    public const string NoValidLicense = "NoValidLicense";

    private readonly IReadOnlyList<string> _licenses;

    public LicenseValidator(IEnumerable<string> licenses)
    {
        _licenses = licenses?.ToList() ?? new List<string>();
    }

    public Result<bool> IsLicensed(LicenseType licenseType) => Refuse<bool>(licenseType.ToString());

    public Result<int> AmountOf(LicenseType licenseType) => Refuse<int>(licenseType.ToString());

    /// <summary>The payloads of the valid licences of the type (all types when null).</summary>
    public Result<List<string>> GetPayloads(LicenseType? licenseType) => Refuse<List<string>>(licenseType?.ToString() ?? "any licence");

    private Result<T> Refuse<T>(string feature)
    {
        string detail = _licenses.Count == 0
            ? $"No licence key was given for {feature}."
            : $"The given key is no valid licence for {feature}: no licence verification key is available to check it.";
        return new Error<T>(NoValidLicense, detail);
    }
}
