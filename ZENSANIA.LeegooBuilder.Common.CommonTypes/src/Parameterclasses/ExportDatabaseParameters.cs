/*
 * Carries database export settings as a data contract: a target path, an export mode, an
 * ExludeTablesString and the ExcludeType of that string.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ExportDatabaseParameters
    {
        [DataMember]
        public string ExportPath { get; set; }

        [DataMember]
        public DatabaseExportMode ExportMode { get; set; }

        [DataMember]
        public string ExludeTablesString { get; set; }

        [DataMember]
        public ExcludeStringType ExcludeType { get; set; }
    }
}
