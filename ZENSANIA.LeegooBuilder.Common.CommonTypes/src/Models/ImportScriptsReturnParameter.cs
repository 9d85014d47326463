/*
 * Member-less data contract, so a serialized instance carries no data beyond its type.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ImportScriptsReturnParameter
    {
        #region Constructor
        public ImportScriptsReturnParameter()
        {

        }
        #endregion
    }
}
