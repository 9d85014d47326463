/*
 * Returns projects that match a caller-supplied dynamic query, paired with the query outcome. It
 * builds a query over Project entities, applies the ApplyQuery in the context of the current
 * identity, and awaits the materialised Result. The order matters: the filter is attached to the
 * query first, and only then is the query run.
 */
using System;
using System.Runtime.Versioning;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.DataTransfer;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers;
using ZENSANIA.EntityHelpers.Queryable;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.Licensing;
using ZENSANIA.SqlDataStructureHelper.Helpers;
using ZENSANIA.SqlDataStructureHelper.Scripts.Executer;
using Project = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects;

public partial class ProjectService : ServiceBase, IProjectService
{

    
    /// <summary>
    /// This is an explicit interface implementation, so it can only be called through an
    /// IProjectService reference, not on a ProjectService instance directly.
    /// </summary>
    async Task<Result<ApplyQueryResult<List<Project>>>> IProjectService.GetFilteredProjects(ApplyQuery applyQuery)
    {
        // The identity service is passed into ApplyQuery so the query runs in the caller's
        // identity context; the query is executed only when ToResult is awaited.
        var result = await CreateQuery<Project>()
                        .ApplyQuery(applyQuery, this.IdentityService)
                        .ToResult<ApplyQueryResult<List<Project>>>();

        return result;
    }
}
