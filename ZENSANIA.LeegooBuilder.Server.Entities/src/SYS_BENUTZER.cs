/*
 * Holds one user row: user name and id, language, login fields, links to a contact, a profile and
 * a customize entry, and optional file bytes. It also holds the documents, projects, base items,
 * texts, group memberships, settings and script test assignments tied to the user. The constructor
 * creates empty sets for all eleven collections, while STAMM_KONTAKT, SYS_PROFILE and
 * SYS_CUSTOMIZEKP start null. Group membership runs through SYS_BENUTZERGRP rows rather than a
 * direct collection of groups.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;

    public class SYS_BENUTZER
    {
        public SYS_BENUTZER()
        {
            this.KONFIG_BELEG = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG1 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG2 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_ENTRY = new HashSet<KONFIG_ENTRY>();
            this.KONFIG_PROJEKT = new HashSet<KONFIG_PROJEKT>();
            this.STAMM_BASE = new HashSet<STAMM_BASE>();
            this.STAMM_TEXT = new HashSet<STAMM_TEXT>();
            this.STAMM_TEXT1 = new HashSet<STAMM_TEXT>();
            this.SYS_BENUTZERGRP = new HashSet<SYS_BENUTZERGRP>();
            this.SYS_USERSETTINGS = new HashSet<SYS_USERSETTINGS>();
            this.SYS_SCRIPTSTESTASSIGNMENTS = new HashSet<SYS_SCRIPTSTESTASSIGNMENTS>();
        }

        public System.Guid SYS_BENUTZER_ID { get; set; }
        public Nullable<int> PASSIVE { get; set; }
        /// <summary>
        /// STAMM_KONTAKT_ID, SYS_CUSTOMIZEKP_ID and SYS_PROFILE_ID sit beside matching navigations
        /// below, but the class does not keep an id and its navigation in step.
        /// STAMM_BAUKASTENKP_ID and KONFIG_BELEG_ID have no single navigation here.
        /// </summary>
        public Nullable<System.Guid> STAMM_KONTAKT_ID { get; set; }
        public string USERNAME { get; set; }
        public Nullable<int> AUTO_LOGIN { get; set; }
        public Nullable<System.DateTime> KENN_DATE { get; set; }
        public string SPRACHE { get; set; }
        public string CHECKSUM { get; set; }
        public Nullable<System.Guid> STAMM_BAUKASTENKP_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BELEG_ID { get; set; }
        public Nullable<System.Guid> SYS_CUSTOMIZEKP_ID { get; set; }
        public Nullable<int> UEBERSETZER { get; set; }
        public Nullable<System.Guid> SYS_PROFILE_ID { get; set; }
        public Nullable<int> DEFAULTUSER { get; set; }
        public Nullable<int> DEPARTMENT { get; set; }
        public byte[] FILEDATA { get; set; }
        public string USERID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        /// <summary>
        /// KENNWORT is held as a byte array, not a string, so any comparison has to be made on
        /// bytes rather than text.
        /// </summary>
        public byte[] KENNWORT { get; set; }
        public string WINDOWSLOGIN { get; set; }
        public Nullable<System.DateTime> LASTLOGIN { get; set; }
        public string ACCOUNTDOMAINSID { get; set; }
    
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG1 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG2 { get; set; }
        public virtual ICollection<KONFIG_ENTRY> KONFIG_ENTRY { get; set; }
        public virtual ICollection<KONFIG_PROJEKT> KONFIG_PROJEKT { get; set; }
        public virtual ICollection<STAMM_BASE> STAMM_BASE { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT { get; set; }
        /// <summary>
        /// STAMM_TEXT and STAMM_TEXT1 are two independent sets of texts. They are the user-side
        /// ends of the two SYS_BENUTZER links on STAMM_TEXT.
        /// </summary>
        public virtual ICollection<STAMM_TEXT> STAMM_TEXT { get; set; }
        public virtual ICollection<STAMM_TEXT> STAMM_TEXT1 { get; set; }
        public virtual SYS_CUSTOMIZEKP SYS_CUSTOMIZEKP { get; set; }
        public virtual SYS_PROFILE SYS_PROFILE { get; set; }
        public virtual ICollection<SYS_BENUTZERGRP> SYS_BENUTZERGRP { get; set; }
        public virtual ICollection<SYS_USERSETTINGS> SYS_USERSETTINGS { get; set; }
        public virtual ICollection<SYS_SCRIPTSTESTASSIGNMENTS> SYS_SCRIPTSTESTASSIGNMENTS { get; set; }
    }
}
