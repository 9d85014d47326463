/*
 * Validates, persists and caches custom field definitions and their per-record values for each
 * table type, and hands storage to repositories obtained through the identity service. Definition
 * metadata for each table type is kept in a dictionary held in the caching service's global data,
 * so it outlives a single service instance and is loaded lazily or refreshed on request. Both save
 * paths check or adjust their input before calling the repository. They publish client update
 * events only after the repository reports no error. Names are checked against a fixed identifier
 * pattern, and SQL type names are mapped to CLR types.
 */
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;

using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

using EventTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;

/// <summary>
/// Implements the methods of the <see cref="ICustomDefinitionsService"/>.
/// </summary>
[IsScriptRelevant]
public class CustomDefinitionsService : ServiceBase, ICustomDefinitionsService
{
    /// <summary>
    /// Used only to publish update events after successful saves.
    /// </summary>
    private readonly IClientCommunicationService _client;
    /// <summary>
    /// Holds the global store in which the per-table-type definition dictionary lives.
    /// </summary>
    private readonly ICachingService             _cachingService;

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomDefinitionsService"/> class with a <see cref="IIdentityService"/>.
    /// </summary>
    /// <param name="identityService">An <see cref="IIdentityService"/> object.</param>
    /// <param name="client">A communication service object.</param>
    /// <param name="cachingService">A <see cref="ICachingService"/>.</param>
    public CustomDefinitionsService(IIdentityService identityService, IClientCommunicationService client, ICachingService cachingService) : base(identityService)
    {
        _client         = client;
        _cachingService = cachingService;
    }

    #region Properties

    /// <summary>
    /// Identifier pattern for custom field/property names. A leading <c>_</c> is permitted;
    /// embedded/trailing characters may be letters, digits, underscore or period.
    /// </summary>
    private static readonly Regex CustomDefinitionNameRegex =
        new Regex(@"^[A-Za-z_][A-Za-z0-9_.]*$", RegexOptions.Compiled);

    /// <summary>
    /// Looks the dictionary up under a fixed key on every access and, when none is stored yet,
    /// stores a new empty one, so every caller reading that key shares the same instance.
    /// </summary>
    private ConcurrentDictionary<CustomDefinitionTableType, CustomDefinitionInfos> DictionaryCustomDefinitionInfos
    {
        get
        {
            ConcurrentDictionary<CustomDefinitionTableType, CustomDefinitionInfos>? dictionary = _cachingService.GlobalData.Get<ConcurrentDictionary<CustomDefinitionTableType, CustomDefinitionInfos>>("LegacyCustomDefinitionsInfoDictionary");

            if (dictionary != null)
            {
                return dictionary;
            }

            dictionary = new ConcurrentDictionary<CustomDefinitionTableType, CustomDefinitionInfos>();
            _cachingService.GlobalData.Store("LegacyCustomDefinitionsInfoDictionary", dictionary);

            return dictionary;
        }
    }

    #endregion

    /// <summary>
    /// Serves definitions from the shared dictionary unless updateTableTypeInCache is true, in
    /// which case the cached entry is dropped and reloaded from the repository. On a miss or
    /// refresh the freshly loaded value is returned even if TryAdd finds an entry already added for
    /// that table type in the meantime.
    /// </summary>
    public CustomDefinitionInfos GetCustomDefinitionsInfos(CustomDefinitionTableType tableType, bool updateTableTypeInCache = false)
    {
        bool contains = DictionaryCustomDefinitionInfos.ContainsKey(tableType);
        if (updateTableTypeInCache)
        {
            if (contains)
            {
                DictionaryCustomDefinitionInfos.TryRemove(tableType, out _);
            }
        }
        else if (contains == true)
        {
            return DictionaryCustomDefinitionInfos[tableType];
        }

        CustomDefinitionInfos customDefinitionInfos = IdentityService.Repository<ICustomDefinitionsRepository>().GetCustomDefinitionsInfos(tableType);
        DictionaryCustomDefinitionInfos.TryAdd(tableType, customDefinitionInfos);

        return customDefinitionInfos;
    }

    public LanguageCustomTableEntry? GetEntry(string termID, string language)
    {
        return IdentityService.Repository<ILanguageCustomTableEntriesRepository>().GetEntry(termID, language);
    }

    public BaseCustomDefinitionInfo NewCustomDefinitionsInfos(CustomDefinitionTableType tableType)
    {
        return IdentityService.Repository<ICustomDefinitionsRepository>().NewCustomDefinitionsInfos(tableType);
    }

