using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    /// <summary>
    /// Collects the ids of items whose edit state changed and the script errors raised on the way.
    /// </summary>
    internal struct TmpChangedItems
    {
        public List<Guid> changedIds;

        public List<string> scriptErrors;
    }
}
