/*
 * Declares an empty, serializable data contract that carries no values.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class CreateFullTextCatalogArgs
    {
    }
}
