using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.Exceptions;
using System;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ScriptEngineExceptionHandler
    {
        private readonly IScriptingService _scriptingService;
        private readonly CustomScriptDto _owner;
        private readonly Exception _exception;

        public ScriptEngineExceptionHandler(IScriptingService scriptingService, CustomScriptDto owner,Exception exception)
        {
            _scriptingService = scriptingService;
            _owner = owner;
            _exception = exception;
        }

        public void Indicate()
        {
            string detail = string.Empty;

            if (_exception is LeegooServerException leegooServerException)
            {
                // The script name and ID are added by the ScriptEngine itself, so they are skipped here.
                detail = leegooServerException.GetExceptionMessageWithoutParenthese();
            }
            else
            {
                detail = _exception.ToString();
            }


            var tid = Thread.CurrentThread.ManagedThreadId;
            var threadType = Thread.CurrentThread.IsThreadPoolThread ? "ThreadPool" : Thread.CurrentThread.IsBackground ? "bg" : "ui";

#if DEBUG
            string text = $"ScriptError {_owner.Name}: \r\n\r\n(t:{tid} type:{threadType})\r\n\r\n{detail}";
#else
            string text = $"ScriptError {_owner.Name}: \r\n\r\n{detail}";
#endif

            _scriptingService.ReportScriptingError((int)ScriptingErrorSourceEnum.ScriptEngineIntern, _owner.ScriptID, text);
        }
        
    }
}
