using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// CrmGateway options
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmGatewayOptions
    {
        /// <summary>
        /// Export trigger
        /// </summary>
        [DataMember]
        public CrmExportTrigger ExportTrigger { get; set; }


        /// <summary>
        /// After import action
        /// </summary>
        [DataMember]
        public CrmAfterImportAction AfterImportAction { get; set; }
      

        /// <summary>
        /// IsLogFileActivated
        /// </summary>
        [DataMember]
        public bool IsLogFileActivated { get; set; }

        /// <summary>
        /// Per user autentication
        /// </summary>
        [DataMember]
        public bool UsePerUserAuthentication { get; set; }
    }
}
