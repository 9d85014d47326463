/*
 * A record tied to a SYS_APPLICATIONS entry, with an optional STAMM_IMAGES reference and
 * SYS_SCRIPTS_ID, COMMANDTYPE and COMMANDPARAMETERS, and several nullable integer flags. It owns
 * SYS_TOOLRIGHTS rows and SYS_TOOLSDICTIONARY rows through collections. It also refers to its own
 * type twice: SYS_TOOLS1 is a collection of SYS_TOOLS and SYS_TOOLS2 is a single SYS_TOOLS, so one
 * instance can hold others and point at one, next to the separate PARENT Guid.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_TOOLS
    {
        /// <summary>
        /// The three collections, including the self-typed SYS_TOOLS1, start empty, so a new
        /// instance can be filled without null checks. SYS_TOOLS2 stays null until it is set.
        /// </summary>
        public SYS_TOOLS()
        {
            this.SYS_TOOLRIGHTS = new HashSet<SYS_TOOLRIGHTS>();
            this.SYS_TOOLS1 = new HashSet<SYS_TOOLS>();
            this.SYS_TOOLSDICTIONARY = new HashSet<SYS_TOOLSDICTIONARY>();
        }
    
        public System.Guid SYS_TOOLS_ID { get; set; }
        public Nullable<System.Guid> SYS_APPLICATIONS_ID { get; set; }
        public Nullable<int> LFD { get; set; }
        public Nullable<int> PROGRAMM { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<System.Guid> PARENT { get; set; }
        public Nullable<int> TYPE { get; set; }
        public Nullable<System.Guid> STAMM_IMAGES_ID { get; set; }
        public Nullable<int> BASEDATAMODIFICATION { get; set; }
        public Nullable<int> CONFIGURATIONDATAMODIFICATION { get; set; }
        public Nullable<int> COMMANDTYPE { get; set; }
        public string COMMANDPARAMETERS { get; set; }
        public Nullable<int> MODAL { get; set; }
        public Nullable<int> ISSTATIC { get; set; }
        public Nullable<System.Guid> SYS_SCRIPTS_ID { get; set; }
    
        public virtual STAMM_IMAGES STAMM_IMAGES { get; set; }
        public virtual SYS_APPLICATIONS SYS_APPLICATIONS { get; set; }
        public virtual ICollection<SYS_TOOLRIGHTS> SYS_TOOLRIGHTS { get; set; }
        public virtual ICollection<SYS_TOOLS> SYS_TOOLS1 { get; set; }
        public virtual SYS_TOOLS SYS_TOOLS2 { get; set; }
        public virtual ICollection<SYS_TOOLSDICTIONARY> SYS_TOOLSDICTIONARY { get; set; }
    }
}
