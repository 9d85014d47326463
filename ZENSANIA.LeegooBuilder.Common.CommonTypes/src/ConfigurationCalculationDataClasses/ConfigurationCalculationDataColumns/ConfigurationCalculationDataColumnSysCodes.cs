using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    /// <summary>
    /// Column whose values are picked from a list of system codes; it ignores the hide-value
    /// setting.
    /// </summary>
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnSysCodes : IgnoreIsHideValueConfigurationCalculationDataColumnBase
    {
        /// <summary>
        /// Gets or sets the name of the configuration attribute used
        /// </summary>
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the name of the systemcode that is used
        /// </summary>
        public string DataGrp { get; set; }

        /// <summary>
        /// Gets or sets the systemcodes used in this column - can be null if the real text of the property or AO should be used
        /// </summary>
        public SysCodes SysCodes { get; set; }

        public override string FieldName => PropertyName;

        /// <summary>
        /// Gets or sets the flag whether the short form instead of the long form for the text is represented
        /// </summary>
        public bool UseShortForm { get; set; }

        /// <summary>
        /// Gets or sets the SysCodeFunctions that has to be used to format values of the column
        /// </summary>
        public SysCodeFunctionsType SysCodeFunction { get; set; }

        public ConfigurationCalculationDataColumnSysCodes(string propertyName, string dataGrp, SysCodes sysCodes)
            : base()
        {
            // FieldName comes from PropertyName, so it must be assigned before the column is used.
            PropertyName = propertyName;
            DataGrp = dataGrp;
            // The list passed in is stored and then changed in place, so the caller's list gains
            // the extra entry too.
            SysCodes = sysCodes;
            // Add empty entry
            SysCodes?.Insert(0, new SysCodeItem() { Code = -1 });
            ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
            ReferenceHintParameters.Add(PropertyName);
            DataType = ConfigurationCalculationDataType.UnKnown;
            ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.SysCodes;
        }
    }
}
