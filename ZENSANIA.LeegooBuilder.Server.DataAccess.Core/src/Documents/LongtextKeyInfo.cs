/*
 * Partial dictionary that maps a Guid, string and int key to three optional text IDs.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

public partial class LongtextKeyInfo : Dictionary<(Guid, string, int), (Guid? SpecializedTextID, Guid? ElementTextID, Guid? ReferenzTextID)>
{
    public LongtextKeyInfo() : base()
    {

    }
}
