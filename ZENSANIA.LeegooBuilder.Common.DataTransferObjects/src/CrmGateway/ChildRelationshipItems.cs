using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// List of child relationship import data items
    /// </summary>
    public class ChildRelationshipItems : List<CrmGatewayImportDataItem>
    {
    }
}
