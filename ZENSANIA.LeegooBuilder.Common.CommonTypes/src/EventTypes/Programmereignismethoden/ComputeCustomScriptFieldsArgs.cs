/*
 * Carries the inputs of a custom-script field computation: the current proposal and configuration
 * item, the changed field with its old and new value, and the CustomScriptFields set, all as
 * settable properties, plus a one-line text summary.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ComputeCustomScriptFieldsArgs
{

    /// <summary>
    /// Each null reference prints as n/a; for example an item with Description Frame and Position 3
    /// prints as Frame [3], and a null CustomScriptFields counts as 0.
    /// </summary>
    public override string ToString()
    {
        var currentProposalStr = CurrentProposal == null ? "n/a" : CurrentProposal.ProposalID;
        var currentConfigurationItemStr = CurrentConfigurationItem == null ? "n/a" : $"{CurrentConfigurationItem.Description} [{CurrentConfigurationItem.Position}]";
        var fieldNameStr = FieldName == null ? "n/a" : FieldName;
        var oldValueStr = OldValue == null ? "n/a" : OldValue;
        var newValueStr = NewValue == null ? "n/a" : NewValue;
        return $"CurrentProposal = {currentProposalStr}, " +
               $"CurrentConfigurationItem = {currentConfigurationItemStr} " +
               $"FieldName = {fieldNameStr}, " +
               $"OldValue = {oldValueStr}, " +
               $"NewValue = {newValueStr}, " +
               $"CustomScriptFields.Count = {CustomScriptFields?.Count ?? 0}";
    }

    public Proposal CurrentProposal { get; set; }
    public ConfigurationItem CurrentConfigurationItem { get; set; }
    public string FieldName { get; set; }
    public object OldValue { get; set; }
    public object NewValue { get; set; }
    public CustomScriptFields CustomScriptFields { get; set; }
}
