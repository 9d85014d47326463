/*
 * Carries a navigation target and proposal, plus a per-event string store keyed by
 * NavigateToSetting values. ToString gives a log line with the proposal ID and target name.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Stores at most one string per setting in a private dictionary.
/// </summary>
public class NavigateToSettings 
{
    readonly Dictionary<NavigateToSetting, string> _data = new Dictionary<NavigateToSetting, string>();
    public string Get(NavigateToSetting setting) 
    {
        // An absent setting returns null instead of throwing from the indexer. A stored null also
        // returns null.
        if (!_data.ContainsKey(setting)) 
        {
            return null;
        }
        return _data[setting];
    }
    public void Set(NavigateToSetting setting, string value) 
    {

        // Uses an AddOrUpdate extension rather than Add, so repeated Set calls for one key do not
        // throw.
        _data.AddOrUpdate(setting, value);
    }
}

public class NavigatedToArgs(Proposal proposal, NavigationTargets navigationTarget)
{
    /// <summary>
    /// Each args instance starts with its own empty store, so settings are never shared between
    /// events.
    /// </summary>
    public NavigateToSettings Settings { get; set; } = new NavigateToSettings();
    #region Properties

    public Proposal Proposal { get; set; } = proposal;

    /// <summary>
    /// Gets or sets the navigation target.
    /// </summary>
    /// <value>
    /// The navigation target.
    /// </value>
    public NavigationTargets NavigationTarget { get; private set; } = navigationTarget;

    #endregion

    public string AdditionalInformation { get; set; }

    public override string ToString()
    {
        var proposalId = Proposal == null ? "n/a" : Proposal.ProposalID;
        // Enum.GetName returns null for a value not defined in the enum, which prints as empty
        // text.
        var navigationTarget = Enum.GetName(typeof(NavigationTargets), NavigationTarget);

        return $"Proposal = {proposalId}, " +
               $"NavigationTarget = {navigationTarget}";
    }
}
