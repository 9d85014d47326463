/*
 * Adds sets to the Entity context for master units and attribute-definition text rows.
 */
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity
    {
        public virtual DbSet<S4PMasterUnits> S4PMasterUnits { get; set; }

        public virtual DbSet<DLF_MERKMAL> DLF_MERKMAL { get; set; }
    }
}
