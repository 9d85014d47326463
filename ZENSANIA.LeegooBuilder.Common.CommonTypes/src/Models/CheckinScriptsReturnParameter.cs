/*
 * Data contract with no data members, so a serialized instance carries no values.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class CheckinScriptsReturnParameter
    {

        public CheckinScriptsReturnParameter()
        {

        }
    }
}
