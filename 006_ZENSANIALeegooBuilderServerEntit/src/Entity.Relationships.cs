using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity
    {
        /// <summary>
        /// Called last in OnModelCreating. No explicit relationship configuration exists for these
        /// entities, so EF Core's conventions build the relationships from their navigation and
        /// foreign key properties; nothing is overridden here.
        /// </summary>
        private void RelationshipsMapping(ModelBuilder modelBuilder)
        {
        }
    }
}
