using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ScriptingToolsAndUtilities.Models.ParameterClasses
{
    /// <summary>
    /// One compile job's input. Imports are assembly file names or paths, usings namespace names.
    /// </summary>
    public class CompileParameters
    {
        /// <summary>
        /// Path of the assembly to write; its file name is the assembly's name.
        /// </summary>
        public string AssemblyName { get; set; }

        public string ScriptName { get; set; }

        public Guid ScriptVersionId { get; set; }

        public string SourceCode { get; set; }

        /// <summary>
        /// Path of the dynamic entities assembly the script may use; empty for none.
        /// </summary>
        public string DynamicEntitiesFileName { get; set; }

        /// <summary>
        /// Keep the binaries in the result instead of leaving them only on disk.
        /// </summary>
        public bool CompileInMemory { get; set; }

        public List<string> AdditionalImports { get; set; } = new List<string>();

        public List<string> AdditionalUsings { get; set; } = new List<string>();

        public List<string> ExternalImports { get; set; } = new List<string>();

        public List<string> ExternalUsings { get; set; } = new List<string>();

        public List<string> SnippedImports { get; set; } = new List<string>();

        /// <summary>
        /// Messages found while generating the source; the caller puts them before the compiler's.
        /// </summary>
        public List<CompilerMessageBase> GenerateSourceWarnings { get; set; } = new List<CompilerMessageBase>();
    }
}
