/*
 * Turns a list of proposal history entries into one Base64 string and back. Entries are joined
 * with character 15, then UTF-8 and Base64 encoded; reading decodes, splits, drops empty pieces
 * and rebuilds each entry from its text.
 */
using System.Collections.ObjectModel;
using System.Text;

#pragma warning disable 1591
// ReSharper disable once CheckNamespace
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class ProposalHistory : ObservableCollection<ProposalHistoryEntry>
{
    private readonly Char Separator = Convert.ToChar(((char)15).ToString());

    public String SerializeToString()
    {
        StringBuilder entries = new StringBuilder();
        foreach (var entry in this)
        {
            entries.Append(entry.SerializeToString());
            // Skips the separator after the last entry, so three entries give two separators.
            if (entry != this.Last())
            {
                entries.Append(Separator);
            }
        }

        var text = entries.ToString();
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public void DeserializeFromString(string data)
    {
        Clear();
        if (String.IsNullOrEmpty(data))
        {
            return;
        }

        try
        {
            var decodedBytes = Convert.FromBase64String(data);
            var entries = Encoding.UTF8.GetString(decodedBytes).Split(Separator).Where(entry => !string.IsNullOrEmpty(entry));
            foreach (var entry in entries)
            {
                Add(new ProposalHistoryEntry(entry));
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
        {
            // A bad Base64 string or a malformed entry leaves the list empty, never partly filled.
            Clear();
        }
    }
}
