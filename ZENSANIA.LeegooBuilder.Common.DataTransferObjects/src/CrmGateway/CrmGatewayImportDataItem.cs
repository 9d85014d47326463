using ZENSANIA.DataTransfer.Attributes;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes a data object used for translator import
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmGatewayImportDataItem : CrmGatewayDataItemBase
    {
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // String concatenation turns null PropertyName or DataValue into empty text, so this
            // never throws.
            return "CrmDataItem [" + PropertyName + " = " + DataValue + "]";
        }
        /// <summary>
        /// The link to the internal data
        /// </summary>
        [DataMember]
        public CrmGatewayLeegooBuilderDataItem AssignedLeegooBuilderDataItem { get; set; }

        /// <summary>
        /// A Crm relationship could contain other child relationships This could be achieved by a data class (e.g. SalesOrder) contains a data class (e.g. SalesOrderDetail)
        /// The child elements have no DataItem slot containing a column definition, because they could have multiple rows, which should be imported
        /// This flag indicates whether this item is a child relationship or not
        /// The child elements are assign with directly by the <see cref="AssignmentService"/>.
        /// </summary>
        [DataMember]
        public string ChildNodeClassName { get; set; }

        /// <summary>
        /// Holds the unique key for the primary Crm entity
        /// </summary>
        [DataMember]
        public string KeyField { get; set; }

        /// <summary>
        /// Holds the unique key value for the primary Crm entity
        /// </summary>
        [DataMember]
        public string KeyValue { get; set; }

        /// <summary>
        /// Is this item a child relationship
        /// </summary>
        [DataMember]
        public bool IsChildRelationship { get; set; }
    }
}
