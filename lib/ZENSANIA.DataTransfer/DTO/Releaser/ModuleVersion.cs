/*
 * Carries a module's name and version string as a data contract. ToString joins the name and
 * version with a space, or gives only the version when the name is null or empty.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Releaser
{
    /// <summary>Version of a released module.</summary>
    [DataContract]
    public class ModuleVersion
    {
        public ModuleVersion()
        {
        }

        public ModuleVersion(string version)
        {
            Version = version;
        }

        public ModuleVersion(System.Version version)
        {
            // A null System.Version leaves Version null instead of throwing.
            Version = version?.ToString();
        }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public string Version { get; set; }

        public override string ToString() => string.IsNullOrEmpty(ModuleName) ? Version : ModuleName + " " + Version;
    }
}
