/*
 * Sets the data type of each system view item whose field name isn't blank, and saves the changes
 * in one batch. First it builds four case-insensitive lookups: custom field types from six custom
 * definition tables, local attribute definitions, template types from SYS_CUSTOMIZEAVAILABLE keyed
 * by module and name, and column types read from the database schema. For each item, the sources
 * are tried in that order and the first one that resolves a type is used. An item's stored type is
 * overwritten only when the resolved type differs. Failures while reading the custom, template and
 * schema sources are swallowed, so that source just stays empty or partial.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts;

public class Script_016_FillCustomizePoDataType : IStartupScript
{
    /// <inheritdoc />
    public OperationResult Migrate(Entity entity)
    {
        try
        {
            // Keys are compared case-insensitively and TryAdd keeps the first entry, so the order
            // of the registration calls below decides which table wins when two tables define the
            // same field name.
            var customDefinitionsByName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Captures customDefinitionsByName. It reads the whole set into memory and adds each
            // row's trimmed name and type, skipping rows where either is null or blank.
            void RegisterCustomDefinitions<T>(
                IQueryable<T> dbSet,
                Func<T, string?> getName,
                Func<T, string?> getDataType) where T : class
            {
                if (dbSet == null)
                {
                    return;
                }

                try
                {
                    // AsEnumerable makes the name and type selectors run in memory instead of
                    // being translated to SQL. An exception during enumeration stops this table
                    // only, and rows already added are kept.
                    foreach (var item in dbSet.AsEnumerable())
                    {
                        var name = getName(item)?.Trim();
                        var dataType = getDataType(item)?.Trim();
                        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(dataType))
                        {
                            continue;
                        }

                        customDefinitionsByName.TryAdd(name, dataType);
                    }
                }
                catch
                {
                    // Ignore unavailable custom definition tables
                }
            }

            // The sort sets which row wins for each name: lowest LFD first, with a null LFD placed
            // last through int.MaxValue, then NAME, then id. Grouping runs in memory on the
            // trimmed name, so "Weight" with LFD 5 and "weight " with no LFD share the key
            // "Weight" and the LFD 5 row is kept. This query has no inner try, so a failure here
            // ends in the outer Error.
            var localAttributeDefinitionsByName = entity.STAMM_ATTRDEF
                .Where(x => !string.IsNullOrWhiteSpace(x.NAME))
                .OrderBy(x => x.LFD ?? int.MaxValue)
                .ThenBy(x => x.NAME)
                .ThenBy(x => x.STAMM_ATTRDEF_ID)
                .AsEnumerable()
                .GroupBy(x => x.NAME.Trim(), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

            // Project definitions are registered first, so they take precedence over the other
            // five tables for a shared name.
            RegisterCustomDefinitions(entity.ProjectCustomDefinitions, x => x.CustomFieldName, x => x.CustomDataType);
            RegisterCustomDefinitions(entity.ProposalCustomDefinitions, x => x.CustomFieldName, x => x.CustomDataType);
            RegisterCustomDefinitions(entity.ComponentCustomDefinitionItem, x => x.CustomFieldName, x => x.CustomDataType);
            RegisterCustomDefinitions(entity.ElementCustomDefinitionItem, x => x.CustomFieldName, x => x.CustomDataType);
            RegisterCustomDefinitions(entity.ConstructionKitCustomDefinitionItem, x => x.CustomFieldName, x => x.CustomDataType);
            RegisterCustomDefinitions(entity.CompanyCustomDefinitions, x => x.CustomFieldName, x => x.CustomDataType);

            // Keys have the form "module|name". AddTemplateDataType stores no null or Unknown
            // values.
            var customTemplateDataTypes = new Dictionary<string, FieldDataType?>(StringComparer.OrdinalIgnoreCase);

            try
            {
                foreach (var item in entity.SYS_CUSTOMIZEAVAILABLE
                             .Where(x => x.DATATYP != null && x.DATATYP != FieldDataType.Unknown)
                             .AsEnumerable())
                {
                    // Each row is registered under both its property name and its field name, so a
                    // view item can match either one. On a key collision the earlier row is kept.
                    AddTemplateDataType(customTemplateDataTypes, item.MODNAME, item.PROPERTYNAME, item.DATATYP);
                    AddTemplateDataType(customTemplateDataTypes, item.MODNAME, item.FIELDNAME, item.DATATYP);
                }
            }
            catch
            {
                // Ignore template lookup failures
            }

            // One map is keyed "table.column" and the other by bare column name. The bare map
            // keeps the first table seen with that column, so it serves only as the looser
            // fallback.
            var databaseColumnDataTypesByName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var databaseColumnDataTypesByColumnName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                var providerName = entity.Database.ProviderName;
                // A provider name containing "Sqlite" selects the SQLite catalog path. Any other
                // provider is queried through INFORMATION_SCHEMA.COLUMNS.
                if (providerName != null && providerName.Contains("Sqlite", StringComparison.OrdinalIgnoreCase))
                {
                    // Lists user tables and views, leaving out SQLite's internal sqlite_ objects.
                    var tableNames = entity.RawSqlQuery(
                        "SELECT name FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%'",
                        reader => reader.GetString(0));

                    foreach (var tableName in tableNames)
                    {
                        try
                        {
                            var columns = entity.RawSqlQuery(
                                $"PRAGMA table_info('{tableName.Replace("'", "''")}')",
                                reader => new
                                {
                                    ColumnName = reader.GetString(1),
                                    DataType = reader.GetString(2)
                                });

                            foreach (var column in columns)
                            {
                                var columnName = column.ColumnName?.Trim();
                                var dataType = column.DataType?.Trim();
                                if (string.IsNullOrEmpty(columnName) || string.IsNullOrEmpty(dataType))
                                {
                                    continue;
                                }

                                var qualifiedName = $"{tableName}.{columnName}";
                                databaseColumnDataTypesByName.TryAdd(qualifiedName, dataType);
                                databaseColumnDataTypesByColumnName.TryAdd(columnName, dataType);
                            }
                        }
                        catch
                        {
                            // Ignore inaccessible SQLite tables/views
                        }
                    }
                }
                else
                {
                    // A single query returns the table, column and type for every column the
                    // connection can see.
                    var columns = entity.RawSqlQuery(
                        "SELECT TABLE_NAME, COLUMN_NAME, DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS",
                        reader => new
                        {
                            TableName = reader.GetString(0),
                            ColumnName = reader.GetString(1),
                            DataType = reader.GetString(2)
                        });

                    foreach (var column in columns)
                    {
                        var tableName = column.TableName?.Trim();
                        var columnName = column.ColumnName?.Trim();
                        var dataType = column.DataType?.Trim();

                        if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(columnName) || string.IsNullOrEmpty(dataType))
                        {
                            continue;
                        }

                        var qualifiedName = $"{tableName}.{columnName}";
                        databaseColumnDataTypesByName.TryAdd(qualifiedName, dataType);
                        databaseColumnDataTypesByColumnName.TryAdd(columnName, dataType);
                    }
                }
            }
            catch
            {
                // Ignore database schema lookup failures
            }

            // ToList loads the items as tracked entities, so the changes made in the loop are
            // picked up by SaveChanges.
            var systemViewItems = entity.SystemViewItem
                .Where(x => !string.IsNullOrWhiteSpace(x.FieldName))
                .ToList();

            var isChanged = false;

            foreach (var systemViewItem in systemViewItems)
            {
                var fieldName = systemViewItem.FieldName?.Trim();
                if (string.IsNullOrEmpty(fieldName))
                {
                    continue;
                }

                // The last dot-separated segment is the lookup key, for example
                // "Project.CustomDefinition.Color" gives "Color". A trailing dot gives an empty
                // key, and the item is skipped.
                var lookupName = GetLastFieldNamePart(fieldName);
                if (string.IsNullOrEmpty(lookupName))
                {
                    continue;
                }

                FieldDataType? fieldDataType = null;

                // Custom definitions are consulted only when the field name mentions
                // CustomDefinition.
                if (fieldName.Contains("CustomDefinition", StringComparison.OrdinalIgnoreCase) &&
                    customDefinitionsByName.TryGetValue(lookupName, out var customDataType))
                {
                    fieldDataType = MapCustomDataType(customDataType);
                }

                if (!fieldDataType.HasValue)
                {
                    // Local attributes apply when the name mentions LocalAttribute, or when it has
                    // no dot and a definition with that name exists. For example, a plain "Weight"
                    // with a matching definition is mapped from its DATTYP code.
                    if ((fieldName.Contains("LocalAttribute", StringComparison.OrdinalIgnoreCase) ||
                         !fieldName.Contains(".") && localAttributeDefinitionsByName.ContainsKey(lookupName)) &&
                        localAttributeDefinitionsByName.TryGetValue(lookupName, out var localAttributeDefinition))
                    {
                        fieldDataType = MapDataType(localAttributeDefinition.DATTYP);
                    }
                }

                // Templates are tried with the item's module first and then without a module, as
                // TryGetTemplateDataType orders the keys.
                if (!fieldDataType.HasValue &&
                    TryGetTemplateDataType(customTemplateDataTypes, systemViewItem.ModuleName, fieldName, out var templateDataType))
                {
                    fieldDataType = templateDataType;
                }

                if (!fieldDataType.HasValue)
                {
                    string? databaseDataType = null;

                    // A match qualified by the reference name is preferred. The bare column name
                    // is used only when there is no reference name or no qualified match.
                    if (!string.IsNullOrEmpty(systemViewItem.ReferenceName))
                    {
                        var referenceLookupName = systemViewItem.ReferenceName.Trim() + "." + lookupName;
                        databaseColumnDataTypesByName.TryGetValue(referenceLookupName, out databaseDataType);
                    }

                    if (string.IsNullOrEmpty(databaseDataType))
                    {
                        databaseColumnDataTypesByColumnName.TryGetValue(lookupName, out databaseDataType);
                    }

                    if (!string.IsNullOrEmpty(databaseDataType))
                    {
                        // Database type names drop any parameter part, such as "(50)", and add
                        // common database names before the custom type mapping is used.
                        fieldDataType = MapDatabaseDataType(databaseDataType);
                    }
                }

                // An item whose type stays unresolved keeps its existing DataType. The isChanged
                // flag avoids calling SaveChanges when nothing differs.
                if (fieldDataType.HasValue && systemViewItem.DataType != fieldDataType.Value)
                {
                    systemViewItem.DataType = fieldDataType.Value;
                    isChanged = true;
                }
            }

            if (isChanged)
            {
                entity.SaveChanges();
            }

            return new Ok();
        }
        catch (Exception ex)
        {
            // Any exception reaching this point, including one from SaveChanges, is returned as an
            // Error result and not rethrown.
            return new Error(ex);
        }
    }

    /// <summary>
    /// Matches the upper-cased input exactly, with no trimming, so callers pass values that are
    /// already trimmed. For example "integer" gives Int32. Blank input or any unlisted name falls
    /// back to String.
    /// </summary>
    private static FieldDataType MapCustomDataType(string customDataType)
    {
        if (string.IsNullOrWhiteSpace(customDataType))
        {
            return FieldDataType.String;
        }

        var normalized = customDataType.ToUpperInvariant();

        return normalized switch
        {
            "INT" or "INTEGER" => FieldDataType.Int32,
            "NUMERIC" or "DECIMAL" or "FLOAT" or "MONEY" or "DOUBLE" or "REAL" => FieldDataType.Decimal,
            "DATETIME" => FieldDataType.DateTime,
            "BIT" or "BOOLEAN" or "BOOL" => FieldDataType.Boolean,
            "DATE" => FieldDataType.Date,
            "VARCHAR" or "STRING" or "TEXT" or "NVARCHAR" => FieldDataType.String,
            "GUID" or "UNIQUEIDENTIFIER" => FieldDataType.Guid,
            _ => FieldDataType.String,
        };
    }

    /// <summary>
    /// Cuts everything from the first parenthesis: "nvarchar(50)" gives "NVARCHAR", which becomes
    /// String, and "decimal(18, 2)" gives "DECIMAL", which becomes Decimal. The names listed here
    /// are handled before falling back to MapCustomDataType.
    /// </summary>
    private static FieldDataType MapDatabaseDataType(string databaseDataType)
    {
        var parenthesisIndex = databaseDataType.IndexOf('(');
        var baseType = (parenthesisIndex >= 0 ? databaseDataType.Substring(0, parenthesisIndex) : databaseDataType)
            .Trim()
            .ToUpperInvariant();

        return baseType switch
        {
            "BIGINT" => FieldDataType.Int64,
            "SMALLINT" or "TINYINT" => FieldDataType.Int32,
            "SMALLMONEY" => FieldDataType.Decimal,
            "DATETIME2" or "SMALLDATETIME" or "DATETIMEOFFSET" or "TIME" => FieldDataType.DateTime,
            _ => MapCustomDataType(baseType),
        };
    }

    /// <summary>
    /// Recognizes the codes I, R and D in any case. Null or any other code maps to String.
    /// </summary>
    private static FieldDataType MapDataType(string? dattyp)
    {
        if (string.Equals(dattyp, "I", StringComparison.OrdinalIgnoreCase))
            return FieldDataType.Int32;

        if (string.Equals(dattyp, "R", StringComparison.OrdinalIgnoreCase))
            return FieldDataType.Decimal;

        if (string.Equals(dattyp, "D", StringComparison.OrdinalIgnoreCase))
            return FieldDataType.DateTime;

        return FieldDataType.String;
    }

    /// <summary>
    /// Skips blank keys and null or Unknown types. TryAdd keeps the first type stored for a key.
    /// </summary>
    private static void AddTemplateDataType(IDictionary<string, FieldDataType?> lookup, string moduleName, string? key, FieldDataType? dataType)
    {
        if (lookup == null || string.IsNullOrWhiteSpace(key) || dataType is null or FieldDataType.Unknown)
        {
            return;
        }

        var templateLookupKey = CreateTemplateLookupKey(moduleName, key);
        lookup.TryAdd(templateLookupKey, dataType);
    }

    /// <summary>
    /// Returns false and sets dataType to Unknown when no candidate key is found.
    /// </summary>
    private static bool TryGetTemplateDataType(
        IReadOnlyDictionary<string, FieldDataType?> lookup,
        string? moduleName,
        string? fieldName,
        out FieldDataType dataType)
    {
        dataType = FieldDataType.Unknown;
        if (lookup == null || string.IsNullOrWhiteSpace(fieldName))
        {
            return false;
        }

        var normalizedFieldName = fieldName.Trim();
        var lastPart = GetLastFieldNamePart(normalizedFieldName);

        // Keys run from most to least specific. For module "Proposal" and field "Header.Amount"
        // they are "Proposal|Header.Amount", "Proposal|Amount", "|Header.Amount" and "|Amount".
        var candidateKeys = new[]
        {
            CreateTemplateLookupKey(moduleName, normalizedFieldName),
            CreateTemplateLookupKey(moduleName, lastPart),
            CreateTemplateLookupKey(null, normalizedFieldName),
            CreateTemplateLookupKey(null, lastPart)
        };

        foreach (var candidateKey in candidateKeys)
        {
            if (lookup.TryGetValue(candidateKey, out var candidateDataType))
            {
                dataType = candidateDataType.GetValueOrDefault();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A blank module becomes an empty string, so a key like "|Amount" matches only entries stored
    /// with a blank MODNAME. Both parts are trimmed so stored keys and lookup keys line up.
    /// </summary>
    private static string CreateTemplateLookupKey(string? moduleName, string? key)
    {
        var normalizedModuleName = string.IsNullOrWhiteSpace(moduleName) ? string.Empty : moduleName!.Trim();
        var normalizedKey = string.IsNullOrWhiteSpace(key) ? string.Empty : key!.Trim();
        return normalizedModuleName + "|" + normalizedKey;
    }

    /// <summary>
    /// Split always returns at least one element, so a name without a dot is returned whole. A null
    /// or blank name gives an empty string.
    /// </summary>
    private static string GetLastFieldNamePart(string? fieldName)
    {
        if (string.IsNullOrWhiteSpace(fieldName))
        {
            return string.Empty;
        }

        return fieldName.Split('.').LastOrDefault() ?? string.Empty;
    }
}
