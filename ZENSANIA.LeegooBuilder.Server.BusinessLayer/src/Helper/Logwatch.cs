/*
 * Times a named operation with a Stopwatch and writes a debug line on start and on stop. Run may
 * be called again to restart timing from zero. Stop or Dispose logs the elapsed time once per run.
 */
using System.Diagnostics;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    /// <summary>A stop watch that logs its start and its stop with the elapsed time; disposing stops it.</summary>
    public class Logwatch : ILogwatch
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private readonly string _message;

        public Logwatch(string message)
        {
            _message = message;
        }

        public void Run()
        {
            Run(null);
        }

        public void Run(string msg)
        {
            Logger.Debug("Start " + _message + (msg == null ? "" : " " + msg));
            _stopwatch.Restart();
        }

        public void Stop()
        {
            Stop(null);
        }

        public void Stop(string msg)
        {
            // A watch that is not running logs nothing, so Dispose after an explicit Stop, or on a
            // watch never started, stays silent.
            if (!_stopwatch.IsRunning)
                return;
            _stopwatch.Stop();
            Logger.Debug("Stop " + _message + (msg == null ? "" : " " + msg) + " after " + _stopwatch.Elapsed);
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
