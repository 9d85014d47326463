/*
 * Defines the calculation data column for a local attribute, plus UsedTypeHelper, which maps a
 * .NET type to a ConfigurationCalculationDataType. The column's FieldName is its AttributeName.
 * The two-argument constructor stores the name, sets the local attribute hint term with the name
 * as its parameter, and takes DataType from UsedTypeHelper. The parameterless constructor sets
 * none of these. LocalAttributeInfo is not a DataMember, and neither constructor assigns it.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    /// <summary>
    /// Represents a calculation data column for local attributes 
    /// </summary>
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnLocalAttribute : ConfigurationCalculationDataColumnBase
    {
        public LocalAttributeInfo LocalAttributeInfo { get; set; }

        [DataMember]
        public string AttributeName { get; set; }

        /// <see cref="ConfigurationCalculationDataColumnBase.FieldName"/>
        [DataMember]
        public override string FieldName => AttributeName;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ConfigurationCalculationDataColumnLocalAttribute"/> class.
        /// </summary>
        public ConfigurationCalculationDataColumnLocalAttribute()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ConfigurationCalculationDataColumnLocalAttribute"/> class.
        /// </summary>
        /// <param name="attributeName">Attribute name</param>
        public ConfigurationCalculationDataColumnLocalAttribute(string attributeName, Type dataType)
            : base()
        {
            AttributeName = attributeName;
            this.ReferenceHintTermId = "CalculationDataColumnLocalAttributeHintTermId";
            this.ReferenceHintParameters.Add(attributeName);
            // For example, typeof(int?) gives Integer, and any type missing from the helper's list
            // gives UnKnown.
            DataType = UsedTypeHelper.GetUsedTypeByGivenType(dataType);
        }


    }

    /// <summary>
    /// A stateless helper with one static method that checks the given type against a fixed list,
    /// in order.
    /// </summary>
    public class UsedTypeHelper
    {
        public static ConfigurationCalculationDataType GetUsedTypeByGivenType(Type type)
        {
            if (type == TypeOfHelper.TypeOfString)
            {
                return ConfigurationCalculationDataType.String;
            }
            // Plain and nullable forms map to the same value, so a column cannot tell double from
            // double? afterwards.
            if (type == TypeOfHelper.TypeOfDouble || type == TypeOfHelper.TypeOfNullableDouble)
            {
                return ConfigurationCalculationDataType.Double;
            }
            // The nullable int is compared with typeof(int?) directly, while the other checks use
            // TypeOfHelper fields.
            if (type == TypeOfHelper.TypeOfInt || type == typeof(int?))
            {
                return ConfigurationCalculationDataType.Integer;
            }

            // UnKnown is 0 and shares its value with Undefined in
            // ConfigurationCalculationDataType.
            return ConfigurationCalculationDataType.UnKnown;
        }
    }
}
