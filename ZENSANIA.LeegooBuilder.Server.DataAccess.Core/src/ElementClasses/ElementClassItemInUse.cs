/*
 * Reports, for one element class ID and its description, whether it is referenced by elements, by
 * local attributes or by attribute definition values.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
    [IsScriptRelevant]
    [DataContract]
    public class ElementClassItemInUse
    {

        [DataMember]
        public Guid InternalClassificationID
        {
            get;
            set;
        }


        [DataMember]
        public string DescriptionElementClass
        {
            get;
            set;
        }


        [DataMember]
        public bool IsUsedByElements
        {
            get;
            set;
        }


        [DataMember]
        public bool IsUsedByLocalAttributes
        {
            get;
            set;
        }

        [DataMember]
        public bool IsUsedByAttributeDefinitionValue
        {
            get;
            set;
        }

        /// <summary>
        /// Any one of the three flags is enough: an item used only by local attributes still counts
        /// as used.
        /// </summary>
        public bool IsUsed()
        {
            return IsUsedByElements || IsUsedByLocalAttributes || IsUsedByAttributeDefinitionValue;
        }
    }
}
