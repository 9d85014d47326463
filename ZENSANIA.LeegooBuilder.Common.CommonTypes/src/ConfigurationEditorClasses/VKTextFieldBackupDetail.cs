/*
 * Plain carrier pairing a component id and field name with a text value.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
    public class VKTextFieldBackupDetail
    {
        public Guid ComponentId { get; set; }
        public string FieldName { get; set; }
        public string Value { get; set; }
    }
}
