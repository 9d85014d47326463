/*
 * Describes how a complement table links to a related table by naming each table and its link and
 * key fields as strings. Four nullable int switches cover the copy, appendix, delete and
 * export/import handling of a proposal. There are no navigation properties, so the tables are
 * referenced only by name.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;

    public class SYS_COMPLEMENTTABLES
    {
        public System.Guid SYS_COMPLEMENTTABLES_ID { get; set; }
        public string RELATEDTABLENAME { get; set; }
        public string RELATEDTABLELINKFIELDNAME { get; set; }
        public string COMPLEMENTTABLENAME { get; set; }
        public string COMPLEMENTTABLELINKFIELDNAME { get; set; }
        public string COMPLEMENTTABLEKEYFIELDNAME { get; set; }
        /// <summary>
        /// Each CONDUCT switch is a nullable int, so null is a state of its own alongside every
        /// numeric value.
        /// </summary>
        public Nullable<int> CONDUCTCOPYOFPROPOSAL { get; set; }
        public Nullable<int> CONDUCTAPPENDIXTOPROPOSAL { get; set; }
        public Nullable<int> CONDUCTDELETEPROPOSAL { get; set; }
        public Nullable<int> CONDUCTEXPORTIMPORTPROPOSAL { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }

        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    }
}
