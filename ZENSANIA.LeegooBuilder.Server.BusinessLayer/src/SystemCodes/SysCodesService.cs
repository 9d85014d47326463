/*
 * Serves system codes (lookup values grouped by data group and language), data groups, mapping
 * data groups and unit conversions through repositories taken from the identity service. Most
 * reads check the global cache first and store what they load. Saving data groups, sys codes or
 * units clears the whole "SysCodes" region so later reads reload. It also decides whether a dotted
 * property path points at a sys-code field, combining the properties held in _sysCodeProperties
 * with custom-definition fields loaded on demand under a shared lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConversionUnits;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.Entities;
using NLog;
using UnitsItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemCodes {
    [IsScriptRelevant]
    public class SysCodesService(IIdentityService identityService, ICachingService cachingService, LeegooContextFactory dbFactory, ICustomDefinitionsService customDefinitionsService, UnitsRepository unitsRepository) : ServiceBase(identityService), ISysCodesService {
        private readonly LeegooContextFactory _dbFactory = dbFactory;
        private readonly ICachingService _cachingService = cachingService;
        private readonly UnitsRepository _unitsRepository = unitsRepository;
        private readonly ICustomDefinitionsService _customDefinitionsService = customDefinitionsService;
        /// <summary>
        /// Guards initialization of the additional sys-code properties, the custom-definition load
        /// and GetSysCodesCache; Monitor locks are reentrant, so nested locking on the same thread
        /// does not block.
        /// </summary>
        private readonly object _lock = new();
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Held per service instance; it is given LoadCustomDefinitionProperties as the loader for
        /// custom fields.
        /// </summary>
        private readonly SysCodeProperties _sysCodeProperties = new();
        /// <summary>
        /// Blocks the caller until the async query below completes.
        /// </summary>
        public Result<ApplyQueryResult<List<SYS_CODES>>> GetSysCodesByDataGroupAndLanguage(GetSysCodesByDataGroupAndLanguageParameter parameter) {
            return SynchronousAsyncRunner.Run(() => GetSysCodesByDataGroupAndLanguageAsync(parameter));
        }

        /// <summary>
        /// Filters on an exact match of both DataGroup and Language, then applies paging and
        /// sorting settings before loading; any exception is logged and returned inside the Result
        /// instead of being thrown.
        /// </summary>
        public async Task<Result<ApplyQueryResult<List<SYS_CODES>>>> GetSysCodesByDataGroupAndLanguageAsync(GetSysCodesByDataGroupAndLanguageParameter parameter) {
            try {
                // Disposed when the method exits, which is after Materialize has loaded the rows.
                await using var context = _dbFactory.Create();
                QueryInfo queryInfo = null;
                var query = context.SYS_CODES.AsQueryable()
                    .Where(x => x.DATAGRP == parameter.DataGroup && x.SPRACHE == parameter.Language);
                // queryInfo starts as null and can only be filled through the ref argument, so
                // this must run before the result object is built.
                query = query.ApplyQuerySettings(parameter.QuerySettings, ref queryInfo);
                var items = await query.Materialize(parameter.PropertySelection);

                // The ApplyQueryResult is converted implicitly into the Result return type.
                return new ApplyQueryResult<List<SYS_CODES>>() {
                    QueryInfo = queryInfo,
                    Value = items
                };
            } catch (Exception e) {
                _logger.Error(e);
                return new Result<ApplyQueryResult<List<SYS_CODES>>>(e);
            }
        }
        
       
        public DataGroups GetDataGroups() {
            return IdentityService.Repository<IDataGroupsRepository>().GetDataGroups();
        }

        public CoreErrorInfo Save(DataGroupItem item) {
            var result = IdentityService.Repository<IDataGroupsRepository>().Save(item);
            // Dropping the region also discards cached code sets and the "Units" entry, so they
            // are reloaded on the next read.
            _cachingService.GlobalData.ClearRegion("SysCodes");
            return result;
        }

        public SysCodesDataGroup GetSysCodesByDataGroup(string dataGroup) {
            return IdentityService.Repository<ISysCodesRepository>().LoadSysCodesByDataGroup(dataGroup);
        }

        public SysCodesDataGroup GetSysCodesByDataGroupAndLanguage(string language, string dataGroup) {
            return IdentityService.Repository<ISysCodesRepository>().LoadSysCodesByDataGroupAndLanguage(language, dataGroup);
        }

        public void Save(SysCodesDataGroup items) {
            IdentityService.Repository<ISysCodesRepository>().Save(items);
            _cachingService.GlobalData.ClearRegion("SysCodes");
        }

        public SysCodeItemDataGroup NewSysCodeItemDataGroup(string dataGroupName, bool customDataGroup, int? code, int? sequentialNumber) {
            return IdentityService.Repository<ISysCodesRepository>().NewSysCodeItemDataGroup(dataGroupName, customDataGroup, code, sequentialNumber);
        }

        public SysCodes GetSysCodes(string dataGroup, string language) {
            try {
                // Both parts are upper-cased, so "colors" with "de" and "Colors" with "DE" share
                // the key "COLORS_DE"; a null argument throws here and ends in the catch.
                string key = dataGroup.ToUpper() + "_" + language.ToUpper();
                var codes = _cachingService.GlobalData.Get<SysCodes>(key, "SysCodes");
                // Only a null result counts as a miss, so an empty set once loaded stays cached
                // until the region is cleared.
                if (codes != null)
                    return codes;
                codes = IdentityService.Repository<ISysCodesRepository>().LoadSysCodes(dataGroup, language);
                _cachingService.GlobalData.Store(key, codes, "SysCodes");
                return codes;
            } catch (Exception e) {
                _logger.Error(e, "Error in GetSysCodesCache");
                // On failure an empty set is returned and nothing is cached, so the next call
                // tries the repository again.
                return new SysCodes();
            }
        }

        public DataGroupItem NewCustomDataGroup() {
            return IdentityService.Repository<IDataGroupsRepository>().NewCustomDataGroup();
        }

        public bool RepresentsSysCode(SysCodePropertyCategory category, string propertyName, out string dataGroup, out bool useShortForm) {
            // Unlike the path-based overload, this one initializes without taking _lock.
            _sysCodeProperties.InitalizeAdditionalProperties(LoadCustomDefinitionProperties);
            return _sysCodeProperties.RepresentsSysCode(category, propertyName, out dataGroup, out useShortForm, out _);
        }

        /// <summary>
        /// Returns Ok with null for an empty path, a path with no recognised category or property,
        /// or a property that is not a sys code; errors are logged and returned as a failed Result.
        /// </summary>
        public Result<SysCodeInfo> RepresentsSysCode(string propertyPath) {
            try {
                if (propertyPath.IsNullOrEmpty()) {
                    return new Ok<SysCodeInfo>(null);
                }
                lock (_lock) {
                    _sysCodeProperties.InitalizeAdditionalProperties(LoadCustomDefinitionProperties);
                }
                var (category, propertyName) = ParsePropertyPath(propertyPath);
                if (category is null || propertyName is null) {
                    return new Ok<SysCodeInfo>(null);
                }
                if (!_sysCodeProperties.RepresentsSysCode(category.Value, propertyName, out string dataGroup, out bool useShortForm, out var dataMapping)) {
                    return new Ok<SysCodeInfo>(null);
                }

                return new SysCodeInfo() {
                    DataGroup = dataGroup, DisplayShortText = useShortForm, DataMapping = dataMapping,
                };
            } catch (Exception e) {
                _logger.Error(e);
                return e;
            }
        }

        public MappingDatagroups GetMappingDatagroups() {
            return IdentityService.Repository<IMappingDatagroupsRepository>().GetMappingDatagroups();
        }

        /// <summary>
        /// Unit conversions are cached under "Units" in the "SysCodes" region, so every Save drops
        /// them with the sys-code sets.
        /// </summary>
        public List<UnitsItem> GetUnitsConversion() {
            var conversionUnits = _cachingService.GlobalData.Get<List<UnitsItem>>("Units", "SysCodes");
            if (conversionUnits != null) {
                return conversionUnits;
            }
            conversionUnits = _unitsRepository.LoadConversionUnits();
            _cachingService.GlobalData.Store("Units", conversionUnits, "SysCodes");
            return conversionUnits;
        }

        /// <summary>
        /// Same invalidation as the other saves, so the cached "Units" list is reloaded by the next
        /// GetUnitsConversion call.
        /// </summary>
        public CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem item) {
            var result = IdentityService.Repository<IUnitsRepository>().Save(item);
            _cachingService.GlobalData.ClearRegion("SysCodes");
            return result;
        }

        public SysCodes GetSysCodesCache(string language) {
            lock (_lock) {
                // Unlike GetSysCodes, the key keeps the language's case and is stored without the
                // "SysCodes" region, so the Save methods shown do not clear it.
                string key = "SysCodes_" + language;
                var codes = _cachingService.GlobalData.Get<SysCodes>(key);
                // An empty cached set is treated like a miss and reloaded; the lock keeps
                // concurrent callers from loading the same language twice.
                if ((codes == null) || (codes.Count == 0)) {
                    codes = IdentityService.Repository<ISysCodesRepository>().LoadSysCodes(language);
                    _cachingService.GlobalData.Store(key, codes);
                }
                return codes;
            }
        }

        public SysCodes GetSysCodesCacheLoginLanguage() {
            return GetSysCodesCache(IdentityService.LoginLanguage);
        }

        #region Helper

        /// <summary>
        /// Each custom field with a data group becomes a sys-code property using the long form and
        /// the Custom mapping; fields without a data group are skipped.
        /// </summary>
        private List<SysCodesProperty> LoadCustomDefinitionProperties() {
            List<SysCodesProperty> result = [];
            void AddIfSysCode(CustomDefinitionInfos infos, SysCodePropertyCategory category) {
                foreach (var item in infos) {
                    if (item.DataGroup != null) {
                        result.Add(new(category, item.CustomFieldName, item.DataGroup, false, PropertyDataMapping.Custom));
                    }
                }
            }
            lock (_lock) {
                AddIfSysCode(_customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Proposal, false), SysCodePropertyCategory.Proposal);
                AddIfSysCode(_customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, false), SysCodePropertyCategory.Project);
                AddIfSysCode(_customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Company, false), SysCodePropertyCategory.Company);
                // Element definitions are filed under TemplateItem and Component definitions under
                // ConfigurationItem, matching the names used by ParseCategory.
                AddIfSysCode(_customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Element, false), SysCodePropertyCategory.TemplateItem);
                AddIfSysCode(_customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Component, false), SysCodePropertyCategory.ConfigurationItem);
            }
            return result;
        }
        /// <summary>
        /// Example:
        /// "Company.Created.Person.ConfigurationItem.PF50_001.Proposal.Test[0].PF50_001TNr"
        /// reversed starts "PF50_001TNr", "Test[0]", "Proposal"; the first match is "Proposal" at
        /// index 2, so the result is (Proposal, "Test[0]").
        /// </summary>
        private (SysCodePropertyCategory? category, string propertyName) ParsePropertyPath(string path) {
            // "Company.Created.Person.ConfigurationItem.PF50_001.Proposal.Test[0].PF50_001TNr"
            var parts = path.Split('.');
            if (parts.Length == 0) {
                return (null, null);
            }
            // Reversing makes the search find the category nearest the end of the path, so outer
            // segments such as "Company" are ignored when a later one matches.
            Array.Reverse(parts);
            var category = parts.FirstOrDefault(x => ParseCategory(x) != null);
            if (category == null) {
                return (null, null);
            }
            var parsed = ParseCategory(category);
            // IndexOf returns the first occurrence in the reversed array, which is the same
            // element FirstOrDefault picked.
            var index = Array.IndexOf(parts, category);
            // Index 0 means the category is the last segment with no property after it, as with
            // the plain path "Proposal".
            if (index is 0 or -1) {
                return (null, null);
            }
            return (parsed, parts[index - 1]);
        }

        /// <summary>
        /// Exact names are tried first, then prefix and suffix rules in order, so "TemplatePerson"
        /// maps to Template, while "CreatedCompany" and "Company2" both map to Company and anything
        /// else yields null.
        /// </summary>
        SysCodePropertyCategory? ParseCategory(string part) {
            return part switch {
                "Proposal" => SysCodePropertyCategory.Proposal,
                "Project" => SysCodePropertyCategory.Project,
                "Element" => SysCodePropertyCategory.TemplateItem,
                "ConfigurationItem" => SysCodePropertyCategory.ConfigurationItem,
                null => null,
                _ when part.StartsWith("Template") => SysCodePropertyCategory.Template,
                _ when part.StartsWith("Company") || part.EndsWith("Company") => SysCodePropertyCategory.Company,
                _ when part.StartsWith("Person") || part.EndsWith("Person") => SysCodePropertyCategory.Person,
                _ => null,
            };
        }
        #endregion
    }
}
