/*
 * Serializable result carrying a LeegooScriptDto in LeegooScriptImportDto, which starts null. It
 * is the same DTO type that ImportScriptsParameter accepts as AllScriptsDto.
 */
using System.Runtime.Serialization;
using ZensaniaDataTransfer.DTO.Scripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class PhaseScriptExportFileReturnParameter
    {
        [DataMember]
        public LeegooScriptDto LeegooScriptImportDto { get; set; }

        #region Constructor
        public PhaseScriptExportFileReturnParameter()
        {

        }
        #endregion
    }
}
