/*
 * Save result type that carries one extended product group item through CoreResponse.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{
    #region Exected Methods
    [DataContract()]
    public class SaveExtendedProductGroupResponse : CoreResponse<ExtendedProductGroupItem>
    {

    }
    #endregion
}
