/*
 * Builds the column list and a serialized dynamic query for an entity browser view, then reuses
 * that query to run a text-filtered search. LoadViewColumns reads the root entity, the system view
 * items, the entity fields and the custom localisations. It turns the matching items into
 * ViewColumnDefinition or ReferencedEntityViewColumn entries with localised display names. It then
 * fills a QueryInfo with column expressions and navigation steps the user may access, and returns
 * it both as a lambda and as JSON in QueryID. SearchEntityObjects calls LoadViewColumns first,
 * deserializes that JSON with the same resolver, adds "Like" rules for the search term and runs
 * the query without tracking.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks.Sources;
using System.Xml.Serialization;
using System.Xml.XPath;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers;
using ZENSANIA.Licensing;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Common.TextTemplates.Interfaces;
using ZENSANIA.LeegooBuilder.DTO.CoreUtils.Data;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.FieldProviders.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.IntelligentHelpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.SqlServerImplementation;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlServerAndDatabaseHelper;
using ZENSANIA.SysTableStuff;
using Microsoft.IdentityModel.Tokens;
using NLog;
using SystemViewHeader = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViewHeader;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Misc;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;

public partial class SystemViewsService : Automapper.ServiceWithIdentityCheck.ServiceBase, ISystemViewsService
{
    /// <summary>
    /// Returns Ok with an empty ApplyQueryResult when no entity has CODE equal to RootEntityName.
    /// Otherwise it returns the columns, the query lambda, the JSON-serialized QueryInfo, the
    /// optional start object ID and a debug listing of the columns.
    /// </summary>
    public async Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>> LoadViewColumns(LoadViewColumnsParameter parameter)
    {
        // A null LoginLanguage means the first localisation entry is used whatever its language;
        // otherwise only entries whose SPRACHE equals this value are taken.
        var loginLanguage = (await IdentityService.Repository<Business.Contracts.Repository.ILBUserRepo>().GetById(IdentityService.LoggedInUserID)).LoginLanguage;
        // All custom localisations are loaded once and later matched in memory by TABLENAME and
        // FIELDNAME.
        var l = await IdentityService.Repository<Business.Contracts.Repository.ISYS_CUSTOMLOCALISATIONRepo>().GetCustomLocalisations();

        // True only when the user's UserID is exactly "admin", a case-sensitive comparison. Later,
        // as isSuperAdmin, it decides whether navigation steps touching "Deactivated" are dropped.
        var isAdmin = (await IdentityService.Repository<Business.Contracts.Repository.ILBUserRepo>().GetById(IdentityService.LoggedInUserID)).UserID == "admin";

        var viewColumns = new List<IViewColumnDefinition>();
        // All view items are loaded here, and every later step narrows them with
        // viewItemIdsToBeConsidered.
        var allViewItems = await IdentityService.Repository<Business.Contracts.Repository.ISystemViewItemRepo>().GetItemsStrict();


        // Null here skips all column building and leads to the empty Ok result at the end.
        var gfr = await IdentityService.Repository<Business.Contracts.Repository.IEntityRepo>().GetByStrict(p => p.CODE == parameter.RootEntityName);

        // && binds tighter than ||, so an item qualifies when the source is not a
        // BelongsToModuleSourceIdentification, or when both ModuleName and ReferenceNumber match.
        // For example, with a module source and ReferenceNumber 7, an item of that module with
        // ReferenceNumber 3 is excluded.
        var viewItemIdsToBeConsidered = allViewItems
            .Where(q => 
                parameter.SourceIdentification is not BelongsToModuleSourceIdentification belongsToModuleSourceIdentification
                    || q.ModuleName == CommonUtils.EnumToString(belongsToModuleSourceIdentification.ModuleName)
                    && q.ReferenceNumber == parameter.ReferenceNumber)
            .Select(q => q.SystemViewItemID)
            .ToList();

        // Stays null unless the start-selection item is met and the user may access its entity.
        Guid? mainObjectID = null;

        // Collects column expressions, navigation steps and rules. It is serialized into QueryID
        // and converted into the returned lambda.
        var queryInfo = new QueryInfo();

        if (gfr != null)
        {
            // The field lookup for the root entity is started here and awaited only after the loop
            // below.
            var p = IdentityService.Repository<Business.Contracts.Repository.IEntityFieldRepo>().GetWhereStrict(and => and.EntityName == gfr.CODE);

            foreach (var s in allViewItems.Where(q => viewItemIdsToBeConsidered.Contains(q.SystemViewItemID)))
            {
                var lk = (await IdentityService.Repository<Business.Contracts.Repository.ISYS_CUSTOMLOCALISATIONRepo>().GetByStrict(x => x.TABLENAME == s.EntityName &&
                                                                                                                     x.FIELDNAME == s.EntityField));
            }

            var b = (await p);
            // Keeps fields whose TABLE+FIELD text equals some considered item's
            // EntityName+EntityField. Each kept field is paired with a lazily evaluated sequence
            // of labels: for each localisation record of that table and field, it takes the entry
            // in the login language (or the first entry when no language is set), drops nulls and
            // takes BEZEICHNUNG.
            var s2 = b.Where(p => allViewItems.Where(q => viewItemIdsToBeConsidered.Contains(q.SystemViewItemID))
                .Select(q => q.EntityName + q.EntityField).Contains(p.TABLE + p.FIELD))
                .SelectMany(p => new[]
                {
                    new
                    {
                        p.TABLE, p.FIELD, l = l.Where(l=>l.TABLENAME == p.TABLE && l.FIELDNAME == p.FIELD).Select(l=> loginLanguage is null ? l.SYS_CUSTOMLOCALISATION.FirstOrDefault() : l.SYS_CUSTOMLOCALISATION.FirstOrDefault(l=>l.SPRACHE == loginLanguage)).Where(x=> x != null).Select(l=>l.BEZEICHNUNG)
                    }
                });
            foreach (var r in s2)
            {
                // A null TABLE aborts the whole call with an exception rather than returning an
                // error Result.
                if (r.TABLE == null)
                {
                    throw new InvalidDataException("Field assignment MUST NOT be NULL.");
                }
                else
                {
                    // Fields of the root entity become columns directly; fields of other tables
                    // are only reached through navigation steps in extension properties.
                    if (r.TABLE == gfr.CODE)
                    {
                        // Skips fields without a considered view item for the same table and
                        // field.
                        if (!allViewItems.Where(q => viewItemIdsToBeConsidered.Contains(q.SystemViewItemID))
                            .Any(q => q.EntityName == r.TABLE && q.EntityField == r.FIELD))
                        {
                            continue;
                        }

                        // Only the first considered item for this table and field is used, even if
                        // several exist.
                        var ees = allViewItems
                            .Where(q=>viewItemIdsToBeConsidered.Contains(q.SystemViewItemID))
                            .FirstOrDefault(x => x.EntityName == r.TABLE &&
                                                                                                                      x.EntityField == r.FIELD);

                        // An item with a reference column becomes a ReferencedEntityViewColumn
                        // built from that column. BindingDatatype is null when the binding is
                        // blank, otherwise it is parsed from DataType. The alias wins over
                        // FieldCode as the visible name.
                        if (ees.EntityBrowserReferenceColumnID is not null)
                        {
                            var qb = await IdentityService.Repository<Business.Contracts.Repository.ISystemViewsRepository>().GetEntityColumn(ees.SystemViewItemID);
                            viewColumns.Add(new ReferencedEntityViewColumn()
                            {
                                Binding = ees.EntityBrowserReferenceColumn.FieldBinding,
                                BindingDatatype =
                                    string.IsNullOrWhiteSpace(ees.EntityBrowserReferenceColumn.FieldBinding) ? null :
                                        CommonUtils.StringToEnum<FieldDataType>(ees.EntityBrowserReferenceColumn
                                            ?.DataType),
                                VisibleColumnName = ees.Alias ?? ees.EntityBrowserReferenceColumn.FieldCode,
                                 FieldName = ees.EntityBrowserReferenceColumn.FieldCode,

                                EntityName = r.TABLE,
                                ReferencedEntityName = ees.EntityBrowserReferenceColumn.EntityName,
                                ColumnDisplayName = r.l.FirstOrDefault()
                            });
                        }
                        else if (ees.EntityField != null)
                        {
                            // An item without a reference column but with an EntityField becomes a
                            // plain column bound to the item's own FieldBinding and DataType.
                            viewColumns.Add(new ViewColumnDefinition()
                            {
                                Binding = ees.FieldBinding,
                                BindingDatatype = string.IsNullOrWhiteSpace(ees.FieldBinding) ? null :
                                    CommonUtils.StringToEnum<FieldDataType>(ees.DataType),
                                VisibleColumnName = ees.Alias ?? ees.EntityField,
                                FieldName = ees.EntityField,
                                 EntityName = r.TABLE,
                                ColumnDisplayName = r.l.FirstOrDefault()
                            });
                        }

                        // When this item is where the selection starts and the user may access the
                        // root entity, the start object is the Primkey of parameterForDirectStart.
                        // The ! means that parameter must be set whenever
                        // StartSelectionOnViewItemId points at such an item.
                        if (ees.SystemViewItemID == parameter.StartSelectionOnViewItemId && loggedInUserHasAccessToEntity(gfr.CODE))
                        {
                            mainObjectID = parameter.parameterForDirectStart!.Primkey;
                        }
                    }
                    else
                    {
                        // Continues only if some considered item, other than this table/field
                        // itself, has a business-entity extension entry whose FromEntityFieldCode
                        // equals r.TABLE and whose ToEntityFieldCode equals r.FIELD.
                        if (!(from tt in allViewItems where viewItemIdsToBeConsidered.Contains(tt.SystemViewItemID)
                                             from t in tt.EntityBrowserReferenceColumn.ExtensionProperties.Where(p => p.DoesReferenceBusinessEntity)
                                             where (t.FromEntityFieldCode == r.TABLE && t.ToEntityFieldCode == r.FIELD)
                                             select new { tt.EntityName, tt.EntityField })
                            .Any(r2 => r.TABLE != r2.EntityName || r.FIELD != r2.EntityField))
                        {
                            continue;
                        }

                        // Builds a plain column for an item with an EntityField and returns null
                        // otherwise. Its display name takes the first localisation entry for the
                        // given entity's CODE, ignoring the login language. EntityName falls back
                        // to the root entity code when no entity is passed.
                        ViewColumnDefinition? fetchViewColumn(SystemViewItem item, ZENSANIA.LeegooBuilder.Server.Entities.Entity? superOrSubEntityBrowserCode)
                        {
                            if (item.EntityField is not null)
                            {
                                return new ViewColumnDefinition()
                                {
                                    Binding = item.FieldBinding,
                                    BindingDatatype = string.IsNullOrWhiteSpace(item.FieldBinding) ? null :
                                        CommonUtils.StringToEnum<FieldDataType>(item.DataType),
                                    VisibleColumnName = item.Alias ?? item.EntityField,
                                    FieldName = item.EntityField,
                                    ColumnDisplayName = l.Where(p =>
                                            p.TABLENAME == superOrSubEntityBrowserCode!.CODE &&
                                            p.FIELDNAME == item.EntityField)
                                        .Select(p => p.SYS_CUSTOMLOCALISATION.FirstOrDefault())
                                        .FirstOrDefault()?.BEZEICHNUNG,
                                    EntityName = superOrSubEntityBrowserCode is not null
                                        ? superOrSubEntityBrowserCode.CODE
                                        : gfr!.CODE
                                };
                            }

                            return null;
                        }

                        // Visits the other considered items whose business-entity extension
                        // entries contain a step from r.TABLE to r.FIELD. The list is materialized
                        // before the awaits inside the loop.
                        foreach (var subordinateEntityBrowserID in allViewItems.Where(q => viewItemIdsToBeConsidered.Contains(q.SystemViewItemID))
                            .Where(s => s.EntityName != r.TABLE || s.EntityField != r.FIELD)
                            .Where(q => q.EntityBrowserReferenceColumn.ExtensionProperties
                                .Where(p => p.DoesReferenceBusinessEntity)
                                .Any(t => t.FromEntityFieldCode == r.TABLE && t.ToEntityFieldCode == r.FIELD))
                            .ToList())
                        {
                            var ees = allViewItems.Where(q => viewItemIdsToBeConsidered.Contains(q.SystemViewItemID)).FirstOrDefault(x => x.SystemViewItemID == subordinateEntityBrowserID.SystemViewItemID);

                            // The loop filter guarantees an entry with such a step exists, so
                            // First finds one here.
                            var t1 = ees.EntityBrowserReferenceColumn.ExtensionProperties.First(p => p.Any(t => t.FromEntityFieldCode == r.TABLE && t.ToEntityFieldCode == r.FIELD));

                            // Ordering by IsLastNavigationProperty descending puts a step flagged
                            // as last first, and its ToEntityFieldCode names the target entity. A
                            // referenced column is added when the item's entity differs from that
                            // target and its field equals the step's ToPropertyCode.
                            if (ees.EntityName != t1.
                                OrderByDescending(p => p.IsLastNavigationProperty).First().ToEntityFieldCode &&
                                ees.EntityField == t1.
                                    OrderByDescending(p => p.IsLastNavigationProperty).First()
                                    .ToPropertyCode)
                            {
                                viewColumns.Add(new ReferencedEntityViewColumn()
                                {
                                    Binding = ees.EntityBrowserReferenceColumn.FieldBinding,
                                    BindingDatatype =
                                        string.IsNullOrWhiteSpace(ees.EntityBrowserReferenceColumn.FieldBinding)
                                            ? null
                                            : CommonUtils.StringToEnum<FieldDataType>(ees.EntityBrowserReferenceColumn
                                                ?.DataType),
                                    VisibleColumnName = ees.Alias ?? ees.EntityBrowserReferenceColumn.FieldCode,
                                    FieldName = ees.EntityBrowserReferenceColumn.FieldCode,
                                    ReferencedEntityName = ees.EntityBrowserReferenceColumn.EntityName,
                                    EntityName = t1.
                                        OrderByDescending(p => p.IsLastNavigationProperty).First().ToEntityFieldCode,
                                    ColumnDisplayName = r.l.FirstOrDefault()
                                });
                            }
                            else
                            {
                                // Otherwise the column comes from another considered item that
                                // shares the same reference column and field but belongs to a
                                // different entity.
                                var ca = allViewItems.Where(q => viewItemIdsToBeConsidered.Contains(q.SystemViewItemID)).FirstOrDefault(s =>
                                    s.EntityBrowserReferenceColumnID == ees.EntityBrowserReferenceColumnID &&
                                    s.EntityField == ees.EntityField &&
                                    s.EntityName != ees.EntityName);
                                // Without an alias, the repository column read as
                                // EntityColumnSpoon is itself passed as the entity. With an alias,
                                // the column is read as EntityColumnCake, and its
                                // EntityField.ReferenceTable supplies the entity.
                                if (ca is not null && ca.Alias == null)
                                {
                                    var d = await IdentityService.Repository<Business.Contracts.Repository.ISystemViewsRepository>().GetEntityColumn(ca.SystemViewItemID) as EntityColumnSpoon;
                                    var bbee = fetchViewColumn(ca, d! );
                                    if (bbee is not null)
                                    {
                                        viewColumns.Add(bbee);
                                    }
                                }
                                else if (ca is not null)
                                {
                                    var d = await IdentityService.Repository<Business.Contracts.Repository.ISystemViewsRepository>().GetEntityColumn(ca.SystemViewItemID) as EntityColumnCake;
                                    var bbee = fetchViewColumn(ca, d!.EntityField.ReferenceTable);
                                    if (bbee is not null)
                                    {
                                        viewColumns.Add(bbee);
                                    }
                                }
                            }

                            // For the start-selection item, access is checked against the target
                            // entity of the navigation step rather than the root entity.
                            if (ees.SystemViewItemID == parameter.StartSelectionOnViewItemId && loggedInUserHasAccessToEntity(t1.
                                OrderByDescending(p => p.IsLastNavigationProperty).First().ToEntityFieldCode))
                            {
                                // Uses reflection to read the first Guid property flagged
                                // IsEntityOriginalKey. The result is null when there is no such
                                // property.
                                mainObjectID = (Guid?)parameter.parameterForDirectStart!.GetType().GetProperties().FirstOrDefault(p => p.PropertyType == typeof(Guid) && p.Attributes.HasFlag(MemberDescAttributes.IsEntityOriginalKey))?.GetValue(parameter.parameterForDirectStart);

                                // The first property flagged IsPrimaryKey supplies the filter
                                // column for the directly started object.
                                var p2 = parameter.parameterForDirectStart!.GetType().GetProperties().FirstOrDefault(p =>
                                    p.Attributes.HasFlag(MemberDescAttributes.IsPrimaryKey));

                                // Only a Guid primary key with a non-empty value adds a rule. The
                                // rule is "Name == value", which narrows the query to that one
                                // record; Guid.Empty adds nothing.
                                if (p2.PropertyType == typeof(Guid))
                                {
                                    var guid = (Guid?)p2.GetValue(parameter.parameterForDirectStart);
                                    if (guid != Guid.Empty)
                                    {
                                        
                                        queryInfo.HandleColumnConditionDefinitions([
                                            new QueryColumnRuleDefinition(p2.Name, "==", (Guid) p2.GetValue(parameter.parameterForDirectStart))
                                        ]);
                                    }
                                }
                            }
                        }
                    }
                }
            }




            // Flattens all business-entity extension entries into single navigation steps and
            // keeps those passing the where clause. It then removes duplicates by ColumnCode,
            // keeping the first step of each. Each remaining step is projected into a
            // ReferencedEntityViewColumn, or null, and the nulls are dropped.
            viewColumns.AddRange((from elements in (from t in from e in allViewItems where viewItemIdsToBeConsidered.Contains(e.SystemViewItemID) from t2 in e.EntityBrowserReferenceColumn.ExtensionProperties where t2.DoesReferenceBusinessEntity select t2 select t).SelectMany(p => p ?? p)
                                     where !((from tt in allViewItems where viewItemIdsToBeConsidered.Contains(tt.SystemViewItemID) from t in tt.EntityBrowserReferenceColumn.ExtensionProperties where t.DoesReferenceBusinessEntity select t).Any(p => p.Any(r2 => r2.FromEntityFieldCode == elements.FromEntityFieldCode && r2.ToEntityFieldCode == elements.ToEntityFieldCode)))
                                     select elements).DistinctBy(p => p.ColumnCode).Select(async p =>
            {
                // Collects EntityName+EntityField of every considered item whose extension steps
                // have the same From and To entity codes as this step. These keys select the
                // localisation record.
                var sff = (from q in allViewItems where viewItemIdsToBeConsidered.Contains(q.SystemViewItemID)
                           from probablyMatchingIndirectRelationship in q.EntityBrowserReferenceColumn.ExtensionProperties
                           from directlyMathchingRelationship in probablyMatchingIndirectRelationship
                           where directlyMathchingRelationship.FromEntityFieldCode == p.FromEntityFieldCode && directlyMathchingRelationship.ToEntityFieldCode == p.ToEntityFieldCode
                           select q.EntityName + q.EntityField).ToList();

                var lk = l.FirstOrDefault(l => sff.Contains(l.TABLENAME + l.FIELDNAME));

                // The async lambda contains no await, so each task has already completed when
                // Result is read below. The column binds to ColumnCode, and the alias is used only
                // when it is not blank. The display name is filtered by login language when one is
                // set.
                return !((from tt in allViewItems where viewItemIdsToBeConsidered.Contains(tt.SystemViewItemID) from t in tt.EntityBrowserReferenceColumn.ExtensionProperties where t.DoesReferenceBusinessEntity select t).Any(p=> p.Any(r2 => r2.FromEntityFieldCode == p.FromEntityFieldCode && r2.ToEntityFieldCode == p.ToEntityFieldCode))) ? null : new ReferencedEntityViewColumn()
                    {
                        Binding = p.ColumnCode,
                        BindingDatatype = null,
                        VisibleColumnName = !string.IsNullOrWhiteSpace(p.Alias) ? p.Alias :
                            p.ColumnCode,
                        FieldName = p.ColumnCode,
                        ReferencedEntityName = p.FromEntityFieldCode,
                        EntityName = p.ToEntityFieldCode.PreferIfNotWhiteSpaceOrNull(p.ToPropertyCode),
                        ColumnDisplayName = loginLanguage is null ? lk?.SYS_CUSTOMLOCALISATION?.FirstOrDefault()?.BEZEICHNUNG : (from x in lk?.SYS_CUSTOMLOCALISATION where x.SPRACHE == loginLanguage select x.BEZEICHNUNG).FirstOrDefault(),
                        AdditionalRuleDefinitions = p.NavigationPathDefinition?.AdditionalRuleDefinitions?.ToList()!
                    };
            }).Select(p => p.Result).Where(p=>p is not null));

            // Only an admin has "Deactivated" navigation steps removed in the navigation query
            // below.
            var isSuperAdmin = isAdmin;

            // View in the Source code - for Debugging
            var query =
                viewColumns.Select(p =>
                        $"{p.FieldName} --- {p.ReferencedEntityName}({(p as ReferencedEntityViewColumn)?.AdditionalRuleDefinitions.FirstOrDefault()?.CommaSeparatedKeyValuePairs.Select(kvp => $"{kvp.Key} = {kvp.Value}").Combine()}) ---> {p.EntityName}")
                    .Combine("\n");

            // The root entity is set before column expressions are added that navigate to it.
            queryInfo.RootEntityName = gfr.CODE;

            // Adds one expression per distinct non-null FieldName that the query does not already
            // contain. Each expression navigates to the root entity, so two columns sharing a
            // field name share one expression.
            foreach (var m in viewColumns.DistinctBy(p => p.FieldName).Select(p => p.FieldName).Where(p=>p is not null))
            {
                var pc = queryInfo.ColumnExpressions!.TryFirst(px => px.GetColumnExpressionName() == m);
                if (pc == null)
                {
                    queryInfo.ColumnExpressions.Add(new ColumnExpression()
                    {
                        ColumnName = m!,
                        NavigateToEntityFieldCode = gfr.CODE
                    });
                }
            }

            // Flattens the business-entity navigation steps again, keeping only steps where the
            // user may access both the From and the To entity.
            var xef =
                from ext in (from t in from e in allViewItems where viewItemIdsToBeConsidered.Contains(e.SystemViewItemID) from t2 in e.EntityBrowserReferenceColumn.ExtensionProperties where t2.DoesReferenceBusinessEntity select t2 select t).SelectMany(p => p ?? p)
                from t in isSuperAdmin ?
                    ext.Where(ag => ag.FromPropertyCode != "Deactivated" && ag.ToPropertyCode != "Deactivated")
                    : ext
                let entity = loggedInUserHasAccessToEntity(t.ToEntityFieldCode)
                let entity2 = loggedInUserHasAccessToEntity(t.FromEntityFieldCode)
                where entity && entity2
                select t;

            // An expression already named by the step's FromPropertyCode, typically a field column
            // from above, gets its navigation settings overwritten; a later step with the same
            // code wins. Otherwise a new expression named by ToPropertyCode is added.
            foreach (var mm in xef)
            {
                var pc = queryInfo.ColumnExpressions!.TryFirst(p => p.GetColumnExpressionName() == mm.FromPropertyCode);

                if (pc == null)
                {
                    queryInfo.ColumnExpressions.Add(new ColumnExpression()
                    {
                        ColumnName = mm.ToPropertyCode!,
                        IsObservedByAssignment = mm.IsObservedByAssignment,
                        NavigateToEntityFieldCode = mm.ToEntityFieldCode,
                        NavigateFromPropertyCode = mm.FromPropertyCode
                    });
                }
                else
                {
                    pc.NavigateFromPropertyCode = mm.FromPropertyCode;
                    pc.IsObservedByAssignment = mm.IsObservedByAssignment;
                    pc.NavigateToEntityFieldCode = mm.ToEntityFieldCode;
                }
            }
            
            // The columns are stored on the parameter before ApplyFullConjunctionReferences
            // receives it.
            parameter.StaticViewColumns = viewColumns;

            var ap = queryInfo.ApplyFullConjunctionReferences(parameter);
            // SearchEntityObjects deserializes QueryID with options built the same way, so both
            // resolvers must stay in step.
            var bpp = new JsonSerializerOptions
            {
                TypeInfoResolver = EADbContext.EADbContextJDocs.Options.TypeInfoResolver,
            };
            // QueryID holds the full JSON of the QueryInfo, not a key. Callers rebuild the query
            // from it.
            var queryId = JsonSerializer.Serialize(queryInfo, bpp);

            return Result.Ok(new ApplyQueryResult<List<IViewColumnDefinition>>()
            {
                Query = queryInfo.ToLambda("e", false),
                Columns = viewColumns,
                QueryID = queryId,
                MainObjectID = mainObjectID,
                DebugCode = query
            });
        }

        // No properties are set on this result.
        return Result.Ok(new ApplyQueryResult<List<IViewColumnDefinition>>()
        {
           
        });
    }

    /// <summary>
    /// Rebuilds the view columns and query on each call. Errors from LoadViewColumns are returned
    /// with their exception. For a non-blank search term, "Like" rules are added before running the
    /// query. The returned columns pair each visible name with its entity-qualified binding.
    /// </summary>
    public async Task<Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.DynamicQueryResult<ZENSANIA.LeegooBuilder.DTO.CoreUtils.Data.SearchResult>>> SearchEntityObjects(LoadViewColumnsParameter parameter, int pageNumber, int pageSize, string? searchTerm = null, params (string fieldCode, bool sortDesc)[] columnsToSortAscendingByField)
    {
        var result = await LoadViewColumns(parameter);
        if (result.IsError)
        {
            return Result.Err(result.Exception);
        }
        else
        {
            var bpp = new JsonSerializerOptions
            {
                TypeInfoResolver = EADbContext.EADbContextJDocs.Options.TypeInfoResolver,
            };
            // Works on a fresh copy of the query, so added search rules never touch the QueryInfo
            // built inside LoadViewColumns.
            var queryInfo = JsonSerializer.Deserialize<QueryInfo>((string)result.OkValue!.QueryID, bpp)!;
            // A null, empty or whitespace-only search term adds no rules and searches unfiltered.
            if (string.IsNullOrWhiteSpace(searchTerm) is false)
            {
                // The column is cast to dynamic, so the getFieldNameWithEntity overload is chosen
                // at run time from the column's actual type. Referenced columns with a FieldName
                // always qualify; others qualify when the qualified name is not empty.
                foreach (var viewColumnDefinition in result.OkValue.Columns!.Where(p => (p is ReferencedEntityViewColumn rfw && rfw.FieldName != null) || !string.IsNullOrEmpty(CommonUtils.getFieldNameWithEntity((dynamic?)(p as ReferencedEntityViewColumn), p.FieldName))))
                {
                    // Adds a Like rule keyed by the entity-qualified name when no rule has that
                    // column name yet.
                    if (!queryInfo.QueryRules.Any(p => p.ColumnName == CommonUtils.getFieldNameWithEntity((dynamic?)(viewColumnDefinition as ReferencedEntityViewColumn), viewColumnDefinition.EntityName)))
                    {
                        queryInfo.QueryRules.Add(new()
                        {
                            ColumnName = CommonUtils.getFieldNameWithEntity((dynamic?)(viewColumnDefinition as ReferencedEntityViewColumn), viewColumnDefinition.EntityName),
                            Operator = "Like",
                            Value = searchTerm
                        });
                    }
                    else if (!queryInfo.QueryRules.Any(p => p.GetQualifiedColumnName() == CommonUtils.getFieldNameWithEntity((dynamic?)(viewColumnDefinition as ReferencedEntityViewColumn), p.ColumnName)))
                    {
                        // The first condition failed, so a rule with this name exists and First
                        // cannot throw. That rule is retargeted to the field-qualified name and
                        // set to Like with the search term.
                        var fhx = queryInfo.QueryRules.First(p => p.ColumnName == CommonUtils.getFieldNameWithEntity((dynamic?)(viewColumnDefinition as ReferencedEntityViewColumn), viewColumnDefinition.EntityName));
                        fhx.ColumnName = CommonUtils.getFieldNameWithEntity((dynamic?)(viewColumnDefinition as ReferencedEntityViewColumn), viewColumnDefinition.FieldName);
                        fhx.Operator = "Like";
                        fhx.Value = searchTerm;
                    }
                }
            }

            // Applies the conjunction references to the deserialized copy, using the same
            // parameter that LoadViewColumns used for the original.
            var cg = queryInfo.ApplyFullConjunctionReferences(parameter);

            var gfx = ZENSANIA.SqlServerAndDatabaseHelper.DatabaseExtensions.JDocs(IdentityService);
            var xp = queryInfo.ToLINQ("e");

            // Runs the lambda built from the possibly extended rules through the JDocs context
            // without change tracking.
            var eur = await gfx.ExecuteQueryNoTrack<SearchResult>(queryInfo.ToLambda(), null);

            // DebugCode is the column listing from LoadViewColumns. Each returned column pairs its
            // visible name with the binding name built from its EntityName.
            return Result.Ok(new ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.DynamicQueryResult<SearchResult>()
            {
                Data = eur, DebugCode = $"{result.OkValue!.DebugCode}",
                Columns = result.OkValue!.Columns!.Select(p => new ZENSANIA.LeegooBuilder.DTO.CoreUtils.TableColumn
                {
                    AliasName = p.VisibleColumnName,
                    TableBindingFieldName = (CommonUtils.getFieldNameWithEntity((dynamic?)(p as ReferencedEntityViewColumn), p.EntityName))
                }).ToArray()
            });
        }
    }
}
