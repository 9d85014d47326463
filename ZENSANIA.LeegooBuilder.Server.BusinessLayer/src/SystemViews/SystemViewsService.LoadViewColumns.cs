using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;

public partial class SystemViewsService
{
    /// <summary>
    /// The columns of the view named by the parameter's tab in the given schema (else the login user's), as
    /// LoadSystemViewColumnsAsync reads them.
    /// </summary>
    public Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>> LoadViewColumnsAsync(LoadViewColumnsParameter parameter)
        => LoadSystemViewColumnsAsync(parameter);
}
