/*
 * A disposable object with Run and Stop calls, each optionally taking a message.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    public interface ILogwatch : IDisposable
    {
        void Run();

        void Run(string msg);

        void Stop();

        void Stop(string msg);
    }
}
