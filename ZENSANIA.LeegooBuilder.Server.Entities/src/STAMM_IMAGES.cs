/*
 * Stores an image as raw bytes together with its file type, description, size, hash string and an
 * optional STAMM_CATEGORIES link. It also lists the FO_GUIDEFS, FO_MERKMALDEF, FO_MERKMALVAL and
 * SYS_TOOLS rows that refer to it. The constructor gives each of these four collections an empty
 * set, while STAMM_CATEGORIES starts null.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;

    public class STAMM_IMAGES
    {
        public STAMM_IMAGES()
        {
            this.FO_GUIDEFS = new HashSet<FO_GUIDEFS>();
            this.FO_MERKMALDEF = new HashSet<FO_MERKMALDEF>();
            this.FO_MERKMALVAL = new HashSet<FO_MERKMALVAL>();
            this.SYS_TOOLS = new HashSet<SYS_TOOLS>();
        }

        public System.Guid STAMM_IMAGES_ID { get; set; }
        public string IMAGEID { get; set; }
        public Nullable<int> FILETYPE { get; set; }
        /// <summary>
        /// WIDTH, HEIGHT and HASHCODE are separate properties. Replacing IMAGEDATA does not
        /// recompute them, so they have to be updated together with the bytes.
        /// </summary>
        public byte[] IMAGEDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string DESCRIPTION { get; set; }
        public Nullable<int> WIDTH { get; set; }
        public Nullable<int> HEIGHT { get; set; }
        public string HASHCODE { get; set; }
        public Nullable<System.Guid> STAMM_CATEGORIES_ID { get; set; }
    
        public virtual ICollection<FO_GUIDEFS> FO_GUIDEFS { get; set; }
        public virtual ICollection<FO_MERKMALDEF> FO_MERKMALDEF { get; set; }
        public virtual ICollection<FO_MERKMALVAL> FO_MERKMALVAL { get; set; }
        public virtual STAMM_CATEGORIES STAMM_CATEGORIES { get; set; }
        public virtual ICollection<SYS_TOOLS> SYS_TOOLS { get; set; }
    }
}
