/*
 * Records one application entry: a source computer name and file name, a parameter string,
 * nullable RUNMODAL and TEMPLATE ints, optional file bytes and audit columns. It also holds the
 * SYS_TOOLS rows that refer to it, in a set that the constructor creates empty.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;

    public class SYS_APPLICATIONS
    {
        public SYS_APPLICATIONS()
        {
            this.SYS_TOOLS = new HashSet<SYS_TOOLS>();
        }

        public System.Guid SYS_APPLICATIONS_ID { get; set; }
        /// <summary>
        /// LFDNR is a string, not a number, so sorting on it compares text. For example, "10" sorts
        /// before "9".
        /// </summary>
        public string LFDNR { get; set; }
        public string SOURCECOMPUTERNAME { get; set; }
        public string SOURCEFILENAME { get; set; }
        public string PARAMETERSTRING { get; set; }
        public Nullable<int> RUNMODAL { get; set; }
        public Nullable<int> TEMPLATE { get; set; }
        public byte[] FILEDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<SYS_TOOLS> SYS_TOOLS { get; set; }
    }
}
