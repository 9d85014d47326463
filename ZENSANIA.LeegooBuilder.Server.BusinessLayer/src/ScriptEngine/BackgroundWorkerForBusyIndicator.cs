/*
 * A BackgroundWorker that carries the script it works for (Owner) and a Text, and holds a callback
 * and a scripting service. Callback runs the stored action and turns any exception into a script
 * error report through ScriptEngineExceptionHandler, tagged with Owner. Progress reporting is on
 * and cancellation is off.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using System;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class BackgroundWorkerForBusyIndicator: BackgroundWorker
    {
        private IScriptingService _scriptingService;
        private Action _callback;

        public CustomScriptDto Owner { get; set; }
        public string Text;

        public BackgroundWorkerForBusyIndicator(IScriptingService scriptingService, Action callback)
        {
            _scriptingService = scriptingService;
            _callback = callback;
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing the references makes a later Callback call do nothing.
            _callback = null;
            _scriptingService = null;
            base.Dispose(disposing);
        }
        public void Callback()
        {
            try
            {
                _callback?.Invoke();
            }
            catch (Exception exp)
            {
                // Owner must be set, because the handler reads its Name and ScriptID.
                new ScriptEngineExceptionHandler(_scriptingService, Owner, exp).Indicate();
            }
        }
    }
}
