/*
 * Holds a STAMM_CATEGORIES record with a nullable PARENT Guid and a TYPE integer. It also carries
 * collections of its STAMM_CATEGORIESDICTIONARY texts, STAMM_IMAGES and STAMM_TEMPLATES, all
 * started empty by the constructor.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class STAMM_CATEGORIES
    {
        public STAMM_CATEGORIES()
        {
            this.STAMM_CATEGORIESDICTIONARY = new HashSet<STAMM_CATEGORIESDICTIONARY>();
            this.STAMM_IMAGES = new HashSet<STAMM_IMAGES>();
            this.STAMM_TEMPLATES = new HashSet<STAMM_TEMPLATES>();
        }
    
        public System.Guid STAMM_CATEGORIES_ID { get; set; }
        /// <summary>
        /// PARENT is only a Guid. Unlike STAMM_CLASSIFICATION, this class has no reference or
        /// collection of its own type, so finding related categories means looking rows up by this
        /// value.
        /// </summary>
        public Nullable<System.Guid> PARENT { get; set; }
        public Nullable<int> TYPE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<STAMM_CATEGORIESDICTIONARY> STAMM_CATEGORIESDICTIONARY { get; set; }
        public virtual ICollection<STAMM_IMAGES> STAMM_IMAGES { get; set; }
        public virtual ICollection<STAMM_TEMPLATES> STAMM_TEMPLATES { get; set; }
    }
}
