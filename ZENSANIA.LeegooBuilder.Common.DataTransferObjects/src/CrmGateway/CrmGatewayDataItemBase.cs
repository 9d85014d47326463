using ZENSANIA.DataTransfer.Attributes;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes a data item
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmGatewayDataItemBase 
    {
        /// <summary>
        /// The DataType of this data item - because Crm data is always passed within strings the real data type is available through this property
        /// </summary>
        [DataMember]
        public Type DataType { get; set; }

        /// <summary>
        /// The status of this item (whether it is modified, new or gets removed)
        /// </summary>
        [DataMember]
        public AssignStatus Status { get; set; }

        /// <summary>
        /// The data property name (Crm-field-name or .syt meta-data column name)
        /// </summary>
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>
        /// The data property name (Crm-field-name or .syt meta-data column name)
        /// </summary>
        [DataMember]
        public string FullyQualifiedPropertyName { get; set; }

        /// <summary>
        /// Backing field. The setter moves its previous content into OriginalDataValue before
        /// overwriting it.
        /// </summary>
        private string _dataValue;

        /// <summary>
        /// The data value
        /// </summary>
        [DataMember]
        public string DataValue
        {
            get
            {
                return _dataValue;
            }

            // Each assignment replaces OriginalDataValue with the value from just before it, not
            // the very first value. Setting "A" then "B" leaves "A"; setting "C" next leaves "B".
            // The first assignment stores null.
            set
            {
                // Backup first original data value.
                OriginalDataValue = DataValue;

                _dataValue = value;
            }
        }

        /// <summary>
        /// Class name
        /// </summary>
        [DataMember]
        public string ClassName { get; set; }

        /// <summary>
        /// Original FullyQualifiedPropertyName
        /// This is needed since Fields could be renamed (e.g. crmfield.syt <=> crmfield1.syt) and then already configured mappings and termbinds would
        /// be broken - With this property the DataTransferService
        /// is able to check for other possible FullyQualifiedPropertyName when processing .syt file assignments
        /// </summary>
        [DataMember]
        public string OriginalFullyQualifiedPropertyName { get; set; }

        /// <summary>
        /// Original data value
        /// </summary>
        [IgnoreDataMember]
        public string OriginalDataValue { get; private set; }

        /// <summary>
        /// Flag indicated weather data item can be edited in GUI
        /// </summary>
        [IgnoreDataMember]
        public bool HideInEditor { get; set; }
    }
}
