/*
 * A record holding a TABLE_NAME with CLASS_NAME, CONTAINER_NAME and ASSEMBLY_NAME strings, plus
 * nullable CODE_FLAG and IS_TREESTRUCTURE integers. It owns its SYS_LEEGOOFIELD rows through one
 * collection, and each field row points back through its SYS_LEEGOOTABLE_ID.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_LEEGOOTABLE
    {
        /// <summary>
        /// The field collection starts empty, so a new instance can take fields without a null
        /// check.
        /// </summary>
        public SYS_LEEGOOTABLE()
        {
            this.SYS_LEEGOOFIELD = new HashSet<SYS_LEEGOOFIELD>();
        }
    
        public System.Guid SYS_LEEGOOTABLE_ID { get; set; }
        public string TABLE_NAME { get; set; }
        public Nullable<int> CODE_FLAG { get; set; }
        public string COMMENT { get; set; }
        public string CLASS_NAME { get; set; }
        public string CONTAINER_NAME { get; set; }
        public string ASSEMBLY_NAME { get; set; }
        public Nullable<int> IS_TREESTRUCTURE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
    
        public virtual ICollection<SYS_LEEGOOFIELD> SYS_LEEGOOFIELD { get; set; }
    }
}
