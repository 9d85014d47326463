/*
 * Declares favorites handling for projects and proposals: reading a user's favorites, adding or
 * removing single entries, and clearing a favorites cache.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IFavoritesService
    {
        FavoritesInfo GetFavorites(Guid userId);
        /// <summary>
        /// Add and remove take only the item id, so the user they apply to is not passed in.
        /// </summary>
        ProjectFavoriteInfo AddFavoriteProject(Guid internalProjectId);
        void RemoveFavoriteProject(Guid internalProjectId);
        ProposalFavoriteInfo AddFavoriteProposal(Guid internalProposalId);
        void RemoveFavoriteProposal(Guid internalProposalId);
        void ClearFavoritesCache();
    }
}
