// Stand-in for Z.EntityFramework.Extensions' LicenseManager. This stand-in has no licence to grant:
// every key added is kept, and validation refuses each one with a message saying it is no valid licence.
using Z.BulkOperations;

namespace Z.EntityFramework.Extensions
{
    public static class LicenseManager
    {
        private static readonly List<(string Name, string Key)> Licenses = new List<(string, string)>();

        public static void AddLicense(string licenseName, string licenseKey)
        {
            lock (Licenses)
                Licenses.Add((licenseName, licenseKey));
        }

        public static bool ValidateLicense(out string licenseErrorMessage, params ProviderType[] providers)
        {
            string[] names;
            lock (Licenses)
                names = Licenses.Select(x => x.Name).ToArray();
            var forProviders = providers == null || providers.Length == 0 ? "any provider" : string.Join(", ", providers);
            licenseErrorMessage = names.Length == 0
                ? $"No license was added for the bulk operations ({forProviders})."
                : $"The license key of '{string.Join("', '", names)}' is no valid license for the bulk operations ({forProviders}).";
            return false;
        }
    }
}
