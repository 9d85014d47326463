/*
 * Holds fixed, case-sensitive sets of property names grouped by kind: description and
 * sub-description names for a first and a second language, computed properties, and quantity
 * properties.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using System.Collections.Generic;
using System.Linq;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public static class SubstitutionRules
{
	public static readonly HashSet<string> FirstLanguageDescriptions = new HashSet<string>
	{
		"Description",
		"SubstitutedDescription",
		"SubstitutedDescriptionWithoutComment",
		"SubstitutedDescriptionWithQuantity",
		"SubstitutedDescriptionWithQuantityTotalEffective"
	};
	/// <summary>
	/// Each second-language name is its first-language counterpart with a trailing 2.
	/// </summary>
	public static readonly HashSet<string> SecondLanguageDescriptions = new HashSet<string>
	{
		"Description2",
		"SubstitutedDescription2",
		"SubstitutedDescriptionWithoutComment2",
		"SubstitutedDescriptionWithQuantity2",
		"SubstitutedDescriptionWithQuantityTotalEffective2"
	};
	public static readonly HashSet<string> FirstLanguageSubDescriptions = new HashSet<string>
	{
		"SubDescription",
		"SubstitutedSubDescription",
		"SubstitutedSubDescriptionWithoutComment",
		"SubstitutedSubDescriptionWithQuantity",
		"SubstitutedSubDescriptionWithQuantityTotalEffective"
	};
	public static readonly HashSet<string> SecondLanguageSubDescriptions = new HashSet<string>
	{
		"SubDescription2",
		"SubstitutedSubDescription2",
		"SubstitutedSubDescriptionWithoutComment2",
		"SubstitutedSubDescriptionWithQuantity2",
		"SubstitutedSubDescriptionWithQuantityTotalEffective2"
	};
	/// <summary>
	/// Union of the four description sets. Static initializers run in textual order, so this field
	/// must stay below those four or it would read nulls while being built.
	/// </summary>
	public static readonly HashSet<string> AllDescriptions = new HashSet<string>(
		FirstLanguageDescriptions
			.Concat(SecondLanguageDescriptions)
			.Concat(FirstLanguageSubDescriptions)
			.Concat(SecondLanguageSubDescriptions)
	);

	public static readonly HashSet<string> ComputedProperties = new HashSet<string>
	{
		"ElementClassName",
		"Salutation"
	};
	public static readonly HashSet<string> QuantityProperties = new HashSet<string>
	{
		"Quantity",
		"QuantityTotal",
		"QuantityTotalEffective",
		"DifferingQuantity"
	};
}
