/*
 * Bundles the inputs for resolving one component's description into a text-control table cell: the
 * configuration item and its application field, component ID, two languages, culture profile,
 * original, element and specialized description texts, and a string-keyed map of description
 * characteristics.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System;
using System.Collections.Generic;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	public class DocumentDescriptionInformationParameterClass
	{
		public ConfigurationItem ConfigItem { get; set; }

		public ApplicationField DescriptionApplicationField { get; set; }

		public string DescriptionInformation { get; set; }

		public string SubstituteField { get; set; }

		public Guid ComponentID { get; set; }

		public string FirstLanguage { get; set; }

		public string SecondLanguage { get; set; }

		public string CultureProfile { get; set; }

		public TableCell TableCell { get; set; }

		public string ElementDescription { get; set; }

		public string OriginDescription { get; set; }

		/// <summary>
		/// OriginLength is stored on its own, so nothing here keeps it equal to the length of
		/// OriginDescription.
		/// </summary>
		public int OriginLength { get; set; }

		public string SpecializedDescription { get; set; }

		public Dictionary<string, DescriptionCharacteristicsClass> ComponentDescriptionCharacteristics { get; set; }
	}
}
