using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;

public partial class SystemViewsService
{
    /// <summary>
    /// The stored columns of the view (SYS_CUSTOMIZEPO) that the login user's view header holds for the module, in
    /// position order and with captions in the given language (else the login language). Without a view name the
    /// first view of the module is taken. Defaults and display details are added by the callers (GetDynamicColumns).
    /// </summary>
    public async Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>> LoadViewColumnsAsync(LoadViewColumnsParameter parameter)
    {
        try
        {
            var repository = IdentityService.Repository<ISystemViewsRepository>();
            var moduleName = CommonUtils.EnumToString(parameter.Module);
            var userId = IdentityService.LoginUserID ?? Guid.Empty;
            var language = parameter.LoginLanguage ?? IdentityService.LoginLanguage;

            var columns = await Task.Run(() =>
            {
                var viewName = !string.IsNullOrEmpty(parameter.SystemViewName)
                                   ? parameter.SystemViewName
                                   : repository.GetViewNames(userId, moduleName, parameter.UseWebView).FirstOrDefault();
                return repository.GetViewColumnDefinitions(moduleName, viewName, language, userId, parameter.UseWebView);
            });

            return new Ok<ApplyQueryResult<List<IViewColumnDefinition>>>(new ApplyQueryResult<List<IViewColumnDefinition>>
            {
                Value = columns.Cast<IViewColumnDefinition>().ToList()
            });
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error<ApplyQueryResult<List<IViewColumnDefinition>>>(ex);
        }
    }
}
