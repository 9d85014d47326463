/*
 * TraceLogHelper.Log writes a trace message to the NLog logger named after the full name of the
 * type that declared the calling method.
 */
using System.Diagnostics;
using NLog;
using ILogger = NLog.ILogger;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public class LogHelper : IDisposable
{
    public LogHelper(string? message = null)
    {
    }

    public void Dispose()
    {
    }
}

public static class TraceLogHelper
{
    public static void Log(string message)
    {
        // Frame 0 is Log itself, so frame 1 is its caller.
        Type? type = new StackTrace().GetFrame(1)!.GetMethod()!.DeclaringType;
        if (type is not null)
        {
            ILogger logger = LogManager.GetLogger(type.FullName);
            logger?.Trace(message);
        }
    }
}
