using System.Collections;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

/// <summary>
/// Long text keys read from key rows: the level the rows were found at (e.g. "ProposalID",
/// "CustomerID", "" for the default), the rows, and the keys by "language_textType".
/// </summary>
public partial class LongtextKeyInfo
{
    public LongtextKeyInfo(string keySource) : this()
    {
        KeySource = keySource;
    }

    public LongtextKeyInfo(string keySource, IEnumerable rows) : this(keySource)
    {
        foreach (var row in rows)
        {
            Rows.Add(row);
        }
    }

    public string KeySource { get; }

    public List<object> Rows { get; } = new List<object>();

    public Dictionary<string, string> Longtexts { get; } = new Dictionary<string, string>();

    /// <summary>
    /// Adds the factory default row: bound to no proposal and no customer, with no long text keys
    /// of its own (its keys stay empty).
    /// </summary>
    public void GenerateFactoryDefaultRow()
    {
        Rows.Add(new Dictionary<string, string>());
    }
}
