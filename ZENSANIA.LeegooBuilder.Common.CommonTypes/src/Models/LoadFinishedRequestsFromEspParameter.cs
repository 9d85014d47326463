/*
 * Data contract with no members, so an instance carries no input values.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
   public class LoadFinishedRequestsFromEspParameter
   {
   }
}
