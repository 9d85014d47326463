/*
 * Returns the IDs of the configuration items that were updated, as a serializable data contract.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class SetEditStateReturnParameter
    {
        [DataMember(Order = 10)]
        public List<Guid> UpdatedConfigurationItems { get; set; }
    }
}
