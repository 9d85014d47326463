using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

/// <summary>
/// Maps a key of a Guid, a string and an int to a tuple of three optional Guids.
/// </summary>
public class LongtextKeyInfo : Dictionary<(Guid, string, int), (Guid?, Guid?, Guid?)>
{
    public LongtextKeyInfo() : base()
    {

    }
}
