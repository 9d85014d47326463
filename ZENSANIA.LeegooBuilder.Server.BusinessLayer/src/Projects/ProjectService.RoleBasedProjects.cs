/*
 * Extends a project query with the projects the logged-in user may reach through direct project
 * access or proposal access, together with every descendant and ancestor of those projects. The
 * hierarchy is walked level by level, with one database round trip per level, while the extra
 * projects are joined onto the caller's query through deferred unions. Errors are logged and
 * returned as an Error result instead of being thrown.
 */
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using Project = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects;

public partial class ProjectService : ServiceBase, IProjectService
{
#region Private Function Helpers

    private Result<IQueryable<Project>> AddRoleBasedProjects(IQueryable<Project> queryable, Entity context, GetProjectListArgs parameter)
    {
        // When the flag is off, the caller's query is returned unchanged and no access lookup
        // runs.
        if (!parameter.LoadRoleBasedPermittedProjects) return new Ok<IQueryable<Project>>(queryable);
        try
        {
            // Gathers project IDs granted directly, plus the parent project of any proposal the
            // user can access; proposals without a project are excluded.
            var assignedProjectIds = context.ProjectUserAccess.Where(pra => pra.UserID == IdentityService.LoginUserID).Select(pra => pra.InternalProjectID)
                .Union(context.Proposal.Where(x => context.ProposalUserAccess.Any(pua => pua.UserID == IdentityService.LoginUserID && pua.InternalProposalID == x.InternalProposalID) && x.InternalProjectID != null).Select(y => y.InternalProjectID!.Value));
            var acquiredProjects = context.Project.Where(p => assignedProjectIds.Contains(p.InternalProjectID));
            //child hierarchy upwards - lade alle Kindknoten rekursiv
            var currentLevel = assignedProjectIds.ToList();

            // Walks downward: each pass loads the children of the previous level. For example, if
            // 5 is assigned, 7 is under 5 and 9 is under 7, the passes add 7 and then 9.
            while (currentLevel.Any())
            {
                // Copying the list into a per-iteration local keeps each query bound to that
                // iteration's list.
                var level = currentLevel;

                // Hole nächste Ebene
                var childIds = context.Project
                    .Where(p => p.ParentID != null && level.Contains(p.ParentID.Value))
                    .Select(p => p.InternalProjectID)
                    .ToList();

                // Abbruch wenn keine Kinder mehr gefunden
                if (!childIds.Any())
                    break;

                // Füge Kinder zum Query hinzu
                acquiredProjects = acquiredProjects.Union(
                    context.Project.Where(p => childIds.Contains(p.InternalProjectID))
                );

                // Ebene weiterschalten
                currentLevel = childIds;
            }

            //parent hierarchy downwards - lade alle Parentknoten rekursiv
            var currentParentLevel = context.Project
                .Where(p => assignedProjectIds.Contains(p.InternalProjectID) && p.ParentID != null)
                .Select(p => p.ParentID!.Value)
                .ToList();

            // Walks upward: if 5 is assigned and its parent is 2, then 2 is added, then 2's
            // parent, until a project with no parent is reached.
            while (currentParentLevel.Any())
            {
                // The unions below are deferred, so each one must capture its own level list
                // rather than the reassigned variable.
                var level = currentParentLevel;

                // Parent-Projekte zur Query hinzufügen
                acquiredProjects = acquiredProjects.Union(
                    context.Project.Where(p => level.Contains(p.InternalProjectID))
                );

                // Nächste Parent-Ebene holen
                currentParentLevel = context.Project
                    .Where(p => level.Contains(p.InternalProjectID) && p.ParentID != null)
                    .Select(p => p.ParentID!.Value)
                    .ToList();
            }

            // The Union removes projects that the base query and the access rules both yield.
            return new Ok<IQueryable<Project>>(queryable.Union(acquiredProjects));
        }
        catch (Exception e)
        {
            this._logger.Error(e, "Error adding role-based projects");
            return new Error<IQueryable<Project>>(e);
        }
    }

    /// <summary>
    /// When the text ends with oldEnding, Replace swaps every occurrence of oldEnding, not only the
    /// one at the end.
    /// </summary>
    internal static void ReplaceEnding(ref string filterProperty, string oldEnding, string newEnding)
    {
        if (filterProperty.EndsWith(oldEnding))
            filterProperty = filterProperty.Replace(oldEnding, newEnding);
    }

#endregion
}
