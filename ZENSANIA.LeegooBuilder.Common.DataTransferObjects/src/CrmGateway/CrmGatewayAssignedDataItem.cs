using ZENSANIA.DataTransfer.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Holds the actual assigned data between external item and internal item within the <see cref="CrmGatewayDataItemAssignmentMap"/>
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public partial class CrmGatewayAssignedDataItem
    {
        /// <summary>
        /// Assignment Direction
        /// </summary>
        [DataMember]
        public AssignmentDirection AssignmentDirection { get; set; }

        /// <summary>
        /// External item
        /// </summary>
        [XmlIgnore]
        [DataMember]
        [IgnoreDataMember]
        public CrmGatewayImportDataItem ExternalItem { get; set; }

        /// <summary>
        /// External itm Fully Qualified Property Name
        /// This property does not exist in <see cref="CrmGatewayDataItemAssignmentMap"/> - it is used for getting the real property name used in a data import
        /// </summary>
        [DataMember]
        public string ExternalItemFullyQualifiedPropertyName { get; set; }

        /// <summary>
        /// Internal item
        /// </summary>
        [XmlIgnore]
        [DataMember]
        [IgnoreDataMember]
        public CrmGatewayLeegooBuilderDataItem InternalItem { get; set; }

        /// <summary>
        /// Internal item Fully Qualified Property Name
        /// This property does not exist in <see cref="CrmGatewayDataItemAssignmentMap"/> - it is used for getting the real property name used in a data import
        /// </summary>
        [DataMember]
        public string InternalItemFullyQualifiedPropertyName { get; set; }

        /// <summary>
        /// IsKeyItem
        /// </summary>
        [DataMember]
        public bool IsKeyItem { get; set; }

        /// <summary>
        /// Backing field. The setter below keeps ValueConverterId in step with it.
        /// </summary>
        private ICrmDataValueConverter _valueConverter;
        /// <summary>
        /// Selected value converter
        /// </summary>
        [XmlIgnore]
        [DataMember]
        [IgnoreDataMember]
        public ICrmDataValueConverter ValueConverter
        {
            get
            {
                return _valueConverter;
            }

            set
            {
                _valueConverter = value;
                // ValueConverter itself is excluded from XML and data contract output, so this Id
                // is what survives serialization. A null converter clears the Id. Setting
                // ValueConverterId directly does not change the converter.
                ValueConverterId = ValueConverter?.Id;
            }
        }

        /// <summary>
        /// Value convert description
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string ValueConverterDescription => ValueConverter?.Description ?? string.Empty;

        /// <summary>
        /// Value Converter Id
        /// This property does not exist in <see cref="CrmGatewayDataItemAssignmentMap"/> - it is used for getting the real property name used in a data import
        /// </summary>
        [DataMember]
        public Guid? ValueConverterId { get; set; }


        /// <summary>
        /// Initializes a new instance of the CrmGatewayAssignedDataItem class
        /// </summary>
        public CrmGatewayAssignedDataItem(CrmGatewayImportDataItem externalItem, ICrmDataValueConverter valueConverter, CrmGatewayLeegooBuilderDataItem internalItem
            , bool? isKeyItem = null)
        {
            // Both items must be non-null, because their FullyQualifiedPropertyName is read right
            // away. The names are copied now, so renaming an item later does not update these
            // strings.
            ExternalItem = externalItem;
            ExternalItemFullyQualifiedPropertyName = externalItem.FullyQualifiedPropertyName;
            ValueConverter = valueConverter;
            InternalItem = internalItem;
            InternalItemFullyQualifiedPropertyName = internalItem.FullyQualifiedPropertyName;
            // A missing key flag counts as not a key item.
            IsKeyItem = isKeyItem ?? false;
        }

        /// <summary>
        /// Initializes a new instance of the CrmGatewayAssignedDataItem class
        /// </summary>
        public CrmGatewayAssignedDataItem()
        {
        }
    }
}
