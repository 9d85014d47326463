/*
 * Describes one link between a foreign table and field and a primary table and field. Each of
 * these is held twice, as a nullable Guid id and as a name, along with the constraint name and the
 * child and parent class property and attribute strings. There are no navigation properties, so
 * the ids and names are never checked against each other here.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_LEEGOOCONSTRAINT
    {
        public System.Guid SYS_LEEGOOCONSTRAINT_ID { get; set; }
        public Nullable<System.Guid> FOREIGN_TABLE_ID { get; set; }
        public string FOREIGN_TABLENAME { get; set; }
        public Nullable<System.Guid> FOREIGN_FIELD_ID { get; set; }
        public string FOREIGN_FIELDNAME { get; set; }
        public Nullable<System.Guid> PRIMARY_TABLE_ID { get; set; }
        public string PRIMARY_TABLENAME { get; set; }
        public Nullable<System.Guid> PRIMARY_FIELD_ID { get; set; }
        public string PRIMARY_FIELDNAME { get; set; }
        public string FOREIGN_CONSTRAINTNAME { get; set; }
        public string CHILD_CLASS_PROPERTY { get; set; }
        public string PARENT_CLASS_PROPERTY { get; set; }
        public string CHILD_CLASS_ATTRIBUTES { get; set; }
        public string PARENT_CLASS_ATTRIBUTES { get; set; }
    }
}
