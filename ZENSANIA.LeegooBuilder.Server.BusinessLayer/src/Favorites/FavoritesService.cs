/*
 * Keeps a session-scoped cache of each user's favorite projects and proposals, keyed by user id,
 * and keeps it in step with the favorite tables in the database. GetFavorites fills a user's entry
 * on the first request by loading project and proposal headers filtered by that user, and serves
 * later calls from the cache. The add methods save a favorite record for the logged-in user and
 * append the item to that user's cached entry. The remove methods delete the matching row through
 * a fresh database context and then drop the item from the cache. The proposal paths also clear
 * the proposal service's own favorites cache.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using CoreFilterProject = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.FilterProject;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Favorites
{
    [IsScriptRelevant]
    public class FavoritesService : ServiceBase, IFavoritesService
    {
        private readonly ILogger _logger;
        private readonly IProjectService _projectService;
        private readonly IProposalService _proposalService;
        private readonly LeegooContextFactory _dbFactory;
        private readonly ICachingService _cachingService;

        /// <summary>
        /// The dictionary is kept in session data under "FavoritesInfo". When it is missing it is
        /// created and stored on first read, so each read within a session returns the same
        /// instance, with one entry per user id.
        /// </summary>
        private Dictionary<Guid, FavoritesInfo> FavoritesInfoCache
        {
            get
            {
                var cache = _cachingService.SessionData.Get<Dictionary<Guid, FavoritesInfo>>("FavoritesInfo");
                if (cache == null)
                {
                    cache = new Dictionary<Guid, FavoritesInfo>();
                    _cachingService.SessionData.Store("FavoritesInfo", cache);
                }

                return cache;
            }
        }

        /// <summary>
        /// Only GetFavorites takes this lock. The add, remove and clear methods change the cached
        /// collections without it.
        /// </summary>
        private readonly object _lock = new();

        public FavoritesService(
            IProjectService projectService,
            IProposalService proposalService,
            IIdentityService identityService,
            LeegooContextFactory dbFactory,
            ICachingService cachingService) : base(identityService)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _projectService = projectService;
            _proposalService = proposalService;
            _dbFactory = dbFactory;
            _cachingService = cachingService;
        }


        public FavoritesInfo GetFavorites(Guid userId)
        {
            lock (_lock)
            {
                // On a cache hit nothing is loaded from the database.
                if (FavoritesInfoCache.ContainsKey(userId))
                {
                    return FavoritesInfoCache[userId];
                }

                // The filter limits the loaded project headers to those marked as favorites for
                // userId. The proposal filter below does the same for proposals.
                var fp = new CoreFilterProject() { FavoriteUserID = userId };
                var projects = IdentityService.Repository<IProjectsRepository>().LoadHeadersByFilter( fp);
                var result = new FavoritesInfo();
                foreach (var project in projects)
                {
                    result.ProjectFavorites.Add(new ProjectFavoriteInfo(project));
                }

                var fpp = new FilterProposal() { FavoriteUserID = userId };

                var headers = IdentityService.Repository<IProposalsRepository>().LoadHeaders( fpp, null).ObjectData;
                foreach (var header in headers)
                {
                    result.ProposalFavorites.Add(new ProposalFavoriteInfo(header));
                }

                // The result is stored under userId, so the next call returns it from the cache.
                FavoritesInfoCache.AddOrUpdate(userId, result);
                return result;
            }
        }

        public ProjectFavoriteInfo AddFavoriteProject(Guid internalProjectId)
        {
            var dboProject = _projectService.GetProject(internalProjectId);

            // If the project is not found, an error is logged and null is returned, and nothing is
            // cached or saved.
            if (dboProject == null)
            {
                _logger.Error($"Project '{internalProjectId}' not found");
                return null;
            }

            // The flag is set on the loaded project before the info object is built from it.
            dboProject.IsFavorite = true;

            var result = new ProjectFavoriteInfo(dboProject);
            var favoriteProject = ProjectFavoriteInfoToFavoriteProject(result);
            // If the user has no entry yet, GetCurrentUserCache loads their favorites first. If
            // nobody is logged in, it returns a throwaway object, so the cache is unchanged while
            // the record is still saved with a null UserID.
            GetCurrentUserCache().ProjectFavorites.Add(result);
            IdentityService.Repository<IFavoriteProjectsRepository>().Save(favoriteProject);

            return result;
        }

        public ProposalFavoriteInfo AddFavoriteProposal(Guid internalProposalId)
        {
            var proposal = _proposalService.GetProposal(internalProposalId);
            // Companies, persons and owners are loaded into the proposal before the info object is
            // built from it.
            _proposalService.LoadCompaniesPersonsAndOwners(proposal);
            var result = new ProposalFavoriteInfo(proposal);
            var favoriteProposal = ProposalFavoriteInfoToFavoriteProposal(result);
            IdentityService.Repository<IFavoriteProposalsRepository>().Save(favoriteProposal);
            GetCurrentUserCache().ProposalFavorites.Add(result);
            // The proposal service's favorites cache is cleared so that it is rebuilt on its next
            // use.
            _proposalService.ClearFavoritesCache();

            return result;
        }

        public void RemoveFavoriteProject(Guid internalProjectId)
        {
            // The database is touched only for a logged-in user. Without one, the removal below
            // runs against a fresh empty object and has no effect.
            if (IdentityService.LoginUserID.HasValue)
            {
                var userId = IdentityService.LoginUserID.Value;
                using (var dbContext = _dbFactory.Create())
                {
                    // The row must match both the item id and the current user. If no row exists,
                    // the method returns early and the cache is left as it is.
                    var projectFavorite = dbContext.FavoriteProject.FirstOrDefault(x => x.InternalProjectID == internalProjectId && x.UserID == userId);
                    if (projectFavorite == null)
                    {
                        return;
                    }

                    dbContext.FavoriteProject.Remove(projectFavorite);
                    dbContext.SaveChanges();
                }
            }

            // RemoveWhere drops every cached entry with this id, including one that was added
            // twice.
            GetCurrentUserCache().ProjectFavorites.RemoveWhere(x => x.Id == internalProjectId);
        }

        public void RemoveFavoriteProposal(Guid internalProposalId)
        {
            if (IdentityService.LoginUserID.HasValue)
            {
                var userId = IdentityService.LoginUserID.Value;
                using (var dbContext = _dbFactory.Create())
                {
                    var proposalFavorite = dbContext.FavoriteProposal.FirstOrDefault(x => x.InternalProposalID == internalProposalId && x.UserID == userId);
                    if (proposalFavorite == null)
                    {
                        return;
                    }

                    dbContext.FavoriteProposal.Remove(proposalFavorite);
                    dbContext.SaveChanges();
                }
            }

            GetCurrentUserCache().ProposalFavorites.RemoveWhere(x => x.Id == internalProposalId);
            // This is not reached when no database row was found.
            _proposalService.ClearFavoritesCache();
        }

        /// <summary>
        /// Clears the entries of every user in this session, not just the current one. The next
        /// GetFavorites call reloads from the database.
        /// </summary>
        public void ClearFavoritesCache()
        {
            FavoritesInfoCache.Clear();
        }

        #region Private

        private Server.DataAccess.Core.Projects.FavoriteProject ProjectFavoriteInfoToFavoriteProject(ProjectFavoriteInfo projectFavoriteInfo)
        {
            // The key comes from the core utilities repository. UserID takes the nullable login id
            // as it is, so it is null when nobody is logged in.
            return new Server.DataAccess.Core.Projects.FavoriteProject {
                ProjectFavoriteID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                InternalProjectID = projectFavoriteInfo.Id,
                UserID = IdentityService.LoginUserID
            };
        }

        private Server.DataAccess.Core.Proposals.FavoriteProposal ProposalFavoriteInfoToFavoriteProposal(ProposalFavoriteInfo proposalFavoriteInfo)
        {
            return new Server.DataAccess.Core.Proposals.FavoriteProposal {
                ProposalFavoriteID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                InternalProposalID = proposalFavoriteInfo.Id,
                UserID = IdentityService.LoginUserID
            };
        }

        private FavoritesInfo GetCurrentUserCache()
        {
            if (IdentityService.LoginUserID.HasValue)
            {
                return GetUserCache(IdentityService.LoginUserID.Value);
            }

            // With no logged-in user, a new empty object is returned on each call, so changes made
            // to it are lost.
            return new FavoritesInfo();
        }

        /// <summary>
        /// Loads and stores the user's favorites from the database when the user has none cached yet.
        /// </summary>
        private FavoritesInfo GetUserCache(Guid userId)
        {
            // This lookup runs outside the lock. On a miss, GetFavorites takes the lock and checks
            // the cache again before loading.
            if (FavoritesInfoCache.TryGetValue(userId, out FavoritesInfo result))
            {
                return result;
            }

            return GetFavorites(userId);
        }

        #endregion Private
    }
}
