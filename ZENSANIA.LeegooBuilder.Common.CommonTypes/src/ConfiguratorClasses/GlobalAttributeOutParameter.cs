using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents a global attribute information that gets back from the global attribute web service.
    /// </summary>
    public class GlobalAttributeOutParameter
    {
        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        /// <value>
        /// The data type.
        /// </value>
        public string DataType { get; set; }


        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }


        /// <summary>
        /// Gets or sets the value format.
        /// </summary>
        /// <value>
        /// The value format.
        /// </value>
        public string ValueFormat { get; set; }


        /// <summary>
        /// Gets or sets the value description.
        /// </summary>
        /// <value>
        /// The value description.
        /// </value>
        public string ValueDescription { get; set; }


        /// <summary>
        /// Gets or sets attribute value description for each available language.
        /// </summary>
        /// <value>
        /// Attribute value descriptions by language.
        /// </value>
        public Dictionary<string, Dictionary<string, string>> AttributeValueDescriptionsByLanguage { get; set; }


        /// <summary>
        /// Gets or sets the special requirement.
        /// </summary>
        /// <value>
        /// The special requirement.
        /// </value>
        public string SpecialRequirement { get; set; }


        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets descriptions by used language.
        /// </summary>
        /// <value>
        /// The description by language.
        /// </value>
        public Dictionary<string, string> DescriptionsByLanguage { get; set; }



        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        public string Group { get; set; }


        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public string Quantity { get; set; }


        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public string Unit { get; set; }


        /// <summary>
        /// Gets or sets the value2.
        /// </summary>
        /// <value>
        /// The value2.
        /// </value>
        public string Value2 { get; set; }


        /// <summary>
        /// Gets or sets the value2 format.
        /// </summary>
        /// <value>
        /// The value2 format.
        /// </value>
        public string Value2Format { get; set; }


        /// <summary>
        /// Gets or sets the unit2.
        /// </summary>
        /// <value>
        /// The unit2.
        /// </value>
        public string Unit2 { get; set; }


        /// <summary>
        /// Gets or sets the valuec.
        /// </summary>
        /// <value>
        /// The valuec.
        /// </value>
        public string ValueC { get; set; }


        /// <summary>
        /// Gets or sets the information text.
        /// </summary>
        /// <value>
        /// The information text.
        /// </value>
        public string InformationText { get; set; }


        /// <summary>
        /// Gets or sets the result value of the formula.
        /// </summary>
        /// <value>
        /// The result value.
        /// </value>
        public string ResultValue { get; set; }
    }
}
