/*
 * Stores a template file as its bytes, with a file type string, file name, description, hash
 * string and an optional STAMM_CATEGORIES link. The class has no constructor, and its single
 * navigation starts null.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;

    public class STAMM_TEMPLATES
    {
        public System.Guid STAMM_TEMPLATES_ID { get; set; }
        public string FILETYPE { get; set; }
        public string FILENAME { get; set; }
        /// <summary>
        /// HASHCODE is not derived from FILEDATA anywhere in this class, so whoever changes the
        /// bytes must also update the hash.
        /// </summary>
        public byte[] FILEDATA { get; set; }
        public string DESCRIPTION { get; set; }
        public string HASHCODE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<System.Guid> STAMM_CATEGORIES_ID { get; set; }
    
        public virtual STAMM_CATEGORIES STAMM_CATEGORIES { get; set; }
    }
}
