// Stand-in for Syncfusion.Licensing: no key is a valid licence here; every key is refused.
namespace Syncfusion.Licensing
{
    public enum Platform { Portable = 0, WindowsForms = 1, WPF = 2, ASPNETCore = 3, FileFormats = 4 }

    public static class SyncfusionLicenseProvider
    {
        internal static string LastKey;

        public static void RegisterLicense(string licenseKey) => LastKey = licenseKey;

        /// <summary>
        /// Always false whatever key was registered; Syncfusion returns true for a valid registered
        /// key.
        /// </summary>
        public static bool ValidateLicense(Platform platform) => false;

        public static bool ValidateLicense(Platform platform, out string message)
        {
            message = FusionLicenseProvider.GetLicenseType(platform);
            return false;
        }
    }

    public static class FusionLicenseProvider
    {
        public static string GetLicenseType(Platform platform) =>
            $"The registered Syncfusion licence key is no valid licence for {platform}: this stand-in accepts no licence key.";
    }
}
