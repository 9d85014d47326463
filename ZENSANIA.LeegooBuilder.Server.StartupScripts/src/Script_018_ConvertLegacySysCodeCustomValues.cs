/*
 * Converts custom field values of the project, proposal, component, element, construction kit and
 * company tables from stored code text to the numeric LFD of the matching SYS_CODES entry, and
 * retypes their definitions from NVARCHAR to INT. Migrate loads the codes grouped by data group,
 * and the set of known data groups, once, then runs the generic ConvertValues for each
 * definition/value table pair, passing lambdas that read and write the id, type, group and string
 * value. GetCodeValue decides each single value, and all edits go to the same context, saved by
 * one SaveChanges if any pass reported a change.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_018_ConvertLegacySysCodeCustomValues : IStartupScript
    {
        private const string IntegerDataType = "INT";
        private const string StringDataType = "NVARCHAR";

        public OperationResult Migrate(Entity context)
        {
            try
            {
                // Only codes with an LFD are kept, so GetCodeValue can read LFD!.Value safely;
                // AsEnumerable moves the trimming and case-insensitive grouping into memory, so "
                // Colors" and "COLORS" land in one list.
                var sysCodesByDataGroup = context.SYS_CODES
                    .Where(item => item.LFD != null && !string.IsNullOrWhiteSpace(item.DATAGRP))
                    .AsEnumerable()
                    .GroupBy(item => item.DATAGRP!.Trim(), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(item => item.Key, item => item.ToList(), StringComparer.OrdinalIgnoreCase);

                // Known group names from SYS_DATAGROUP, so a definition whose group has no codes
                // still counts as code-backed; its non-numeric values then become null.
                var dataGroups = context.SYS_DATAGROUP
                    .Where(item => !string.IsNullOrWhiteSpace(item.DATAGRP))
                    .AsEnumerable()
                    .Select(item => item.DATAGRP!.Trim())
                    .ToHashSet(StringComparer.OrdinalIgnoreCase);

                // The non-short-circuiting | makes every table pair run even after an earlier one
                // has reported a change.
                var isChanged =
                    ConvertValues(
                        context.ProjectCustomDefinitions,
                        context.ProjectCustomValues,
                        item => item.ProjectCustomDefinitionID,
                        item => item.CustomDataType,
                        (item, value) => item.CustomDataType = value,
                        item => item.DataGroup,
                        item => item.ProjectCustomDefinitionID,
                        item => item.StringValue,
                        (item, value) => item.StringValue = value,
                        sysCodesByDataGroup,
                        dataGroups) |
                    ConvertValues(
                        context.ProposalCustomDefinitions,
                        context.ProposalCustomValues,
                        item => item.ProposalCustomDefinitionID,
                        item => item.CustomDataType,
                        (item, value) => item.CustomDataType = value,
                        item => item.DataGroup,
                        item => item.ProposalCustomDefinitionID,
                        item => item.StringValue,
                        (item, value) => item.StringValue = value,
                        sysCodesByDataGroup,
                        dataGroups) |
                    ConvertValues(
                        context.ComponentCustomDefinitionItem,
                        context.ComponentCustomDefinitionValueItem,
                        item => item.ComponentCustomDefinitionID,
                        item => item.CustomDataType,
                        (item, value) => item.CustomDataType = value,
                        item => item.DataGroup,
                        item => item.ComponentCustomDefinitionID,
                        item => item.StringValue,
                        (item, value) => item.StringValue = value,
                        sysCodesByDataGroup,
                        dataGroups) |
                    ConvertValues(
                        context.ElementCustomDefinitionItem,
                        context.ElementCustomDefinitionValueItem,
                        item => item.ElementCustomDefinitionID,
                        item => item.CustomDataType,
                        (item, value) => item.CustomDataType = value,
                        item => item.DataGroup,
                        item => item.ElementCustomDefinitionID,
                        item => item.StringValue,
                        (item, value) => item.StringValue = value,
                        sysCodesByDataGroup,
                        dataGroups) |
                    ConvertValues(
                        context.ConstructionKitCustomDefinitionItem,
                        context.ConstructionKitCustomDefinitionValueItem,
                        item => item.ConstructionKitCustomDefinitionID,
                        item => item.CustomDataType,
                        (item, value) => item.CustomDataType = value,
                        item => item.DataGroup,
                        item => item.ConstructionKitCustomDefinitionID,
                        item => item.StringValue,
                        (item, value) => item.StringValue = value,
                        sysCodesByDataGroup,
                        dataGroups) |
                    ConvertValues(
                        context.CompanyCustomDefinitions,
                        context.CompanyCustomValues,
                        item => item.CompanyCustomDefinitionID,
                        item => item.CustomDataType,
                        (item, value) => item.CustomDataType = value,
                        item => item.DataGroup,
                        item => item.CompanyCustomDefinitionID,
                        item => item.StringValue,
                        (item, value) => item.StringValue = value,
                        sysCodesByDataGroup,
                        dataGroups);

                if (isChanged)
                {
                    context.SaveChanges();
                }

                return new Ok();
            }
            catch (Exception ex)
            {
                return new DataTransfer.DTO.Common.Error(ex);
            }
        }

        /// <summary>
        /// Returns whether it changed any definition or value; getDefinitionId and
        /// getValueDefinitionId must yield the same Guid for a definition and its values, since
        /// that key links them.
        /// </summary>
        private static bool ConvertValues<TDefinition, TValue>(
            IQueryable<TDefinition> definitions,
            IQueryable<TValue> values,
            Func<TDefinition, Guid> getDefinitionId,
            Func<TDefinition, string?> getDataType,
            Action<TDefinition, string> setDataType,
            Func<TDefinition, string?> getDataGroup,
            Func<TValue, Guid> getValueDefinitionId,
            Func<TValue, string?> getStringValue,
            Action<TValue, string?> setStringValue,
            IReadOnlyDictionary<string, List<SYS_CODES>> sysCodesByDataGroup,
            ISet<string> dataGroups
        )
            where TDefinition : class
            where TValue : class
        {
            var isChanged = false;

            // All values of this kind are read once and grouped by definition id, so each
            // definition finds its values with a dictionary lookup instead of a separate query.
            var valuesByDefinitionId = values.AsEnumerable()
                .GroupBy(getValueDefinitionId)
                .ToDictionary(item => item.Key, item => item.ToList());

            foreach (var definition in definitions.AsEnumerable())
            {
                var dataGroup = getDataGroup(definition)?.Trim();
                // Definitions without a data group, or with the group SELF, are left untouched.
                if (string.IsNullOrEmpty(dataGroup) || string.Equals(dataGroup, "SELF", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var dataType = getDataType(definition)?.Trim();

                // Only definitions whose trimmed type is NVARCHAR, in any case, go further, so
                // definitions already retyped to INT are not visited again on a later run.
                if (!string.Equals(dataType, StringDataType, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // sysCodes stays null when the group is listed only in SYS_DATAGROUP; GetCodeValue
                // then keeps only numeric values.
                var hasDataGroup = sysCodesByDataGroup.TryGetValue(dataGroup, out var sysCodes) || dataGroups.Contains(dataGroup);

                if (!hasDataGroup)
                {
                    continue;
                }

                // A code-backed definition with no stored values needs no value conversion, only
                // the switch to INT.
                if (!valuesByDefinitionId.TryGetValue(getDefinitionId(definition), out var definitionValues))
                {
                    if (!string.Equals(dataType, IntegerDataType, StringComparison.OrdinalIgnoreCase))
                    {
                        setDataType(definition, IntegerDataType);
                        isChanged = true;
                    }

                    continue;
                }

                // Each value is mapped through GetCodeValue and kept only when the result differs
                // by ordinal comparison; for example " 12 " becomes "12", "Red" with one matching
                // code of LFD 4 becomes "4", and text without a unique match becomes null.
                var changedValues = definitionValues
                    .Select(item => new { Value = item, ConvertedValue = GetCodeValue(getStringValue(item), sysCodes) })
                    .Where(item => item.ConvertedValue != getStringValue(item.Value))
                    .ToList();

                foreach (var item in changedValues)
                {
                    setStringValue(item.Value, item.ConvertedValue);
                    isChanged = true;
                }

                // The definition is retyped after its values are rewritten, so stored text and
                // type agree when saved.
                if (!string.Equals(dataType, IntegerDataType, StringComparison.OrdinalIgnoreCase))
                {
                    setDataType(definition, IntegerDataType);
                    isChanged = true;
                }
            }

            return isChanged;
        }

        /// <summary>
        /// Maps one stored value to the LFD text of a code in the given list; returns null for
        /// blank input, and for text that matches no code or matches codes with different LFDs.
        /// </summary>
        private static string? GetCodeValue(string? value, IEnumerable<SYS_CODES>? sysCodes)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            var normalizedValue = value!.Trim();

            // Text already holding a whole number, such as "-7", is taken as an LFD and returned
            // trimmed without being checked against the codes.
            if (long.TryParse(normalizedValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
            {
                return normalizedValue;
            }

            // A code matches when its trimmed DEVS or DEVAL equals the value ignoring case;
            // Distinct lets several codes sharing one LFD still count as one match.
            var matchedValues = sysCodes?
                .Where(item =>
                    string.Equals(item.DEVS?.Trim(), normalizedValue, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(item.DEVAL?.Trim(), normalizedValue, StringComparison.OrdinalIgnoreCase))
                .Select(item => item.LFD!.Value)
                .Distinct()
                .ToList();

            // No match, or several distinct LFDs, is ambiguous, so the value is cleared rather
            // than guessed.
            if (matchedValues == null || matchedValues.Count != 1)
            {
                return null;
            }

            return matchedValues[0].ToString(CultureInfo.InvariantCulture);
        }
    }
}
