using System.Reflection;

namespace ScriptingToolsAndUtilities.Models.CompilerMessages
{
    /// <summary>
    /// A compiled script: the loaded assembly and the messages of its compile.
    /// </summary>
    public class CompilationResult
    {
        public CompilationResult(bool success, CompilerMessagesBase compilerMessages, Assembly assembly = null)
        {
            Success = success;
            CompilerMessages = compilerMessages ?? new CompilerMessagesBase();
            Assembly = assembly;
        }

        /// <summary>
        /// An assembly taken from a cache: successful when it is there; the warnings of its compile, if kept.
        /// </summary>
        public CompilationResult(Assembly assembly, List<CompilerMessageBase> warnings)
            : this(assembly != null, new CompilerMessagesBase { AssemblyLocation = assembly?.IsDynamic == false ? assembly.Location : null, Messages = warnings ?? new List<CompilerMessageBase>() }, assembly)
        {
        }

        public bool Success { get; set; }

        public CompilerMessagesBase CompilerMessages { get; }

        public Assembly Assembly { get; }

        /// <summary>
        /// The language the source was compiled as (e.g. "CSharp").
        /// </summary>
        public string Language { get; set; }
    }
}
