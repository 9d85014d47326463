/*
 * Describes one entry of a SYS_LEEGOOTABLE by its FIELD_POS, FIELD_NAME, FIELD_TYPE, FIELD_LENGTH,
 * FIELD_NULL, FIELD_DEFAULT and CLASSPROPERTY_NAME. It also holds optional primary table and field
 * ids and the constraint and class property names. The owning table is reachable through the
 * nullable SYS_LEEGOOTABLE_ID and through the navigation property, while TABLE_NAME keeps a
 * separate text copy that nothing here keeps in step.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_LEEGOOFIELD
    {
        public System.Guid SYS_LEEGOOFIELD_ID { get; set; }
        public Nullable<System.Guid> SYS_LEEGOOTABLE_ID { get; set; }
        public string TABLE_NAME { get; set; }
        public Nullable<int> FIELD_POS { get; set; }
        public string FIELD_NAME { get; set; }
        public string FIELD_TYPE { get; set; }
        /// <summary>
        /// FIELD_LENGTH is text, not a number, so callers must parse it, and handle null, before
        /// using it as a number.
        /// </summary>
        public string FIELD_LENGTH { get; set; }
        public Nullable<int> FIELD_NULL { get; set; }
        public string FIELD_DEFAULT { get; set; }
        public string COMMENT { get; set; }
        public string KEY_TO { get; set; }
        public string CLASSPROPERTY_NAME { get; set; }
        public Nullable<System.Guid> PRIMARY_TABLE_ID { get; set; }
        public Nullable<System.Guid> PRIMARY_FIELD_ID { get; set; }
        public string FOREIGN_CONSTRAINTNAME { get; set; }
        public string CHILD_CLASS_PROPERTY { get; set; }
        public string PARENT_CLASS_PROPERTY { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
    
        public virtual SYS_LEEGOOTABLE SYS_LEEGOOTABLE { get; set; }
    }
}
