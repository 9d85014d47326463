/*
 * Models favourite projects and proposals. Each favourite keeps an id and a display description
 * built from the source entity. Each type has its own list with removal by id. FavoritesInfo holds
 * both lists and answers membership checks by id. The constructors copy the id from the entity and
 * build the description straight away, so a new favourite is complete from the start.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public abstract class FavoriteInfo
    {
        /// <summary>
        /// Subclasses override this with a sealed auto-property that carries its own DataMember
        /// attribute.
        /// </summary>
        public abstract Guid Id
        {
            get;
            set;
        }
    }

    [DataContract]
    public class ProjectFavoriteInfo : FavoriteInfo
    {

        /// <summary>
        /// Takes the id from InternalProjectID and builds the description at once.
        /// </summary>
        public ProjectFavoriteInfo(Project project)
        {
            Id = project.InternalProjectID;
            UpdateDescription(project);
        }

        public void UpdateDescription(Project project)
        {
            // Joins the project id and description with one space; for example "P1" and "Roof"
            // give "P1 Roof". A null part is treated as empty and leaves a stray space.
            Description = project.ProjectID + " " + project.Description;
        }

        /// <summary>
        /// Uses the same "id description" format as the other overloads, so the description looks
        /// the same whichever source type updates it.
        /// </summary>
        public void UpdateDescription(ProjectInfo projectInfo)
        {
            Description = projectInfo.ProjectID + " " + projectInfo.Description;
        }

        /// <summary>
        /// Same format again, for the data transfer entity type.
        /// </summary>
        public void UpdateDescription(DataTransferObjects.Entity.Project project)
        {
            Description = project.ProjectID + " " + project.Description;
        }


        [DataMember]
        public sealed override Guid Id { 
            get; 
            set; }

        [DataMember]
        public string Description { get; set; }
    }

    public class ProjectFavoriteInfos : List<ProjectFavoriteInfo>
    {
        /// <summary>
        /// Removes only the first favourite with that id and does nothing if there is none. The
        /// inner call takes a ProjectFavoriteInfo, so it binds to List.Remove and not back to this
        /// method.
        /// </summary>
        public new void Remove(Guid id)
        {
            ProjectFavoriteInfo projectFavorite = this.FirstOrDefault(item => item.Id.Equals(id));
            if (projectFavorite != null)
                this.Remove(projectFavorite);
        }
    }

    [DataContract]
    public class ProposalFavoriteInfo : FavoriteInfo
    {
 
        public ProposalFavoriteInfo(Proposal proposal)
        {
            Id = proposal.InternalProposalID;
            UpdateDescription(proposal);
        }

        public void UpdateDescription(Proposal proposal)
        {
            // A missing Company2 renders as empty text, which leaves a trailing space after the
            // title.
            Description = $"{proposal.ProposalID} {proposal.Title} {proposal.Company2?.Displayname}";
        }

        [DataMember]
        public sealed override Guid Id {
            get; 
            set; }

        [DataMember]
        public string Description { get; set; }
    }

    public class ProposalFavoriteInfos : List<ProposalFavoriteInfo>
    {
        public new void Remove(Guid id)
        {
            // Removes the first match only; the inner call binds to List.Remove because its
            // argument is a ProposalFavoriteInfo.
            ProposalFavoriteInfo proposalFavorite = this.FirstOrDefault(item => item.Id.Equals(id));
            if (proposalFavorite != null)
                this.Remove(proposalFavorite);
        }
    }

    [DataContract]
    public class FavoritesInfo
    {
        /// <summary>
        /// Both lists start empty, so the membership checks work on a fresh instance.
        /// </summary>
        public FavoritesInfo()
        {
            ProjectFavorites = new ProjectFavoriteInfos();
            ProposalFavorites = new ProposalFavoriteInfos();    
        }

        [DataMember]
        public ProjectFavoriteInfos ProjectFavorites { get; set; }

        [DataMember]
        public ProposalFavoriteInfos ProposalFavorites { get; set; }


        /// <summary>
        /// Linear scan that compares the given id with each favourite's Id.
        /// </summary>
        public bool IsFavoriteProject(Guid internalProjectId)
        {
            return ProjectFavorites.Any(item => item.Id.Equals(internalProjectId));
        }

        public bool IsFavoriteProposal(Guid internalProposalId)
        {
            return ProposalFavorites.Any(item => item.Id.Equals(internalProposalId));
        }
    }
}
