/*
 * Carries the settings for checking out a script as a project: framework, assembly and namespace
 * names, binary and host paths, references, usings, and the script and snippet source. Every
 * setting is a string, including UseWpf.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    public class ScriptCheckoutInfos
    {
        public string UseWpf { get; set; }
        public string TargetFramework { get; set; }
        public string AssemblyName { get; set; }
        public string ProjectFileName { get; set; }
        public string RootNamespace { get; set; }
        public string LeegooBinariesPath { get; set; }
        public string HostApplicationPath { get; set; }
        public string HostProcessName { get; set; }
        public string DynamicEntitiesDLLName { get; set; }
        public string DynamicEntitiesDLLPath { get; set; }
        public string DynamicEntitiesHintPath { get; set; }
        public string LocalReferences { get; set; }
        public string ScriptName { get; set; }
        public string ScriptSourceCode { get; set; }
        public string SnippetsSourceCode { get; set; }
        public string References { get; set; }
        public string GlobalUsings { get; set; }
        public string Architecture { get; set; }
        public string ScriptCheckoutBasePath { get; set; }

        /// <summary>
        /// The two defaults below are the only preset values; all other settings stay null until
        /// assigned.
        /// </summary>
        public string LeegooExeName { get; set; } = "ZENSANIA.LeegooBuilder.Client.GUI.Shell.exe";
        public string LocalPropsRelativePath { get; set; } = "Leegoo.Local.props";
    }
}
