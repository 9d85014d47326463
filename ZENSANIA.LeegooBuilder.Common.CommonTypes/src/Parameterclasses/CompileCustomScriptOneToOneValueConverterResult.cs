/*
 * Pairs the compiler messages from compiling a custom one-to-one value converter script with the
 * CompileNotNeeded flag. The constructor sets both, but both remain publicly settable.
 */
using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class CompileCustomScriptOneToOneValueConverterResult
    {
        public CompileCustomScriptOneToOneValueConverterResult(CompilerMessagesBase compilerMessages, bool compileNotNeeded)
        {
            this.CompilerMessages = compilerMessages;
            this.CompileNotNeeded = compileNotNeeded;
        }

        public CompilerMessagesBase CompilerMessages { get; set; }

        public bool CompileNotNeeded { get; set; }
    }
}
