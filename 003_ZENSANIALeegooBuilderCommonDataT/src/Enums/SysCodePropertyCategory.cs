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
		TemplateProperty
	}
}
