/*
 * Serializable request carrying an export file's raw bytes in ExportFileBytes, which stay null
 * until a caller sets them.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class PhaseScriptExportFileParameter
    {
        [DataMember]
        public Byte[] ExportFileBytes { get; set; }

        #region Constructor
        public PhaseScriptExportFileParameter()
        {

        }
        #endregion
    }
}
