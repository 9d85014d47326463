/*
 * Data contracts for exporting and importing scripts. The container holds script definitions, and
 * each definition holds its versions in SYS_SCRIPTSVERSIONS. Both lists start as empty lists, so
 * callers can add items without creating the lists first.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Scripts
{
    /// <summary>A set of scripts with their versions, as exported and imported.</summary>
    [DataContract]
    public class LeegooScriptDto
    {
        [DataMember]
        public List<LeegooScriptDefinition> LeegooScriptDefinitions { get; set; } = new List<LeegooScriptDefinition>();
    }

    /// <summary>A script header row. TYPE holds the caller's script type value.</summary>
    [DataContract]
    public class LeegooScriptDefinition
    {
        [DataMember]
        public Guid SYS_SCRIPTSKP_ID { get; set; }

        [DataMember]
        public string NAME { get; set; }

        [DataMember]
        public dynamic TYPE { get; set; }

        [DataMember]
        public string COMMENTS { get; set; }

        /// <summary>
        /// Nullable: null when no change date or user is recorded.
        /// </summary>
        [DataMember]
        public DateTime? CHG_DATE { get; set; }

        [DataMember]
        public Guid? CHG_USER { get; set; }

        [DataMember]
        public List<LeegooScriptVersions> SYS_SCRIPTSVERSIONS { get; set; } = new List<LeegooScriptVersions>();
    }

    /// <summary>One version of a script. STATUS holds the caller's script status value.</summary>
    [DataContract]
    public class LeegooScriptVersions
    {
        [DataMember]
        public Guid SYS_SCRIPTSVERSIONS_ID { get; set; }

        [DataMember]
        public Guid SYS_SCRIPTSKP_ID { get; set; }

        [DataMember]
        public int VERSION { get; set; }

        [DataMember]
        public string SCRIPT { get; set; }

        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string CLASSIDENTIFIER { get; set; }

        /// <summary>
        /// Typed dynamic like TYPE on the definition: any assigned value compiles, and its members
        /// are resolved only at run time.
        /// </summary>
        [DataMember]
        public dynamic STATUS { get; set; }

        [DataMember]
        public string COMMENTS { get; set; }

        [DataMember]
        public string RELEASECOMMENT { get; set; }

        [DataMember]
        public string REFERENCEDASSEMBLIEs { get; set; }

        [DataMember]
        public DateTime? CHG_DATE { get; set; }

        [DataMember]
        public Guid? CHG_USER { get; set; }
    }
}
