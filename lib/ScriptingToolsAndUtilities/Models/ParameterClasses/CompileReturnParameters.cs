using System.Reflection;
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
        /// The compiled assembly loaded in this process (from the kept binaries, else from the file the compile
        /// was copied to) with the compile's messages; an unsuccessful compile has no assembly. Not written to the result file.
        /// </summary>
        [JsonIgnore]
        public CompilationResult CompilationResult
        {
            get => _compilationResult ??= Load();
            set => _compilationResult = value;
        }

        private CompilationResult _compilationResult;

        private CompilationResult Load()
        {
            var location = CompilerMessages?.AssemblyLocation;
            var assemblyBytes = CompiledAssembly ?? (Successful && File.Exists(location) ? File.ReadAllBytes(location) : null);
            if (assemblyBytes == null)
            {
                return new CompilationResult(false, CompilerMessages);
            }
            var pdbLocation = location == null ? null : Path.ChangeExtension(location, ".pdb");
            var pdbBytes = GeneratedPdb ?? (File.Exists(pdbLocation) ? File.ReadAllBytes(pdbLocation) : null);
            return new CompilationResult(true, CompilerMessages, Assembly.Load(assemblyBytes, pdbBytes)) { Language = "CSharp" };
        }
    }
}