    public CoreErrorInfo? Save(IList<BaseCustomDefinitionInfo> items)
    {
        // Only items whose state is not Unchanged are checked, and one bad field or property name
        // rejects the whole batch before anything is written. Example: "_price.net" passes, while
        // "1price" and "price-net" fail.
        if (items.Any(item => item.State() != ObjectState.Unchanged && (IsValidCustomDefinitionName(item.CustomFieldName) == false || IsValidCustomDefinitionName(item.CustomPropertyName) == false)))
        {
            return new CoreErrorInfo(new BusinessLayerException("CustomDefinition field and property names must start with an ASCII letter or underscore and may contain only ASCII letters, digits, underscores, and dots."));
        }

        CoreErrorInfo? error = IdentityService.Repository<ICustomDefinitionsRepository>().Save(items);

        if (error != null)
        {
            return error;
        }

        // Reached only when the repository returned no error, so failed saves notify no client.
        _client.PublishServerEvent("BaseDataUpdated", EventTypes.BaseDataUpdate.CustomDefinitionsUpdate);

        return null;
    }

    public bool CustomDefinitionValueExists(Guid id, CustomDefinitionTableType tableType)
    {
        return IdentityService.Repository<ICustomDefinitionsRepository>().CustomDefinitionValueExists(id, tableType);
    }

    public CustomDefinitionValueInfos GetCustomDefinitionValuesInfos(CustomDefinitionTableType tableType, Guid id, string language)
    {
        return IdentityService.Repository<ICustomDefinitionValuesRepository>().GetCustomDefinitionValuesInfos(tableType, id, language);
    }

    public CoreErrorInfo? Save(BaseCustomDefinitionValueInfo item)
    {
        // A new value that is null, empty or whitespace is never written and no event is
        // published; null is returned as if the save succeeded.
        if (item.State() == ObjectState.Added && string.IsNullOrWhiteSpace(item.StringValue))
        {
            return null;
        }
        else if (item.State() == ObjectState.Modified && string.IsNullOrWhiteSpace(item.StringValue))
        {
            // Clearing an existing value removes the stored entry instead of saving a blank
            // string.
            item.MarkAsDeleted();
        }

        CoreErrorInfo? error = IdentityService.Repository<ICustomDefinitionValuesRepository>().Save(item);

        if (error != null)
        {
            return error;
        }

        // Value changes go to both base-data and dynamic-data listeners, whereas definition saves
        // publish only the base-data event.
        _client.PublishServerEvent("BaseDataUpdated", EventTypes.BaseDataUpdate.CustomDefinitionValuesUpdate);
        _client.PublishServerEvent("DynamicDataUpdated", EventTypes.DynamicDataUpdate.CustomDefinitionValuesUpdate);

        return null;
    }

    private static bool IsValidCustomDefinitionName(string? name)
    {
        // Null and empty names fail before the regex runs, so both field and property names are
        // required on changed definitions.
        return string.IsNullOrEmpty(name) == false && CustomDefinitionNameRegex.IsMatch(name);
    }

    public IComponentCustomValues GetComponentCustomValues(ConfigurationItem configurationItem)
    {
        // Passes this service so the returned object can read definitions and values through it.
        return new ComponentCustomValues(configurationItem, this);
    }

    public bool CustomDefinitionExists(CustomDefinitionTableType tableType)
    {
        return IdentityService.Repository<ICustomDefinitionsRepository>().CustomDefinitionExists(tableType);
    }

    public Type CustomDataTypeToType(string sqlDbTypeName)
    {
        // The string is matched through the enum's description values rather than its member
        // names; enum values without a case below throw.
        switch (sqlDbTypeName.GetValueFromDescription<CustomDefinitionFieldDataType>())
        {
            case CustomDefinitionFieldDataType.Int:
                return TypeOfHelper.TypeOfInt;

            case CustomDefinitionFieldDataType.Float:
                return TypeOfHelper.TypeOfDouble;

            case CustomDefinitionFieldDataType.NVarchar:
                return TypeOfHelper.TypeOfString;

            case CustomDefinitionFieldDataType.DateTime:
                return TypeOfHelper.TypeOfDateTime;

            case CustomDefinitionFieldDataType.Boolean:
                return TypeOfHelper.TypeOfBool;

            case CustomDefinitionFieldDataType.Date:
                return TypeOfHelper.TypeOfDateOnly;

            default:
                throw new ArgumentOutOfRangeException(nameof(sqlDbTypeName), sqlDbTypeName, null);
        }
    }
}
