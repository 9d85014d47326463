namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    /// <summary>Hands out stop watches that write their start and stop, with the elapsed time, to the log.</summary>
    public class LogwatchService : ILogwatchService
    {
        public ILogwatch Create(string msg)
        {
            return new Logwatch(msg);
        }

        public ILogwatch Create()
        {
            return new Logwatch(null);
        }

        public ILogwatch Start(string msg)
        {
            var logwatch = new Logwatch(msg);
            logwatch.Run();
            return logwatch;
        }

        public ILogwatch Start()
        {
            return Start(null);
        }

        public void Watch(string msg)
        {
            Logger.Debug($"{DateTime.Now:HH:mm:ss.fff} {msg}");
        }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
