using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;

/// <summary>
/// Base class for all use events in our programm
/// Name for all instances (Objects) is: currentObject (or specialized variants, see all inheriting classes) Anzahl
/// Name of all the list types is <objectname> (plural from <object>).
/// Z.B.: currentProjekt -> Projects
/// </summary>
[DataContract]
[KnownType(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal))]
[KnownType(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project))]
[KnownType(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration))]
[KnownType(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem))]
[KnownType(typeof(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes))]
public class CustomScriptArgs
{
    /// <summary>
    /// ToString overridden for logging
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Each value falls back to "n/a" or a count of 0, so logging works on a partly filled
        // instance without a null reference.
        var project = Project == null ? "n/a" : Project.ProjectID;
        var selectedProject = !SelectedProject.HasValue ? "n/a" : SelectedProject.ToString();
        var proposal = Proposal == null ? "n/a" : Proposal.ProposalID;
        // Guids are not nullable here, so an unset id is printed as Guid.Empty rather than "n/a".
        var internalProposalId = InternalProposalId.ToString();
        var selectedProposal = !SelectedProposal.HasValue ? "n/a" : SelectedProposal.ToString();
        // A null Configuration is logged as a count of 0, the same as an empty configuration.
        var configurationCount = Configuration?.Count ?? 0;
        var configurationItem = ConfigurationItem == null
            ? "n/a"
            : $"{ConfigurationItem.Description} [{ConfigurationItem.Position}]";
        var configurationItemId = CurrentConfigurationItemId.ToString();
        var filteredProjectsCount = FilteredProjects?.Count ?? 0;
        var filteredProposalsCount = FilteredProposals?.Count ?? 0;

        // SourceProposal, ConfiguratorLogicServiceMode, CustomArgs and CustomParameter are not
        // part of this log line.
        return $"Project = {project}, " +
               $"SelectedProject = {selectedProject}, " +
               $"Proposal = {proposal}, " +
               $"InternalProposalId = {internalProposalId}, " +
               $"SelectedProposal = {selectedProposal}, " +
               $"Configuration.Count = {configurationCount}, " +
               $"ConfigurationItem = {configurationItem} CurrentConfigurationItemId = {configurationItemId}, " +
               $"FilteredProjects.Count = {filteredProjectsCount}, " +
               $"FilteredProposals.Count = {filteredProposalsCount}";
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="proposal">Current Proposal</param>
    public CustomScriptArgs(Proposal proposal)
    {
        // Proposal is stored even when it is null, so scripts always see the value that was passed
        // in.
        Proposal = proposal;
        // With a null proposal, InternalProposalId stays Guid.Empty and Configuration stays null.
        if (proposal == null) return;
        InternalProposalId = proposal.InternalProposalID;
        // Configuration refers to the proposal's own configuration object, so changes through the
        // args reach the proposal.
        Configuration = proposal.Configuration;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="proposal">Current Proposal</param>
    /// <param name="project"></param>
    public CustomScriptArgs(Proposal proposal, Project project)
    {
        // Project is set even when proposal is null, because the early return comes after it.
        Proposal = proposal;
        Project = project;
        if (proposal == null) return;
        InternalProposalId = proposal.InternalProposalID;
        Configuration = proposal.Configuration;
    }


    /// <summary>
    /// Parameterless constructor, for example for DataContract deserialization; every member keeps
    /// its default value.
    /// </summary>
    public CustomScriptArgs()
    {
    }
    /// <summary>
    /// Currently selected ConfigurationItem (Position)
    /// </summary>
    [DataMember]
    public Guid CurrentConfigurationItemId { get; set; }

    /// <summary>
    /// Current Proposal the event is related to
    /// </summary>
    [DataMember]
    public Proposal Proposal { get; set; }

    /// <summary>
    /// InternalProposalId of the Proposal
    /// </summary>
    [DataMember]
    public Guid InternalProposalId { get; set; }

    /// <summary>
    /// Current Project the event is related to
    /// </summary>
    [DataMember]
    public Project Project { get; set; }

    /// <summary>
    /// Current Configuration the event is related to
    /// </summary>
    [DataMember]
    public Configuration Configuration { get; set; }

    /// <summary>
    /// Selected ConfigurationItem in Configuration
    /// </summary>
    [DataMember]
    public ConfigurationItem ConfigurationItem { get; set; }
    /// <summary>
    /// List of Projects for CheckCustomRights
    /// </summary>
    [DataMember]
    public IList<Guid> FilteredProjects { get; set; }
    /// <summary>
    /// List of Proposals for CheckCustomRights
    /// </summary>
    [DataMember]
    public IList<Guid> FilteredProposals { get; set; }
    /// <summary>
    /// SelectedProject -> Current list entry (HTML)
    /// </summary>
    [DataMember]
    public Guid? SelectedProject { get; set; }
    /// <summary>
    /// SelectedProposal -> Current list entry (HTML)
    /// </summary>
    [DataMember]
    public Guid? SelectedProposal { get; set; }
    
    /// <summary>
    /// Source proposal
    /// </summary>
    [DataMember]
    public Guid? SourceProposal { get; set; }

    /// <summary>
    /// Current mode for the dependency builder when it was called.
    /// </summary>
    [DataMember]
    public ConfiguratorLogicServiceMode? ConfiguratorLogicServiceMode { get; set; }

    /// <summary>
    /// CustomArgs containing custom objects
    /// </summary>
    [DataMember]
    public object[] CustomArgs { get; set; }

    /// <summary>
    /// Custom parameter for demo-kbe2-script
    /// </summary>
    [DataMember]
    public string CustomParameter { get; set; }
}
