/*
 * Records status bar messages with UTC timestamps, printed in local time one per line, and can
 * copy out the newest entries.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

#pragma warning disable 1591
// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class StatusBarHistoryEntry
{
    public StatusBarHistoryEntry(string text)
    {
        Text = text;
        TimeStamp = DateTime.UtcNow;
    }

    public override string ToString()
    {
        return $"{TimeStamp.ToLocalTime()}: {Text}";
    }

    public string Text { get; set; }
    public DateTime TimeStamp { get; set; }
}

public class StatusBarHistory : List<StatusBarHistoryEntry>
{
    private readonly object lockEntries = new object();

    public override string ToString()
    {
        var sb = new StringBuilder();
        ForEach(statusBarHistoryEntry => sb.AppendLine(statusBarHistoryEntry.ToString()));
        return sb.ToString();
    }

    /// <summary>
    /// Hides List.Add with a locked version, so the lock applies only to calls made through this
    /// type.
    /// </summary>
    public new void Add(StatusBarHistoryEntry entry)
    {
        lock (lockEntries)
        {
            base.Add(entry);
        }
    }

    public StatusBarHistory GetLatestEntries(int count)
    {
        var latestEntries = new StatusBarHistory();
        lock (lockEntries)
        {
            // Skips all but the last count entries: with 10 entries and count 3 it skips 7; a
            // count above Count copies everything.
            this.Skip(Math.Max(Count - count, 0)).ForEach(item =>  latestEntries.Add(item));
        }
        
        return latestEntries;
    }

}
