/*
 * Carries the options for copying an element as a data contract: the new element id, description,
 * language description and catalogue, an optional product group, flags for which parts of the
 * source element to take over, and whether to try another id when the chosen one already exists.
 * It only holds values; nothing here checks, defaults or combines them, so empty or conflicting
 * settings reach whatever code reads them unchanged.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	[DataContract]
	public class CopyElementSettings
	{
		[DataMember]
		public string NewElementID { get; set; }

		[DataMember]
		public string NewDescription { get; set; }
		
		[DataMember]
		public string LanguageDescription { get; set; }

		/// <summary>
		/// empty string is an allowed value for the NewCatalogueID
		/// </summary>
		[DataMember]
		public string NewCatalogueID { get; set; }

		[DataMember]
		public bool TakeOverTextElement { get; set; }

		[DataMember]
		public bool TakeOverCalculation { get; set; }

		[DataMember]
		public bool TakeOverMaterialdata { get; set; }

		[DataMember]
		public bool TakeOverCustomDefinitions { get; set; }

		/// <summary>
		/// null allowed for NewProductGroupID
		/// </summary>
		[DataMember]
		public Guid? NewProductGroupID { get; set; }

		[DataMember]
		public bool PricedElement { get; set; }

		[DataMember]
		public bool TakeOverDictionary { get; set; }

		[DataMember]
		public bool TryCreateNewElementIDIfAlreadyExists { get; set; }
	}
}
