/*
 * Describes one column of a system view. Members marked DataMember form the data contract, while
 * several others carry only a protobuf tag or are ignored entirely. GetClearedFieldName strips a
 * path prefix from FieldName that depends on FieldCategory. GetColumnDataType picks the column's
 * type from FieldCategory and otherwise falls back to PropertyInfo. Fixed is stored as a nullable
 * int, and the explicit IViewColumnDefinition.Fixed and FixedBool present it as a ColumnFixation
 * and as a bool.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.SytemViews
{
    [DataContract]
    public class ViewColumnDefinition : IViewColumnDefinition
    {
        [DataMember]
        [ProtoMember(10)]
        public string Comment { get; set; }

        [DataMember]
        [ProtoMember(20)]
        public int? Digits { get; set; }

        [DataMember]
        [ProtoMember(30)]
        public FieldCategory FieldCategory { get; set; }

        [DataMember]
        [ProtoMember(40)]
        public FieldDataType? FieldDataType { get; set; }

        [DataMember]
        [ProtoMember(50)]
        public string FieldName { get; set; }

        [DataMember]
        [ProtoMember(60)]
        public int? Fixed { get; set; }

        /// <summary>
        /// Casts between the int and ColumnFixation by numeric value, so stored numbers must match
        /// the enum's values; null stays null both ways.
        /// </summary>
        [IgnoreDataMember]
        ColumnFixation? IViewColumnDefinition.Fixed
        {
            get => (ColumnFixation?)Fixed;
            set => Fixed = (int?)value;
        }

        /// <summary>
        /// Reads true only when Fixed is exactly 1, so null, 0 and 2 all read as false. Writing
        /// false stores 0 rather than null; for example, Fixed null, then FixedBool = false, leaves
        /// Fixed = 0.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(70)]
        public bool FixedBool
        {
            get => Fixed == 1;
            set => Fixed = value ? 1 : 0;
        }

        [DataMember]
        [ProtoMember(80)]
        public string HeaderText { get; set; }

        [IgnoreDataMember]
        [ProtoMember(90)]
        public string HeaderTextMarkup { get; set; }

        [IgnoreDataMember]
        [ProtoMember(100)]
        public string HeaderTextTitle { get; set; }

        [DataMember]
        [ProtoMember(110)]
        public Guid Id { get; set; }

        [DataMember]
        [ProtoMember(120)]
        public bool IsViewOnly { get; set; }

        /// <summary>
        /// Not serialized by either serializer, so it is null on a received instance until set
        /// locally; GetColumnDataType falls back to it.
        /// </summary>
        [IgnoreDataMember]
        [ProtoIgnore]
        public PropertyInfo PropertyInfo { get; set; }

        [DataMember]
        [ProtoMember(140)]
        public string Rule { get; set; }

        [DataMember]
        [ProtoMember(150)]
        public string Status { get; set; }

        [DataMember]
        [ProtoMember(160)]
        public SysCodeFunctionsType SysCodeFunction { get; set; }

        [DataMember]
        [ProtoMember(170)]
        public string ToolTip { get; set; }

        /// <summary>
        /// Not serialized by either serializer, so it must be set again on a received instance.
        /// </summary>
        [IgnoreDataMember]
        [ProtoIgnore]
        public Type DataType { get; set; }

        [IgnoreDataMember]
        [ProtoMember(190)]
        public int MaxLength { get; set; }

        [IgnoreDataMember]
        [ProtoMember(200)]
        public string DataGrp { get; set; }

        [IgnoreDataMember]
        [ProtoMember(210)]
        public double Width { get; set; }

        [DataMember]
        [ProtoMember(220)]
        public SysCodePropertyCategory? SysCodeCategory { get; set; }

        [DataMember]
        [ProtoMember(230)]
        public string SysCodeDataGroup { get; set; }
        
        [DataMember]
        [ProtoMember(240)]
        public string FontAttributes { get; set; }
        
        [IgnoreDataMember]
        [ProtoMember(250)]
        public double FontSize { get; set; }
        
        [DataMember]
        [ProtoMember(260)]
        public bool IsFontBold { get; set; }

        [  DataMember]
        [ProtoMember(270)]
        public bool IsFontItalic { get; set; }
        
        [DataMember]
        [ProtoMember(280)]
        public bool IsFontUnderline { get; set; }

        /// <summary>
        /// Liefert den Feldnamen ohne verweis auf die Property
        /// </summary>
        /// <returns></returns>
        public string GetClearedFieldName()
        {
            // Null or whitespace names are returned unchanged, which also keeps StartsWith below
            // from running on null.
            if (string.IsNullOrWhiteSpace(FieldName))
                return FieldName;

            // Branch order matters: Classification is tested before the general Element prefix,
            // and Element before the plain ConfigurationItem prefix.
            // "ConfigurationItem.Element.Classification.Color" therefore becomes "Color"; with the
            // Element branch first it would become "Classification.Color".
            if (FieldCategory == FieldCategory.Main && FieldName.StartsWith("ConfigurationItem.ComponentVarField"))
            {
                // Replace removes every occurrence of the text anywhere in the name, not only a
                // leading one.
                return FieldName.Replace("ConfigurationItem.ComponentVarField.", string.Empty);
            }
            else if (FieldCategory == FieldCategory.CustomDefinition)
            {
                // CustomDefinition does not test the prefix first; a name without it comes back
                // unchanged.
                return FieldName.Replace("ConfigurationItem.CustomDefinition.", string.Empty);
            }
            else if (FieldCategory == FieldCategory.Main && FieldName.StartsWith("ConfigurationItem.Element.Classification"))
            {
                return FieldName.Replace("ConfigurationItem.Element.Classification.", string.Empty);
            }
            else if (FieldCategory == FieldCategory.Main && FieldName.StartsWith("ConfigurationItem.Element"))
            {
                return FieldName.Replace("ConfigurationItem.Element.", string.Empty);
            }
            else if (FieldCategory is FieldCategory.Main or FieldCategory.Pricing)
            {
                return FieldName.Replace("ConfigurationItem.", string.Empty);
            }
            else if (FieldCategory == FieldCategory.LocalAttribute)
            {
                // A LocalAttribute name without this prefix is returned unchanged.
                return FieldName.Replace("ConfigurationItem.LocalAttribute.", string.Empty);
            }
            else if (FieldCategory == FieldCategory.VKField || FieldCategory == FieldCategory.VKText ||
                     FieldCategory == FieldCategory.Additional)
            {
                // Keeps the last dot-separated segment, e.g. "A.B.Total" gives "Total"; a name
                // with no dot is returned whole, since Split yields at least one element.
                return FieldName.Split(".").LastOrDefault();
            }
            else
            {
                return FieldName;
            }
        }

        /// <summary>
        /// Liefert den Typ des Column anhand des FieldCategory
        /// </summary>
        public System.Type GetColumnDataType()
        {
            // These categories decide the type before PropertyInfo is consulted: VKField is
            // decimal, VKText string and GroupCharacteristics bool.
            if (FieldCategory == FieldCategory.VKField)
            {
                return typeof(decimal);
            }
            else if (FieldCategory == FieldCategory.VKText)
            {
                return typeof(string);
            }
            else if (FieldCategory == FieldCategory.GroupCharacteristics)
            {
                return typeof(bool);
            }
            else if (FieldCategory == FieldCategory.Main)
            {
                // Main fields under the GroupCharacteristics path are also bool; a null FieldName
                // makes the comparison false, and other Main fields fall through.
                if (FieldName?.StartsWith("ConfigurationItem.GroupCharacteristics") == true)
                {
                    return typeof(bool);
                }
            }

            // Returns null when PropertyInfo has not been set.
            return PropertyInfo?.PropertyType;
        }
    }
}
