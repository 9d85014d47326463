/*
 * Plain carrier pairing a component id and field name with a nullable decimal value.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
    public class VKFieldBackupDetail
    {
        public Guid ComponentId{ get; set; }
        public string FieldName { get; set; }
        public decimal? Value { get; set; }
    }
}
