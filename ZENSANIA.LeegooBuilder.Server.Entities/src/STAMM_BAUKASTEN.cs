/*
 * Holds one STAMM_BAUKASTEN record as plain properties plus references to related entities. These
 * are a STAMM_BASE, a STAMM_BAUKASTENKP, its FO_MERKMALLOGKP and STAMM_BAUKASTEN_CUSTOMVALUE
 * entries, and other STAMM_BAUKASTEN rows reached through two collections and two single
 * references. Apart from the constructor the class has no logic. A key Guid such as STAMM_BASE_ID
 * and the STAMM_BASE reference are separate auto-properties, so setting one does not change the
 * other.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class STAMM_BAUKASTEN
    {
        /// <summary>
        /// Starts every collection property as an empty HashSet so callers can add to it at once.
        /// The single references stay null until set, and since the setters are public a caller can
        /// still replace a collection with null.
        /// </summary>
        public STAMM_BAUKASTEN()
        {
            this.FO_MERKMALLOGKP = new HashSet<FO_MERKMALLOGKP>();
            this.STAMM_BAUKASTEN_CUSTOMVALUE = new HashSet<STAMM_BAUKASTEN_CUSTOMVALUE>();
            // STAMM_BAUKASTEN does not override Equals or GetHashCode, so these sets compare by
            // reference. Adding the same instance twice keeps one entry, while two instances
            // carrying the same STAMM_BAUKASTEN_ID are both kept.
            STAMM_BAUKASTEN1 = new HashSet<STAMM_BAUKASTEN>();
            STAMM_BAUKASTEN11 = new HashSet<STAMM_BAUKASTEN>();
        }
    
        public System.Guid STAMM_BAUKASTEN_ID { get; set; }
        public string BGRNR { get; set; }
        public Nullable<int> POSI { get; set; }
        public Nullable<System.Guid> PAREN { get; set; }
        public Nullable<System.Guid> ALTERN { get; set; }
        /// <summary>
        /// MENGE is a nullable double, so a missing value is null rather than 0.0, and fractional
        /// values are kept.
        /// </summary>
        public Nullable<double> MENGE { get; set; }
        public Nullable<System.Guid> STAMM_BASE_ID { get; set; }
        public Nullable<System.Guid> STAMM_BAUKASTENKP_ID { get; set; }
        public Nullable<System.DateTime> GUEVON { get; set; }
        public Nullable<System.DateTime> GUEBIS { get; set; }
        public Nullable<int> ALWAYS { get; set; }
        public Nullable<int> CONFIR_ { get; set; }
        public string RULETXT { get; set; }
        public Nullable<int> MENGEHERKUNFT { get; set; }
        public Nullable<int> ISTITLE { get; set; }
        public Nullable<int> RELEVANTTYP { get; set; }
        public Nullable<int> NOCOHERENCE { get; set; }
        public Nullable<int> SOURCING { get; set; }
        public string LFDNR { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string STATUS { get; set; }
    
        public virtual ICollection<FO_MERKMALLOGKP> FO_MERKMALLOGKP { get; set; }
        public virtual STAMM_BASE STAMM_BASE { get; set; }
        public virtual ICollection<STAMM_BAUKASTEN_CUSTOMVALUE> STAMM_BAUKASTEN_CUSTOMVALUE { get; set; }
        /// <summary>
        /// Nothing in this class ties STAMM_BAUKASTEN1, STAMM_BAUKASTEN11, STAMM_BAUKASTEN2 or
        /// STAMM_BAUKASTEN3 to PAREN or ALTERN; they are all independent properties.
        /// </summary>
        public virtual ICollection<STAMM_BAUKASTEN> STAMM_BAUKASTEN1 { get; set; }
        public virtual STAMM_BAUKASTEN STAMM_BAUKASTEN2 { get; set; }
        public virtual ICollection<STAMM_BAUKASTEN> STAMM_BAUKASTEN11 { get; set; }
        public virtual STAMM_BAUKASTEN STAMM_BAUKASTEN3 { get; set; }
        public virtual STAMM_BAUKASTENKP STAMM_BAUKASTENKP { get; set; }
    }
}
