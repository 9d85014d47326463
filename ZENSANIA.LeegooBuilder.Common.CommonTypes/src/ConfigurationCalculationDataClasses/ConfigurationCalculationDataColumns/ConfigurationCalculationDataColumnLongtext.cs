using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    /// <summary>
    /// Represents a calculation data column for longtext
    /// </summary>
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnLongtext : ConfigurationCalculationDataColumnBase
    {
        /// <summary>
        /// Backing field, so the setter can derive UniqueFieldName each time the full name changes.
        /// </summary>
        private string _fullyQualifiedFieldName;

        public int SysCodesCode { get; set; }

        public string Language { get; set; }

        public string PropertyName => "Longtext";

        public override string FieldName => PropertyName;

        /// <see cref="ConfigurationCalculationDataColumnBase.FullyQualifiedFieldName"/>
        [DataMember]
        public override string FullyQualifiedFieldName
        {
            get { return _fullyQualifiedFieldName; }
            set
            {
                _fullyQualifiedFieldName = value;
                // Reads the property back after assigning the field; a null value gives a null UniqueFieldName.
                UniqueFieldName = FullyQualifiedFieldName?.Replace('.', '_');
                // "Item.Longtext(1, DE)" becomes "Item_Longtext_1_DE_": the dot, comma, brackets
                // and space turn into underscores and one pass collapses doubled underscores;
                // longer runs are only shortened once.
                UniqueFieldName = UniqueFieldName?.Replace(',', '_').Replace('(', '_').Replace(')', '_').Replace(' ', '_').Replace("__", "_");
            }
        }

        /// <summary>
        /// Gets or sets the flag that defines whether the longtext needs to be loaded asynchronously
        /// </summary>
        public bool IsAsyncLoading { get; set; }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ConfigurationCalculationDataColumnLongtext" /> class.
        /// </summary>
        public ConfigurationCalculationDataColumnLongtext(int sysCodesCode, string language)
            : base()
        {
            this.SysCodesCode = sysCodesCode;
            this.Language = language;
            // The constructor always starts with synchronous loading; callers switch it on
            // afterwards.
            IsAsyncLoading = false;
            ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
            ReferenceHintParameters.Add(PropertyName);
            DataType = ConfigurationCalculationDataType.UnKnown;
            // Unlike most fixed columns here, longtext stays editable.
            IsReadOnly = false;
            ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.LongText;
        }
    }
}
