namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    public interface ILogwatchService
    {
        /// <summary>
        /// Create returns a watch that has not started; Start returns one that is already running.
        /// </summary>
        ILogwatch Create(string msg);

        ILogwatch Create();

        ILogwatch Start(string msg);

        ILogwatch Start();

        /// <summary>Writes a time mark with the message to the log.</summary>
        void Watch(string msg);
    }
}
