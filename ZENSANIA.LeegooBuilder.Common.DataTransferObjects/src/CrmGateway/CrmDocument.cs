using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes a crm document
    /// A crm document may be:
    ///	- a mail document
    ///	- an email document
    ///	- an Leegoo Builder document used for localisation
    ///	- ...
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmDocument
    {
        /// <summary>
        /// Document properties
        /// </summary>
        [DataMember]
        public CrmDocumentProperties Properties { get; set; }

        /// <summary>
        /// The destination object class name
        /// </summary>
        [DataMember]
        public string TargetObjectClassName { get; set; }

        /// <summary>
        /// The destination object Id
        /// </summary>
        [DataMember]
        public string TargetObjectId { get; set; }

        /// <summary>
        /// Target parent object, (e.g. MailDocument)
        /// </summary>
        [DataMember]
        public string TargetParentObjectId { get; set; }
 
        /// <summary>
        /// Initializes a new instance of the CrmDocument class
        /// </summary>
        /// <param name="targetObjectClassName">Destination Crm Object ClassName</param>
        /// <param name="targetObjectId">Destination Crm Object ObjectId</param>
        /// <param name="properties">Properties</param>
        public CrmDocument(string targetObjectClassName, string targetObjectId, CrmDocumentProperties properties)
        {
            // TargetParentObjectId is not a parameter and stays null until assigned.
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
            // A null Properties prints as empty text. Otherwise CrmDocumentProperties.ToString
            // runs, and that reads BinaryData.Length.
            return $"CrmDocument [{TargetObjectClassName}, {TargetObjectId}, {Properties}]";
        }
    }
}
