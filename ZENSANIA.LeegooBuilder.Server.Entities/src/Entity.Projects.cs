/*
 * Adds project status rows and custom value rows to the Entity context as queryable sets.
 */
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity
    {
        public virtual DbSet<ZENSANIA.LeegooBuilder.Server.Entities.ProjectStatus> ProjectStatus { get; set; }

        public virtual DbSet<CustomValueRow> CustomValues { get; set; }
    }
}
