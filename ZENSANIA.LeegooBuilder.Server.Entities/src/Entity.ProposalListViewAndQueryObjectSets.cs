/*
 * Adds sets for admin projects, the proposal list view, foreign postal data and two query object
 * types, and maps them. Base-type discovery is switched off for the whole model.
 * ProposalListViewMapping then maps the list view as a standalone table, ignores every inherited
 * Proposal member except a fixed list, and keys the view on InternalProposalID.
 */
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using DtoProposal = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity
    {
        public virtual DbSet<SysAdminProject> Projects { get; set; }

        public virtual DbSet<ProposalListView> ProposalListView { get; set; }

        public virtual DbSet<ForeignCompanyOnlyPostalData> ForeignCompanyOnlyPostalData { get; set; }

        public virtual DbSet<QueryObjectInsertData> QueryObjectInsertData { get; set; }

        public virtual DbSet<QueryObjectPlaIdNumber> QueryObjectPlaIdNumber { get; set; }

        /// <summary>
        /// The list view derives from Proposal in the code only: no entity type takes another as its base type.
        /// </summary>
        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            // Otherwise EF would make ProposalListView a derived type of the mapped Proposal
            // entity.
            configurationBuilder.Conventions.Remove(typeof(Microsoft.EntityFrameworkCore.Metadata.Conventions.BaseTypeDiscoveryConvention));
        }

        /// <summary>
        /// The list view is its own table, not part of the Proposal hierarchy: of the inherited members only the
        /// type, the master link, the totals and the change state are columns.
        /// </summary>
        private void ProposalListViewMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SysAdminProject>().ToTable("TBL_SYSADMIN_PROJECT", "dbo").HasKey(x => x.InternalProjectID);
            modelBuilder.Entity<ForeignCompanyOnlyPostalData>().ToView("ForeignCompanyOnlyPostalData", "dbo").HasNoKey();
            // Mapped to neither table nor view, these keyless types can only be filled through
            // query SQL.
            modelBuilder.Entity<QueryObjectInsertData>().HasNoKey().ToView(null);
            modelBuilder.Entity<QueryObjectPlaIdNumber>().HasNoKey().ToView(null);

            var view = modelBuilder.Entity<ProposalListView>();
            // The base type is cleared explicitly as well, so the view stands alone in the model.
            view.HasBaseType((System.Type)null);
            view.ToTable("ProposalListView", "dbo");
            // Properties declared on ProposalListView itself keep their conventional mapping.
            var own = typeof(ProposalListView).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(p => p.Name).ToHashSet();
            var kept = new HashSet<string>
            {
                nameof(DtoProposal.ProposalType), nameof(DtoProposal.InternalProjectID), nameof(DtoProposal.MasterProposalID), nameof(DtoProposal.TotalPricingCalculated), nameof(DtoProposal.OrderValue),
                nameof(DtoProposal.MinimalProposalChecksum), nameof(DtoProposal.ConfigurationChecksum), nameof(DtoProposal.OrderAndManuFileDataChecksum),
                nameof(DtoProposal.LastChange), nameof(DtoProposal.ChangedById),
            };
            // Distinct, because reflection can return a name twice when a derived class hides a
            // property.
            foreach (var property in typeof(DtoProposal).GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => p.Name).Distinct())
            {
                if (!own.Contains(property) && !kept.Contains(property))
                {
                    view.Ignore(property);
                }
            }
            foreach (var property in kept)
            {
                // Forces each kept inherited member to be mapped as a column.
                view.Property(property);
            }
            view.Ignore(x => x.Project);
            view.HasKey(x => x.InternalProposalID);
            // Key values come from the view's rows, so EF never generates one.
            view.Property(x => x.InternalProposalID).ValueGeneratedNever();
        }
    }
}
