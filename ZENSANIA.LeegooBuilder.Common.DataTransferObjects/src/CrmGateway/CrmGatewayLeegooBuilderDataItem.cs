using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes a data object used for translator export
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public partial class CrmGatewayLeegooBuilderDataItem : CrmGatewayDataItemBase
    {
        /// <summary>
        /// TypeDescription
        /// </summary>
        [DataMember]
        public string TypeDescription { get; set; }

        /// <summary>
        /// The link to the external data item
        /// </summary>
        [DataMember]
        public CrmGatewayImportDataItem AssignedCrmDataItem { get; set; }

        /// <summary>
        /// Initializes a new instance of the CrmGatewayLeegooBuilderDataItem class
        /// </summary>
        public CrmGatewayLeegooBuilderDataItem()
        {
        }
    }
}
