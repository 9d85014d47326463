/*
 * Lists categories of system-code properties as a script-relevant enum whose members all carry
 * distinct implicit values.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	[IsScriptRelevant]
	public enum SysCodePropertyCategory
	{
		/// <summary>
		/// Implicit values run from 0 to 6; append only.
		/// </summary>
		ConfigurationItemProperty = 0,
		ProposalProperty,
		ProjectProperty,
		ElementProperty,
		PersonProperty,
		CompanyProperty,
		TemplateProperty,
		/// <summary>
		/// Numbering continues past the property members: Configuration is 7, and Documents at the
		/// end is 24.
		/// </summary>
		Configuration,
		Proposal,
		Project,
		Element,
		Person,
		Company,
		Template,
		ProposalFilter,
		ProjectCategory,
		CalculationData,
		ElementData,
		ConfigItem,
		ConfigurationItem,
		ConfigurationItems,
		PersonItem,
		CompanyItem,
		TemplateItem,
		Documents
	}
}
