using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes an object property
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmObjectProperty
    {
        /// <summary>
        /// The property name
        /// </summary>
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>
        /// The value
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the CrmObjectProperty class
        /// </summary>
        /// <param name="propertyName">The property name</param>
        /// <param name="value">The value</param>
        public CrmObjectProperty(string propertyName, object value) 
        {
            // The value is stored as given, without copying or validation.
            PropertyName = propertyName;
            Value = value;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Value is formatted with its own ToString. A null value shows as "Name=".
            return $"CrmObjectProperty [{PropertyName}={Value}]";
        }
    }
}
