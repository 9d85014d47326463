/*
 * Requests a CRM data import for a given CRM system and module version. The import starts from an
 * object identified by a string id and its object class name.
 */
using ZENSANIA.DataTransfer.DTO.Releaser;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ProcessCrmDataImportParameters
    {

        [DataMember]
        public CrmSystem CrmSystem { get; set; }

        [DataMember]
        public ModuleVersion Version { get; set; }

        [DataMember]
        public string StartId { get; set; }

        [DataMember]
        public string StartObjectClassName { get; set; }

    }
}
