/*
 * Applies CRM text to a proposal held in memory: custom definition values from "Name=Value" text,
 * a technology list, and cost items taken from another proposal's configuration. Each method loads
 * the proposal by ID only when none is passed. It returns without change when the proposal is
 * missing or the input does not parse. Nothing here saves the proposal.
 */
using System;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using IConfigurationRepository = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.IConfigurationRepository;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService
    {
        public void AddProposalCustomDefinitionValue(Guid internalProposalId, string value, Proposal proposal = null)
        {
            proposal ??= GetProposal(internalProposalId);
            // -1 for null or for text without '=', 0 for a leading '='; both are rejected. "Region
            // = North" sets item "Region" to " North", because the value is not trimmed.
            var separator = value?.IndexOf('=') ?? -1;
            if (proposal == null || separator <= 0)
                return;
            // Loading only when the values are absent or empty keeps edits already made to loaded
            // values.
            if (proposal.ProposalCustomDefinitionValues == null || !proposal.ProposalCustomDefinitionValues.Any())
                IdentityService.Repository<IProposalsRepository>().LoadCustomDefinitionValues(proposal);
            var item = proposal.ProposalCustomDefinitionValues?[value.Substring(0, separator).Trim()];
            if (item != null)
                item.StringValue = value.Substring(separator + 1);
        }

        public void AddTechnologies(Guid internalProposalId, string technologies, Proposal proposal = null)
        {
            proposal ??= GetProposal(internalProposalId);
            if (proposal == null)
                return;
            proposal.ProposalTechnologies ??= new ProposalTechnologies();
            // Splits on ';', ',' and line breaks, then trims; "CNC, cnc;Laser" adds "CNC" and
            // "Laser" once each when neither is already present, since the check ignores case.
            foreach (var technology in technologies?.Split(new[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()) ?? Enumerable.Empty<string>())
            {
                // Trimming turns a blank entry such as the middle of "a; ;b" into an empty string,
                // which the length test drops.
                if (technology.Length > 0 && !proposal.ProposalTechnologies.Contains(technology, StringComparer.InvariantCultureIgnoreCase))
                    proposal.ProposalTechnologies.Add(technology);
            }
        }

        public void ImportCalculationData(Guid internalProposalId, string value, Proposal proposal = null)
        {
            proposal ??= GetProposal(internalProposalId);
            // An optional "LBID:" prefix is stripped before parsing, so the prefixed and the bare
            // GUID name the same source proposal.
            var sourceProposalId = value?.StartsWith("LBID:") == true ? value.Substring(5) : value;
            if (proposal == null || !Guid.TryParse(sourceProposalId, out var sourceId))
                return;
            var sourceConfiguration = IdentityService.Repository<IConfigurationRepository>().LoadConfiguration(sourceId);
            // Only items with CalculationBlockType 4 are added to this proposal's configuration
            // items; a source configuration that is not found adds nothing.
            foreach (var costItem in sourceConfiguration?.InDepth.Where(item => item?.CalculationBlockType == 4).ToList() ?? new())
                proposal.ConfigurationItemCollection.Add(costItem);
        }
    }
}
