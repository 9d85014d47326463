/*
 * Times a code block through IDisposable: the stopwatch starts in the constructor, and Dispose
 * stops it and writes one line, so a using block reports its own duration.
 */
using System;
using System.Diagnostics;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

[IsScriptRelevant]
public class Runtimer : IDisposable
{
    private readonly Stopwatch      _watch;
    private readonly Action<string> _writer;
    private readonly string         _message;

    public Runtimer(string message = "Runtime", Action<string> writer = null)
    {
        this._message = message;
        // Without a writer, the line goes to Console.WriteLine.
        this._writer  = writer ?? Console.WriteLine;
        this._watch   = new Stopwatch();
        this._watch.Start();
    }

    public void Dispose()
    {
        this._watch.Stop();
        var ts = this._watch.Elapsed;
        // For 1.5 s elapsed this gives "Runtime: 0m 01s 500ms".
        var formattedTimeCombined =
            $"{ts.Minutes}m {ts.Seconds:D2}s {ts.Milliseconds:D3}ms";
        this._writer($"{this._message}: {formattedTimeCombined}");
    }
}
