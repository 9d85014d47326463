/*
 * Times a code block for debug logging: the constructor logs an optional start line and starts a
 * stopwatch, and Dispose stops it and logs the message with the elapsed milliseconds, so a using
 * block bounds the timed span.
 */
using System;
using System.Diagnostics;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer;

[IsScriptRelevant]
public class DebugStopWatch : IDisposable
{
    private readonly string _message;
    private readonly Stopwatch _stopwatch = new();
    private readonly bool _printStartLine = true;
    private readonly ILogger _logger;

    public DebugStopWatch(string message)
        : this(message, true)
    {
    }

    public DebugStopWatch(string message, bool printStartLine)
    {
        _printStartLine = printStartLine;
        _message = message;
        _logger = LogManager.GetCurrentClassLogger();
        if (_printStartLine)
        {
            _logger.Debug("Start " + message);
        }
        _stopwatch.Start();
    }
    public void Dispose()
    {
        _stopwatch.Stop();
        // The end prefix is used only when a start line was logged, so the two entries pair up.
        string start = _printStartLine ? "Ende  " : "";

        _logger.Debug($"{start}{_message} ({_stopwatch.ElapsedMilliseconds}ms)");
    }
}
