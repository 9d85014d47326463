/*
 * Loads the column definitions of a system view for one module, optionally narrowed to a tab, from
 * the view header given in the parameter or stored on the logged-in user. When the web view is
 * requested, the web header is used only if it has matching columns; otherwise the system header
 * is used. The caller's query settings are applied, and if no stored columns remain, the defaults
 * for the named view are used instead. Each column then gets its header text and tooltip from the
 * custom localisation for the login language, plus any sys-code category and data group. Any
 * column still without header text gets a translated or raw field name. Exceptions are logged and
 * returned as an Error result, not rethrown.
 */
using System.Data;
using System.Linq.Expressions;
using ZENSANIA.BasicHelpers;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;

public partial class SystemViewsService : ServiceBase, ISystemViewsService
{
    public async Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>> LoadSystemViewColumnsAsync(LoadViewColumnsParameter parameter)
    {
        // Holds the localisation terms for whichever column set is finally returned, keyed by
        // field name.
        Dictionary<string, SYS_CUSTOMLOCALISATION>? dictionaryLocalisationTerms = null;

        try
        {
            // The context is disposed when the try block ends, so all queries must run before
            // then.
            await using var ctx = _dbFactory.Create();
            IQueryable<SystemViewItem> queryableSystemViewItems = ctx.SystemViewItem.AsNoTracking();

            // Rows with a null or empty field name are dropped, and the module is matched by the
            // enum's string form.
            queryableSystemViewItems = queryableSystemViewItems.Where(
                x => x.FieldName != null && x.FieldName != "" && x.ModuleName == parameter.Module.ToString());

            if (!string.IsNullOrEmpty(parameter.TabName))
            {
                queryableSystemViewItems = queryableSystemViewItems.Where(x => x.ReferenceName == parameter.TabName);
            }

            Guid? headerIdSystem = parameter.SystemViewHeaderId;

            // The user row is read only when the caller gave no header id; an unknown user leaves
            // the id null.
            if (headerIdSystem == null)
            {
                var lbUser = await ctx.LBUser.AsNoTracking().FirstOrDefaultAsync(x => x.UserID == IdentityService.LoginUserID);
                headerIdSystem = lbUser?.SystemViewHeaderID;
            }

            Guid? headerIdWeb = parameter.SystemWebViewHeaderId;

            if (headerIdWeb == null)
            {
                var lbUser = await ctx.LBUser.AsNoTracking().FirstOrDefaultAsync(x => x.UserID == IdentityService.LoginUserID);
                headerIdWeb = lbUser?.SystemViewWebHeaderID;
            }

            Guid? selectedHeaderId;

            if (parameter.UseWebView)
            {
                // Check if the web header has view columns, if not use the system header
                var hasWebViewColumns = await queryableSystemViewItems.AnyAsync(x => x.SystemViewHeaderID == headerIdWeb);
                selectedHeaderId = hasWebViewColumns ? headerIdWeb : headerIdSystem;
            }
            else
            {
                selectedHeaderId = headerIdSystem;
            }

            // Neither the parameter nor the user supplied a usable header, so there is no view to
            // load.
            if (selectedHeaderId == null)
            {
                return new Error<ApplyQueryResult<List<IViewColumnDefinition>>>($"Schema not defined for user");
            }

            IQueryable<SystemViewItem> queryable = queryableSystemViewItems
                .Where(x => x.SystemViewHeaderID == selectedHeaderId)
                .OrderBy(x => x.SequentialNumber)
                .AsQueryable();

            // The returned queryInfo is passed back to the caller in the result.
            queryable = queryable.ApplyQuerySettings(parameter.QuerySettings, out var queryInfo);

            var loginLanguage = parameter.LoginLanguage ?? IdentityService.LoginLanguage;

            // Keyed by TERM_ID, and the value is null when a term has no entry in the login
            // language. The field-name subquery is part of the same database query.
            var dictCustomLocalisation = await ctx.SYS_CUSTOMLOCALISATIONKP
                .Include(x => x.SYS_CUSTOMLOCALISATION)
                .AsNoTracking()
                .Where(lk => queryable.Select(x => x.FieldName).Contains(lk.TERM_ID))
                .ToDictionaryAsync(
                    x => x.TERM_ID, 
                    x => x.SYS_CUSTOMLOCALISATION?.FirstOrDefault(x => x.SPRACHE == loginLanguage));

            dictionaryLocalisationTerms = dictCustomLocalisation;

            var vcds = await queryable.Materialize();

            if (!vcds.HasItems())
            {
                // The defaults bypass the tab filter and the query settings, so the dictionary is
                // rebuilt for their field names.
                vcds = GetDefaultViewColumnDefinition(parameter.Module, CommonUtils.StringToEnum<SystemViewName>(parameter.SystemViewName)).Select(SystemViewItemMapper.ToSystemViewItem).ToList();

                // DB-Tabelle laden
                var dictCustomLocalisationTable = await ctx.SYS_CUSTOMLOCALISATIONKP
                    .Include(x => x.SYS_CUSTOMLOCALISATION)
                    .AsNoTracking()
                    .Where(lk => vcds.Select(x => x.FieldName).Contains(lk.TERM_ID))
                    .ToDictionaryAsync(
                        x => x.TERM_ID, 
                        x => x.SYS_CUSTOMLOCALISATION?.FirstOrDefault(x => x.SPRACHE == loginLanguage));

                dictionaryLocalisationTerms = dictCustomLocalisationTable;
            }

            if (!vcds.HasItems())
            {
                return new Error<ApplyQueryResult<List<IViewColumnDefinition>>>($"No view columns found for module {parameter.Module} for user");
            }

            foreach (var vcd in vcds)
            {
                // A term with no entry for the language sets HeaderText to null, which sends the
                // column into the translation fallback below.
                if (vcd.FieldName != null
                    && dictionaryLocalisationTerms.TryGetValue(vcd.FieldName, out var customLocalisation))
                {
                    vcd.HeaderText = customLocalisation?.TERM;
                    vcd.Tooltip = customLocalisation?.TOOLTIP;
                }

                // Example: "Order.Customer.Name" yields "Name"; only the last segment is matched
                // against the sys-code properties.
                string? actualSysCoodePropertyName = vcd.FieldName?.Split('.').Last();

                var definedSysCodeProperty = SysCodeProperties.Properties.FirstOrDefault(x => x.PropertyName == actualSysCoodePropertyName);

                if (definedSysCodeProperty != null)
                {
                    vcd.SysCodeCategory = definedSysCodeProperty.Category;
                    vcd.SysCodeDataGroup = definedSysCodeProperty.DataGrp;
                }

                // Fallback order: translation of the full field name, then translation of its last
                // segment, then the raw last segment.
                if (vcd.HeaderText == null)
                {
                    if (vcd.HeaderText == null
                        && vcd.FieldName != null
                        && await _translatorService.TryTranslate(vcd.FieldName) is (true, var translatedFieldName))
                    {
                        vcd.HeaderText = translatedFieldName;
                    }

                    var lastToken = vcd.FieldName?.Split(new[] { '.' }).Last();

                    if (vcd.HeaderText == null && lastToken != null && await _translatorService.TryTranslate(lastToken) is (true, var translatedLastToken))
                    {
                        vcd.HeaderText = translatedLastToken;
                    }
                    // If FieldName is null, lastToken is null and HeaderText stays null.
                    vcd.HeaderText ??= lastToken;
                }
            }

            // The concrete items are exposed through the interface type.
            var result = new ApplyQueryResult<List<IViewColumnDefinition>>
            {
                QueryInfo = queryInfo,
                Value = vcds.Cast<IViewColumnDefinition>().ToList()
            };

            return new Ok<ApplyQueryResult<List<IViewColumnDefinition>>>(result);

        }
        catch (Exception e)
        {
            // Logs the exception before it is wrapped into the Error result.
            _logger.Error(e);

            return new Error<ApplyQueryResult<List<IViewColumnDefinition>>>(e);
        }
    }
}
