/*
 * Manages element calculation data rows that carry a ValidFrom/ValidTo interval: copying,
 * inserting, deleting and saving them through the repository obtained from IdentityService, and
 * picking the row that applies to a configuration item at a proposal's reference date. Filter
 * criteria come from a system setting of key=value lines and are cached in global cache data.
 * Fetch uses them to pick a row and writes it into the configuration item's
 * BaseCalculationDataItem with change tracking switched off. Insert first shortens the previous
 * row whose interval contains the new ValidFrom, and only inserts if that step returns no error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.BasicHelpers.Extensions;
using static ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData
{
    [IsScriptRelevant]
    public class CalculationDataService : ICalculationDataService
    {
        #region Constructor

        /// <summary>
        /// Used only by FilterCriteria, which keeps the parsed criteria in GlobalData under the key
        /// "StammCalculationFilterCriteria".
        /// </summary>
        private readonly ICachingService _cachingService;
        private ISubstitutionService SubstitutionService { get; set; } 

        private IElementsService ElementsService { get; set; }

        private IIdentityService IdentityService { get; set; }

        private IMaterialListService MaterialListService { get; set; }

        private ISysSettingsService SysSettingsService { get; set; } 

        public CalculationDataService(ISysSettingsService sysSettingsService, 
                                      ISubstitutionService substitutionService, 
                                      IElementsService elementsService, 
                                      ICachingService cachingService,
                                      IIdentityService identityService, 
                                      IMaterialListService materialListService)                                    
        {
            SysSettingsService = sysSettingsService;
            SubstitutionService = substitutionService;
            ElementsService = elementsService;
            _cachingService = cachingService;
            IdentityService = identityService;
            MaterialListService = materialListService;
        }
        #endregion
        // ==================================================================================

        #region StammCalculationFilterCriteria


        public Dictionary<string, string> FilterCriteria
        {
            // An empty dictionary is not null, so it is cached as well and the setting is not read
            // again.
            get
            {
                var filterCriteria = _cachingService.GlobalData.Get<Dictionary<string, string>>("StammCalculationFilterCriteria");
                if (filterCriteria != null)
                    return filterCriteria;
                filterCriteria = GetStammCalculationFilterCriteria();
                _cachingService.GlobalData.Store("StammCalculationFilterCriteria", filterCriteria);
                return filterCriteria;
            }
            // Storing null makes the next get parse the system setting again.
            set => _cachingService.GlobalData.Store("StammCalculationFilterCriteria", value);
        }

        #endregion
        // ==================================================================================

        public CopyStammCalculationDataItemResponse CopyElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true)
        {
            // If the copy fails, or the source has no calculation fields, the copy result is
            // returned without transferring field values.
            var response = IdentityService.Repository<IStammCalculationDataRepository>().Copy(item, useIntervalLogic);
            if (response.ErrorInfo != null || !item.CalculationFields.HasItems())
                return response;
            // The copy is reloaded by NewID and receives each source field value that is not null;
            // a null source value leaves the copy's own value in place.
            var scanStammCalculationDataItem = IdentityService.Repository<IStammCalculationDataRepository>().LoadByPrimaryKey(response.ObjectData.NewID);
            if (scanStammCalculationDataItem != null)
            {
                foreach (var fieldName in item.CalculationFields.Keys)
                {
                    if (item[fieldName] != null)
                        scanStammCalculationDataItem[fieldName] = item[fieldName];
                }
            }
            else
                return new CopyStammCalculationDataItemResponse { ErrorInfo = new CoreErrorInfo(new Exception("No CalculationFields found for the given field name")) };
            // The copy is saved before material item infos are copied, so a save error stops the
            // material copy.
            response.ErrorInfo = SaveElementCalculationData(new List<StammCalculationDataItem> { scanStammCalculationDataItem });
            if (response.ErrorInfo != null)
                return response;
            // Material item infos move from the source ElementCalculationDataID to the copy's. On
            // failure the response keeps its ObjectData and gains the error.
            var copyMaterialItemInfosForElementCalculationDataResult = MaterialListService.CopyMaterialItemInfosForElementCalculationData(item.ElementCalculationDataID, scanStammCalculationDataItem.ElementCalculationDataID);
            if (copyMaterialItemInfosForElementCalculationDataResult.Successful)
                return response;
            response.ErrorInfo = new CoreErrorInfo(copyMaterialItemInfosForElementCalculationDataResult.GetException());
            return response;
        }

        public CoreErrorInfo DeleteElementCalculationData(Guid elementCalculationDataID, bool useIntervalLogic = true)
        {
            return IdentityService.Repository<IStammCalculationDataRepository>().DeleteByPrimaryKey(elementCalculationDataID, useIntervalLogic);
        }


        /// <summary>
        /// Returns the row valid at the reference date and matching the filter criteria, or null. A
        /// found row is also set as the configuration item's BaseCalculationDataItem.
        /// </summary>
        public StammCalculationDataItem Fetch(Proposal proposal, ConfigurationItem configurationItem, bool forceLoadStammCalculationData = false)
        {
            // Without a proposal the current time is the reference date.
            var referenceDate = proposal?.ReferenceDate ?? DateTime.Now;
            // A forced load replaces the element's cached row list with a fresh one from
            // ElementsService.
            if (forceLoadStammCalculationData)
                configurationItem.Element.StammCalculationDataItems = ElementsService.GetStammCalculationData(configurationItem.Element.InternalElementID).AsEnumerable().ToList();
            var stammCalculationDataItems = configurationItem?.Element?.StammCalculationDataItems;
            if (!stammCalculationDataItems.HasItems())
                return null;

            // With an empty criteria dictionary a row is taken only when exactly one row's
            // ValidFrom..ValidTo range contains the reference date. With zero or several such
            // rows, or null criteria, the loop below has nothing to iterate and null is returned.
            if (FilterCriteria?.Count == 0)
            {
                var lineItems = stammCalculationDataItems?.Where(item => item?.ValidFrom <= referenceDate && item?.ValidTo >= referenceDate)?.ToList();
                if (configurationItem != null && lineItems?.Count == 1)
                {
                    // Tracking is switched off around the assignment, so setting the base row is
                    // not recorded as a change of the configuration item.
                    configurationItem.ChangeTracker.ChangeTrackingEnabled = false;
                    configurationItem.BaseCalculationDataItem = lineItems.First();
                    configurationItem.ChangeTracker.ChangeTrackingEnabled = true;
                    return lineItems.First();

                }
            }
            StammCalculationDataItem chosenLineItem = null;
            if (FilterCriteria != null)
            {
                // Criteria are tried in dictionary order until one finds a row; later ones are
                // skipped once chosenLineItem is set.
                foreach (var filterCriterion in FilterCriteria)
                    if (chosenLineItem == null)
                    {
                        // Only values whose first dot-separated segment is "ConfigurationItem"
                        // (any case) are evaluated, e.g. "ConfigurationItem.X" splits into
                        // "ConfigurationItem" and "X". All other criteria are ignored.
                        var splittedValue = filterCriterion.Value?.Split(".", StringSplitOptions.RemoveEmptyEntries);
                        if (splittedValue != null && splittedValue.Length != 0 && splittedValue[0].Equals("ConfigurationItem", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The expression is resolved against the configuration item and the
                            // proposal, with sys codes left unsubstituted and inheritance enabled.
                            var tryParseParameters = new SubstitutionParseParameters(new SubstitutionStartObjects { ConfigurationItem = configurationItem, Proposal = proposal }, filterCriterion.Value);
                            tryParseParameters.DoNotSubstituteSysCode = true;
                            tryParseParameters.UseInheritance = true;
                            var tryParseReturnParameters = SubstitutionService.TryParse<string>(tryParseParameters);
                            if (configurationItem?.Element != null && tryParseReturnParameters.OperationResult.Successful)
                            {
                                // Candidates come freshly from ElementsService on a forced load,
                                // otherwise from the element's current list.
                                var referenceStammCalculationDataItems = forceLoadStammCalculationData ? ElementsService.GetStammCalculationData(configurationItem.Element.InternalElementID) : new StammCalculationData(configurationItem.Element.StammCalculationDataItems);
                                // The criterion key names the calculation field to compare. An
                                // int? result is compared via Convert.ToInt32, anything else via
                                // Equals. For example, key "Size" resolving to 3 picks the first
                                // row valid at the reference date whose Size field converts to 3.
                                var scanLineItem = (tryParseReturnParameters.Type == typeof(int?)) ? referenceStammCalculationDataItems.FirstOrDefault(item => item?.ValidFrom <= referenceDate && item?.ValidTo >= referenceDate && Convert.ToInt32(item.CalculationFields[filterCriterion.Key]?.Value) == Convert.ToInt32(tryParseReturnParameters.ResultValue))
                                                                                     : referenceStammCalculationDataItems.FirstOrDefault(item => item?.ValidFrom <= referenceDate && item?.ValidTo >= referenceDate && item.CalculationFields[filterCriterion.Key]?.Value?.Equals(tryParseReturnParameters.ResultValue) == true);
                                if (scanLineItem != null)
                                {
                                    configurationItem.ChangeTracker.ChangeTrackingEnabled = false;
                                    configurationItem.BaseCalculationDataItem = scanLineItem;
                                    configurationItem.ChangeTracker.ChangeTrackingEnabled = true;
                                }
                                // Assigned even when null, so the next criterion is still tried.
                                chosenLineItem = scanLineItem;
                            }
                        }
                    }

            }
            return chosenLineItem;

        }

        /// <summary>
        /// Parses the CalcStammFilterCriteria setting, one key=value pair per line. A line with no
        /// '=' or with more than one '=' is skipped. A repeated key keeps the last value. Keys and
        /// values are not trimmed.
        /// </summary>
        public Dictionary<string, string> GetStammCalculationFilterCriteria()
        {
            var settingsValue = SysSettingsService.GetParameterValue(SysSettingsParameter.CalcStammFilterCriteria);
            Dictionary<string, string> filterCriteria = new();
            if (!string.IsNullOrWhiteSpace(settingsValue))
            {
                settingsValue.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).ForEach(line =>
                {
                    // Strips line-break characters the Environment.NewLine split leaves behind,
                    // e.g. when the setting was saved with another platform's line endings.
                    line = RegexHelper.OsIndependentNewLineRegex().Replace(line, string.Empty);

                    var splittedLine = line.Split("=");
                    if (splittedLine.Length == 2)
                        filterCriteria[splittedLine[0]] = splittedLine[1];
                });
            }
            return filterCriteria;
        }

        /// <summary>
        /// If shortening the previous row returns an error, the insert is not attempted and that
        /// error is returned.
        /// </summary>
        public CoreErrorInfo InsertElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true)
        {
            var coreErrorInfo = AdaptValidToOfPreviousElementCalculationData(item, useIntervalLogic);
            return coreErrorInfo ?? IdentityService.Repository<IStammCalculationDataRepository>().Insert(item, useIntervalLogic);
        }


        public CoreErrorInfo SaveElementCalculationData(IList<StammCalculationDataItem> items)
        {
            return IdentityService.Repository<IStammCalculationDataRepository>().Save(items);
        }

        /// <summary>
        /// Finds the row whose interval contains the new item's ValidFrom and ends it the day
        /// before. Returns null when there is nothing to shorten, or the save result otherwise.
        /// </summary>
        private CoreErrorInfo AdaptValidToOfPreviousElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true)
        {
            // Without an InternalElementID the element's rows cannot be loaded, so an error is
            // returned.
            if (item.InternalElementID != null)
            {
                var element = ElementsService.LoadByInternalElementID(item.InternalElementID.Value);
                // Without interval logic every row of the element is a candidate.
                var relevantStammCalculationDataItems = new List<StammCalculationDataItem>(element.StammCalculationDataItems);
                if (useIntervalLogic)
                {
                    // With interval logic, a row stays a candidate only if it equals the item on
                    // each criterion field the item holds. A criterion where the item's field or
                    // its value is null does not exclude any row.
                    relevantStammCalculationDataItems.Clear();
                    element.StammCalculationDataItems.ForEach(scanStammCalculationItem =>
                    {
                        bool match = true;
                        FilterCriteria.ForEach(filterCriteria =>
                        {
                            if (match && item.CalculationFields[filterCriteria.Key] != null && item.CalculationFields[filterCriteria.Key]?.Value?.Equals(scanStammCalculationItem.CalculationFields[filterCriteria.Key]?.Value) == false)
                            {
                                match = false;
                            }
                        });
                        if (match)
                            relevantStammCalculationDataItems.Add(scanStammCalculationItem);
                    });
                }

                // For example, an existing row valid from day 1 to day 31 and a new item starting
                // on day 10 gives the existing row a ValidTo of day 9. With a null ValidFrom the
                // lifted comparisons are false, so no row is found.
                var previousElementCalculationData = relevantStammCalculationDataItems.FirstOrDefault(x => x.ValidFrom <= item.ValidFrom && x.ValidTo >= item.ValidFrom);
                if (previousElementCalculationData != null && item.ValidFrom != null)
                {
                    previousElementCalculationData.ValidTo = item.ValidFrom.Value.AddDays(-1);
                    var repository = IdentityService.Repository<IStammCalculationDataRepository>();
                    // Marked Modified so the repository's Save writes the shortened interval.
                    previousElementCalculationData.ChangeTracker.State = ObjectState.Modified;
                    return repository.Save(new List<StammCalculationDataItem> { previousElementCalculationData } );
                }
                // No overlapping row means nothing to adapt, and the insert goes ahead.
                return null;
            }
            else
                return new CoreErrorInfo(new Exception("InternalElementID is not set"));
        }
        // ==================================================================================

    }
}
