using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes an crm object
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmObject
    {
        /// <summary>
        /// Object properties
        /// </summary>
        [DataMember]
        public CrmObjectProperties Properties { get; set; }

        /// <summary>
        /// The object class name
        /// </summary>
        [DataMember]
        public string TargetObjectClassName { get; set; }

        /// <summary>
        /// The object Id
        /// </summary>
        [DataMember]
        public string TargetObjectId { get; set; }

        /// <summary>
        /// Initializes a new instance of the CrmObject class
        /// </summary>
        /// <param name="targetObjectClassName">Crm Object ClassName</param>
        /// <param name="targetObjectId">Crm Object ObjectId</param>
        /// <param name="properties">Crm Object Properties</param>
        public CrmObject(string targetObjectClassName, string targetObjectId, CrmObjectProperties properties)
        {
            // No argument is validated. A null Properties makes ToString throw.
            TargetObjectClassName = targetObjectClassName;
            TargetObjectId = targetObjectId;
            Properties = properties;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Shows the property count instead of the values. Items itself is never null because
            // it is created on first use.
            return $"CrmObject [{TargetObjectClassName}, {TargetObjectId}, {Properties.Items.Count} properties]";
        }
    }
}
