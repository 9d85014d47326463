using System.Text.Json.Serialization;
using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ScriptingToolsAndUtilities.Models.ParameterClasses
{
    /// <summary>
    /// One compile job's result. DllName and PdbName name the written files, relative to the
    /// job's folder or rooted.
    /// </summary>
    public class CompileReturnParameters
    {
        public Guid ScriptVersionId { get; set; }

        public bool Successful { get; set; }

        public string DllName { get; set; }

        public string PdbName { get; set; }

        /// <summary>
        /// The source that was compiled.
        /// </summary>
        public string CompiledScript { get; set; }

        public CompilerMessagesBase CompilerMessages { get; set; } = new CompilerMessagesBase();

        [JsonIgnore]
        public byte[] CompiledAssembly { get; set; }

        [JsonIgnore]
        public byte[] GeneratedPdb { get; set; }

        /// <summary>
        /// Set when the assembly was loaded in this process; not written to the result file.
        /// </summary>
        [JsonIgnore]
        public CompilationResult CompilationResult { get; set; }
    }
}
