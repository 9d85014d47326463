/*
 * Serializable kind of product information: a product, a category or a composition.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public enum ProductInfoType
    {
        [EnumMember]
        Product,
        [EnumMember]
        Category,
        [EnumMember]
        Composition
    }
}
