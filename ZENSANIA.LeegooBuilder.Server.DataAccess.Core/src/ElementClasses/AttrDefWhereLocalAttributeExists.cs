/*
 * Serializable record pairing a local attribute ID with the descriptions of an element class and
 * an attribute definition; it carries data only, with no behaviour.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
	#region Datenklasse für Info

	[DataContract]
	[IsScriptRelevant]
	public class AttrDefWhereLocalAttributeExists
	{
        [DataMember]
        public Guid LocalAttributeID { get; set; }

        [DataMember]
        public string DescriptionElementClass { get; set; }

        [DataMember]
        public string DescriptionAttributeDefinition { get; set; }
    }
    #endregion
}
