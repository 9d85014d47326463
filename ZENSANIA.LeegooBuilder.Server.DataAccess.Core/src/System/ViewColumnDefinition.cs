/*
 * Describes one column of a view as a data contract: its field name, category and data type, plus
 * display settings such as header, width, fixation and font. DataType is computed from
 * FieldDataType through FieldDataTypeHelper and cannot be set. Fixation is stored once as a
 * nullable int and exposed in three ways: raw, as a bool, and as ColumnFixation through the
 * interface. The serialization callbacks set IsSerializing and IsDeserializing while the
 * serializer is working on the instance.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    [IsScriptRelevant]
    public class ViewColumnDefinition : IViewColumnDefinition
    {
        public ViewColumnDefinition()
        {
        }


        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// This property has no DataMember attribute, so it is not serialized.
        /// </summary>
        public SysCodeFunctionsType SysCodeFunction { get; set; }

        [DataMember]
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldCategory FieldCategory { get; set; }

        public Type DataType
        {
            // Returns null when FieldDataType has no value. The setter discards any assigned
            // value.
            get { return FieldDataType.HasValue ? FieldDataTypeHelper.GetFieldDataType(FieldDataType.Value) : null; }
            set { }
        }

        [DataMember]
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType? FieldDataType { get; set; }

        [DataMember]
        public bool IsViewOnly { get; set; }

        [DataMember]
        public int? Digits { get; set; }

        [DataMember]
        public string HeaderText { get; set; }

        [DataMember]
        public string ToolTip { get; set; }

        [DataMember]
        public int? Fixed { get; set; }

        [IgnoreDataMember]
        public bool FixedBool
        {
            // Only a stored value of 1 counts as true; null and any other number read as false.
            // Setting false stores 0, not null.
            get { return Fixed.GetValueOrDefault() == 1; }
            set { Fixed = value ? 1 : 0; }
        }

        [IgnoreDataMember]
        ColumnFixation? IViewColumnDefinition.Fixed
        {
            get
            {
                // The int is cast straight to the enum, so any stored number passes through
                // unchecked. Null maps to null in both directions.
                return Fixed == null ? null : (ColumnFixation?) Fixed.GetValueOrDefault();
            }
            set
            {
                Fixed = value == null ? (int?) null : (int) value.GetValueOrDefault();
            }
        }

        [DataMember]
        public string Comment { get; set; }
        
        [DataMember]
        public string Rule { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public int MaxLength { get; set; }

        [DataMember]
        public string DataGrp { get; set; }


        [DataMember]
        public string FontAttributes { get; set; }

        [DataMember]
        public double FontSize { get; set; }

        [DataMember]
        public bool IsFontBold { get; set; }

        [DataMember]
        public bool IsFontItalic { get; set; }

        [DataMember]
        public bool IsFontUnderline { get; set; }

        public override string ToString()
        {
            // For example, a field named "Price" with category X prints as "Price (X)".
            return $"{FieldName} ({FieldCategory})";
        }

        public bool IsDeserializing { get; private set; }

        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext sc)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext sc)
        {
            IsDeserializing = false;
        }

        public bool IsSerializing { get; private set; }

        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext sc)
        {
            IsSerializing = true;
        }

        [OnSerialized]
        internal void OnSerializedMethod(StreamingContext sc)
        {
            IsSerializing = false;
        }
    }
}
