/*
 * Holds one FO_GUIDEFS row belonging to an FO_CONFIGURATOR. It has OBJ_NAME and OBJ_TYP strings,
 * nullable position and size integers, a PROPERTIES string and an optional STAMM_IMAGES link. It
 * can point at another FO_GUIDEFS, hold a set of them, and own a set of FO_GUIDEFSDICTIONARY text
 * rows.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_GUIDEFS
    {
        /// <summary>
        /// Both sets start empty, so child entries and texts can be added to a new instance without
        /// a null check.
        /// </summary>
        public FO_GUIDEFS()
        {
            this.FO_GUIDEFS1 = new HashSet<FO_GUIDEFS>();
            this.FO_GUIDEFSDICTIONARY = new HashSet<FO_GUIDEFSDICTIONARY>();
        }
    
        public System.Guid FO_GUIDEFS_ID { get; set; }
        public string GUIDEFID { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATOR_ID { get; set; }
        public string OBJ_NAME { get; set; }
        public string OBJ_TYP { get; set; }
        /// <summary>
        /// PARENT is a plain Guid. FO_GUIDEFS2 and FO_GUIDEFS1 are separate properties, and this
        /// class never sets one from another.
        /// </summary>
        public Nullable<System.Guid> PARENT { get; set; }
        /// <summary>
        /// POSX, POSY, SIZEX, SIZEY and POSI are all nullable, so layout code must choose a value
        /// whenever any of them is null.
        /// </summary>
        public Nullable<int> POSX { get; set; }
        public Nullable<int> POSY { get; set; }
        public Nullable<int> SIZEX { get; set; }
        public Nullable<int> SIZEY { get; set; }
        public string PROPERTIES { get; set; }
        public Nullable<System.Guid> STAMM_IMAGES_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> POSI { get; set; }
    
        public virtual FO_CONFIGURATOR FO_CONFIGURATOR { get; set; }
        public virtual ICollection<FO_GUIDEFS> FO_GUIDEFS1 { get; set; }
        public virtual FO_GUIDEFS FO_GUIDEFS2 { get; set; }
        public virtual STAMM_IMAGES STAMM_IMAGES { get; set; }
        public virtual ICollection<FO_GUIDEFSDICTIONARY> FO_GUIDEFSDICTIONARY { get; set; }
    }
}
