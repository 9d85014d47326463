using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Test result of a script converter; carries the messages of compiling the script.
    /// </summary>
    public class TestCrmCustomScriptOneToOneValueConverterResult : TestCrmDataValueConverterResult
    {
        public TestCrmCustomScriptOneToOneValueConverterResult(string resultValue, bool successful, CompilerMessagesBase compilerMessages, DateTime startTime)
            : base(resultValue, successful, startTime)
        {
            CompilerMessages = compilerMessages;
        }

        public CompilerMessagesBase CompilerMessages { get; set; }
    }
}
