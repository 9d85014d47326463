using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// ValuePair
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmValuePair
    {
        /// <summary>
        /// Initializes a new instance of the ValuePair class
        /// </summary>
        public CrmValuePair(string externalValue, string internalValue)
        {
            // DisplayValue and RelatedObject stay null here. RelatedObject is typed object, so its
            // runtime type must be known to the data contract serializer.
            this.External = externalValue;
            this.Internal = internalValue;
        }

        /// <summary>
        /// Initializes a new instance of the ValuePair class
        /// </summary>
        public CrmValuePair()
        {
        }

        /// <summary>
        /// Gets or sets External
        /// </summary>
        [DataMember]
        public string External { get; set; }

        /// <summary>
        /// Gets or sets Internal
        /// </summary>
        [DataMember]
        public string Internal { get; set; }

        /// <summary>
        /// Gets or sets DisplayValue, that is shown in the property editor
        /// </summary>
        [DataMember]
        public string DisplayValue { get; set; }

        /// <summary>
        /// Gets or sets any related object, that is stored within the valueitem
        /// e.g. could be the lookup object (CustomerType) or any data object
        /// The related object is stored within the exchange file and could be used for unlinked localisation (lookup properties in Crm for example)
        /// </summary>
         [DataMember]
        public object RelatedObject { get; set; }
    }
}
