/*
 * Serializable import request holding an ImportScriptsType mode, the Guids of the selected
 * scripts, a LeegooScriptDto in AllScriptsDto and a ReleaseImported flag. The constructor does
 * nothing, so the list and the DTO start null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZensaniaDataTransfer.DTO.Scripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ImportScriptsParameter
    {
        [DataMember]
        public ImportScriptsType ImportScriptsType { get; set; }
        [DataMember]
        public List<Guid> SelectedScripts { get; set; }
        [DataMember]
        public LeegooScriptDto AllScriptsDto { get; set; }
        [DataMember]
        public bool ReleaseImported { get; set; }

        #region Constructor
        public ImportScriptsParameter()
        {

        }
        #endregion
    }
}
