/*
 * Loads the column definitions of one system view and returns them as SystemViewItem objects typed
 * as IViewColumnDefinition, wrapped in a Result along with the query's total count. A failed query
 * hands back its error unchanged. Null data gives a success with null Data. Otherwise each row is
 * mapped field by field, just as SystemViewItemMapper.ToSystemViewItem does.
 */
#region ***************** NAMESPACES *************************************

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.DataTransfer.Extensions.Mapping;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;

#endregion

#region ***************** NAMESPACE *************************************

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews
{

    [IsScriptRelevant]
    public partial class SystemViewsService : ServiceBase, ISystemViewsService
    {

        #region ***************** METHODS ***************************************

        public async Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>> GetViewColumnDefinitions(int systemViewId)
        {
            // Keeps only rows whose SystemViewId equals the argument; r then holds either an error
            // or a value carrying Data and TotalCount.
            var r = await ServiceHelper.ApplyDbContextViewQuery<ViewColumnDefinition>(v => v.SystemViewId == systemViewId);

            if (r.IsFailure)
            {
                return r.Error;
            }

            // Null Data stays null instead of becoming an empty list, so the result tells "no
            // data" apart from "zero rows"; TotalCount is still copied.
            if (r.Value.Data is null)
            { 
                return Result<ApplyQueryResult<List<IViewColumnDefinition>>>.Success(
                    new ApplyQueryResult<List<IViewColumnDefinition>>()
                    {
                        TotalCount = r.Value.TotalCount,
                        Data = null
                    });
            }

            // The mapping is written inline rather than calling SystemViewItemMapper, so a field
            // added to one mapping does not reach the other.
            var data = r.Value.Data.Select(vc => {
                return new SystemViewItem()
                {
                    Comment = vc.Comment,
                    Digits = vc.Digits,
                    FieldCategory = (int)vc.FieldCategory,
                    DataType = vc.FieldDataType,
                    FieldName = vc.FieldName,
                    Fixed = (ColumnFixation?)vc.Fixed,
                    SystemViewItemID = vc.Id,
                    IsViewOnly = vc.IsViewOnly,
                    PricingRequirement = vc.Rule,
                    Status = vc.Status,
                    SysCodeFunctionType = (int)vc.SysCodeFunction,
                    HeaderText = vc.HeaderText,
                    Tooltip = vc.ToolTip
                };
            })
                .ToList();

            // Cast checks each item while ToList enumerates, so any item not assignable to
            // IViewColumnDefinition would throw InvalidCastException here.
            return Result<ApplyQueryResult<List<IViewColumnDefinition>>>.Success(
                    new ApplyQueryResult<List<IViewColumnDefinition>>()
                    {
                        TotalCount = r.Value.TotalCount,
                        Data = data.Cast<IViewColumnDefinition>().ToList()
                    });
        }


        #endregion
    }
}

#endregion
