/*
 * Stores proposal history entries and packs them into a single Base64 string, which
 * DeserializeFromString unpacks again. Packing puts character 15 between the entries' own texts,
 * then UTF-8 and Base64 encodes the result.
 */
using System.Collections.ObjectModel;
using System.Text;

#pragma warning disable 1591
// ReSharper disable once CheckNamespace
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class ProposalHistoryEf : ObservableCollection<ProposalHistoryEntry>
{
    private readonly Char Separator = Convert.ToChar(((char)15).ToString());
    public String SerializeToString()
    {
        StringBuilder plainText = new StringBuilder();
        foreach (var item in this)
        {
            plainText.Append(item.SerializeToString());
            if (item != this.Last())
            {
                plainText.Append(Separator);
            }
        }

        var dataToSave = plainText.ToString();
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(dataToSave));
    }

    public void DeserializeFromString(string data)
    {
        Clear();
        // Null or empty input yields an empty collection without decoding.
        if (String.IsNullOrEmpty(data))
        {
            return;
        }

        try
        {
            var plainTextBytes = Convert.FromBase64String(data);
            // Empty pieces, such as those from consecutive separators, are dropped before parsing.
            var splitData = Encoding.UTF8.GetString(plainTextBytes).Split(Separator).Where(item => !string.IsNullOrEmpty(item));
            foreach (var item in splitData)
            {
                Add(new ProposalHistoryEntry(item));
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
        {
            // Clearing here discards entries added before the failure.
            Clear();
        }
    }
}
