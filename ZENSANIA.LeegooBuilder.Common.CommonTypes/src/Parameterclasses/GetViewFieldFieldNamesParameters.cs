/*
 * Pairs an input made of a field name mapping, a primary key field name and a module name with a
 * result of three field name lists. Both classes carry DataContract, but no member has DataMember,
 * so DataContractSerializer writes none of their properties.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class GetViewFieldFieldNamesParameters
    {
        public Dictionary<string, string> FieldNameMapping { get; set; }

        public string PrimaryKeyFieldName { get; set; }

        public ModuleName SystemViewModuleName { get; set; }
    }

    /// <summary>
    /// return parameter for method
    /// </summary>
    [DataContract]
    public class GetViewFieldNamesResult
    {
        public List<string> CreatorInstanceFieldNames { get; set; }

        public List<string> ModifierInstanceFieldNames { get; set; }

        public List<string> ViewFieldNames { get; set; }
    }
}
