/*
 * Serializable request naming scripts by Guid, plus an ExportAllScripts flag. How the two combine
 * is left to the consumer, and ScriptIds starts null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media.Media3D;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ExportScriptsParameter
    {

        [DataMember]
        public List<Guid> ScriptIds { get; set; }

        [DataMember]
        public bool ExportAllScripts { get; set; }

        #region Constructor
        public ExportScriptsParameter()
        {

        }
        #endregion
    }
}
