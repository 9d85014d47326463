/*
 * Defines an attribute that marks classes or properties for export under an optional contract name
 * and contract type, plus a class-only marker attribute with no data.
 */
using System;
using System.Runtime.ExceptionServices;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions
{
    /// <summary>
    /// AllowMultiple lets one target carry several exports, each with its own contract, and
    /// Inherited = false keeps derived classes from picking them up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property,
    AllowMultiple = true,
    Inherited = false)]
    public class ExportAttribute : System.Attribute
    {
        /// <summary>
        /// Each shorter constructor forwards to the two-argument one with null for what it leaves
        /// out, so an omitted name or type reads back as null.
        /// </summary>
        public ExportAttribute() : this(null, null) {}

        public ExportAttribute(Type contractType) : this(null, contractType) {}

        public ExportAttribute(string contractName) : this(contractName, null) {}

        public ExportAttribute(string contractName, Type contractType)
        {
            ContractName = contractName;
            ContractType = contractType;
        }

        public string? ContractName { get; }
        public Type? ContractType { get; }
    }

    [AttributeUsage(AttributeTargets.Class,
   Inherited = false)]
    public sealed class PartCreationPolicyAttributeNonShared : Attribute
    {
        public PartCreationPolicyAttributeNonShared() { }
    }
}
