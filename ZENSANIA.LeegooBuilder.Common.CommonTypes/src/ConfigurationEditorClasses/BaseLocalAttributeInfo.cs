/*
 * A plain data holder for one local attribute. It carries an ID, name, description and type code,
 * an optional numeric range with allowed range values, and a base value. It also holds a unit, a
 * view-only flag, an output level, a class, a mask and an optional value ID. Every property is a
 * public auto-property marked DataMember, and the class has no behavior of its own.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
    public class BaseLocalAttributeInfo
    {

        [DataMember]
        public Guid LocalAttributeId { get; set; }

        [DataMember]
        public string AttributeName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string AttributeType { get; set; }

        [DataMember]
        public double? RangeFrom { get; set; }

        [DataMember]
        public double? RangeTo { get; set; }

        [DataMember]
        public ElementAttributeRangeValues RangeValues { get; set; }

        [DataMember]
        public object BaseDataValue { get; set; }

        [DataMember]
        public int Unit { get; set; }

        [DataMember]
        public bool IsViewOnly { get; set; }

        [DataMember]
        public int OutputLevel { get; set; }

        [DataMember]
        public string Class { get; set; }

        [DataMember]
        public string Mask { get; set; }

        [DataMember]
        public Guid? LocalAttributeValueID { get; set; }

    }
}
