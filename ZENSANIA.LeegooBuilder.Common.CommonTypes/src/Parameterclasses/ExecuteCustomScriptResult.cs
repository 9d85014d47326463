/*
 * Wraps the outcome of a custom script as a data contract with two members, a script execute
 * result and a list of compiler messages. Each one-argument constructor fills one member and
 * leaves the other null, so the member that is set shows which constructor built it, unless null
 * was passed.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ExecuteCustomScriptResult
    {
        public ExecuteCustomScriptResult()
        {
        }

        public ExecuteCustomScriptResult(ScriptExecuteResult scriptExecuteResult)
        {
            ScriptExecuteResult = scriptExecuteResult;
        }

        public ExecuteCustomScriptResult(IList<CompilerMessageBase> compilerMessages)
        {
            CompilerMessages = compilerMessages;
        }

        [DataMember]
        public ScriptExecuteResult ScriptExecuteResult { get; set; }

        [DataMember]
        public IList<CompilerMessageBase> CompilerMessages { get; set; }
    }
}
