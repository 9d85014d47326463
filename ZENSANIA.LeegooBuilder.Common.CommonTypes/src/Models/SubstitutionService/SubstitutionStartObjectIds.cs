using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;


/// <summary>
/// Models the combination of an proposal Id and a configuration item Id
/// </summary>
[IsScriptRelevant]
public class SubstitutionStartObjectIds
{
	/// <summary>
	/// Gets/sets the proposal Guid
	/// </summary>
	public Guid? ProposalId { get; set; }

	/// <summary>
	/// Gets/sets the configuration item Guid
	/// </summary>
	public Guid? ConfigurationItemId { get; set; }
}
