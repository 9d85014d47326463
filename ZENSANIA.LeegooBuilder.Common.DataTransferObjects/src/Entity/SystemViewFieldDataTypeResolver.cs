/*
 * Looks up the data type of system view fields that are computed rather than read from a database
 * column, using a fixed table keyed by dotted field paths such as "Proposal.IsReleased".
 * TryResolve trims the name and matches it case-insensitively, and it reports Unknown and false
 * for blank or unlisted names; Resolve wraps it for callers that want only the type. The table is
 * built with indexer assignments, so a key repeated later, including one that differs only in
 * case, replaces the earlier entry instead of throwing.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

public static class SystemViewFieldDataTypeResolver
{
    /// <summary>
    /// Returns true only for a listed name; the out value is then the mapped type, and otherwise it
    /// is Unknown.
    /// </summary>
    public static bool TryResolve(string? fieldName, out FieldDataType dataType)
    {
        // Blank names skip the lookup, and the name is trimmed before matching, so "
        // proposal.isreleased " finds Proposal.IsReleased and yields BooleanNullable.
        if (!string.IsNullOrWhiteSpace(fieldName) && NonDbFieldDataTypes.TryGetValue(fieldName.Trim(), out dataType))
        {
            return true;
        }

        // This runs both on the blank path, where nothing has set the out value, and on the miss
        // path, where TryGetValue left the default value, so callers always see Unknown on
        // failure.
        dataType = FieldDataType.Unknown;
        return false;
    }

    /// <summary>
    /// No listed name maps to Unknown, so an Unknown result here means the name was blank or not
    /// listed.
    /// </summary>
    public static FieldDataType Resolve(string? fieldName)
    {
        // The conditional repeats the fallback that TryResolve already applies, so the result
        // equals the out value in every case.
        return TryResolve(fieldName, out var dataType) ? dataType : FieldDataType.Unknown;
    }

    // Because non-DB SQL columns have no attributes, these types are maintained explicitly.
    // Source: SELECT name FROM sys.columns WHERE object_id = OBJECT_ID('dbo.SYSTEM_VIEW_FIELD') ORDER BY name;
    private static readonly Dictionary<string, FieldDataType> NonDbFieldDataTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        ["ConfigurationItem.Description"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescription"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescriptionWithoutComment"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescriptionWithQuantity"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective"] = FieldDataType.String,
        ["ConfigurationItem.Description2"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescription2"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescriptionWithoutComment2"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescriptionWithQuantity2"] = FieldDataType.String,
        ["ConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective2"] = FieldDataType.String,
        ["ConfigurationItem.Position"] = FieldDataType.String,
        ["ConfigurationItem.PathAsString"] = FieldDataType.String,
        ["ConfigurationItem.ConfiguratorValidity"] = FieldDataType.String,
        ["ConfigurationItem.SubconfigurationValidity"] = FieldDataType.String,
        ["ConfigurationItem.TechnicalData"] = FieldDataType.String,
        ["ConfigurationItem.Origin"] = FieldDataType.String,
        ["ConfigurationItem.ElementGroup"] = FieldDataType.String,
        ["ConfigurationItem.WeightPerPiece"] = FieldDataType.DoubleNullable,
        ["ConfigurationItem.TotalWeight"] = FieldDataType.DoubleNullable,
        ["ConfigurationItem.ProductImage"] = FieldDataType.String,
        ["Proposal.IsReleased"] = FieldDataType.BooleanNullable,
        ["Additional.HasAnySpecializedDescription"] = FieldDataType.BooleanNullable,
        ["Additional.HasAnySpecializedLongText"] = FieldDataType.BooleanNullable,
        ["Additional.HasAnySpecializedCalculationData"] = FieldDataType.BooleanNullable,
        ["Additional.Anchor"] = FieldDataType.String,
        ["Additional.EditStateIndication"] = FieldDataType.String,
        ["Element.Description"] = FieldDataType.String,
        ["Element.DescriptionInLoginLanguage"] = FieldDataType.String,
        ["Element.Classification.Description"] = FieldDataType.String,
        ["Element.Classification.Parent.Description"] = FieldDataType.String,
        ["ConfigurationItem.Element.Classification.Description"] = FieldDataType.String,
        ["ConfigurationItem.Element.Classification.Parent.Description"] = FieldDataType.String,
        ["ConstructionKitItem.Element.Classification.Description"] = FieldDataType.String,
        ["ConstructionKitItem.Element.Classification.Parent.Description"] = FieldDataType.String,
        ["PriceListItem.ConstructionKitItem.Element.Classification.Description"] = FieldDataType.String,
        ["PriceListItem.ConstructionKitItem.Element.Classification.Parent.Description"] = FieldDataType.String,
        ["ConstructionKitItem.Description"] = FieldDataType.String,
        ["PriceListItem.Description"] = FieldDataType.String,
        ["PriceListItem.Text"] = FieldDataType.String,
        ["Project.Creator.FullName"] = FieldDataType.String,
        ["Project.Modifier.FullName"] = FieldDataType.String,
        ["Project.Owner.FullName"] = FieldDataType.String,
    };
}
