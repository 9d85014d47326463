/*
 * Configures how two entity types map to SQL Server tables in the dbo schema, as part of the
 * Entity DbContext. Each private method receives the ModelBuilder and, for one entity, sets its
 * table, each property's column name and store type, how values are generated, and the primary
 * key. Both methods take their four audit column names from the same RecDateName, ChgDateName,
 * RecUserName and ChgUserName members, so both tables name those columns identically.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using Microsoft.EntityFrameworkCore;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    
    public partial class Entity : DbContext
    {
        /// <summary>
        /// Maps STAMM_BASEVARFIELD to its own table: a base id, an integer VARFIELD and free text
        /// VARDATA, plus the audit columns.
        /// </summary>
        private void STAMM_BASEVARFIELDMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<STAMM_BASEVARFIELD>().ToTable("STAMM_BASEVARFIELD", "dbo");
    
            // Because the key is generated on add and has a SQL default, EF Core omits it from the
            // INSERT while it still holds Guid.Empty. The database then fills it with
            // newsequentialid() and EF reads the value back into the entity.
            modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.STAMM_BASEVARFIELD_ID).HasColumnName("STAMM_BASEVARFIELD_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // ValueGeneratedNever makes EF send whatever the property holds, so the caller must
            // set this link before saving.
            modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.STAMM_BASE_ID).HasColumnName("STAMM_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.VARFIELD).HasColumnName("VARFIELD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // Text longer than 4000 characters does not fit this column and fails at save time in
            // the database.
            modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.VARDATA).HasColumnName("VARDATA").HasColumnType("nvarchar(4000)").ValueGeneratedNever().HasMaxLength(4000);
    // Both dates get getutcdate() only when a row is inserted. Nothing in this mapping refreshes
    // CHG_DATE on update, so that value must be set explicitly.
    modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
    modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
    modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
    modelBuilder.Entity<STAMM_BASEVARFIELD>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // HasKey takes the CLR property name. It only works here because the property and
            // column share the name STAMM_BASEVARFIELD_ID.
            modelBuilder.Entity<STAMM_BASEVARFIELD>().HasKey(new string[] { "STAMM_BASEVARFIELD_ID" });
        }

        /// <summary>
        /// Maps ConstructionKitItem onto STAMM_BAUKASTEN. Property names differ from column names,
        /// so for example Quantity is read from and written to MENGE.
        /// </summary>
        private void ConstructionKitItemMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ConstructionKitItem>().ToTable("STAMM_BAUKASTEN", "dbo");
    
            // Same server-side sequential key generation as in STAMM_BASEVARFIELDMapping, with the
            // property MasterStructureItemID backed by column STAMM_BAUKASTEN_ID.
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.MasterStructureItemID).HasColumnName("STAMM_BAUKASTEN_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.CatalogueID).HasColumnName("BGRNR").HasColumnType("nvarchar(25)").ValueGeneratedNever().HasMaxLength(25);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.SequentialNumber).HasColumnName("POSI").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.ParentItemID).HasColumnName("PAREN").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.AlternativeItemID).HasColumnName("ALTERN").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // Column type float with precision 53 is SQL Server's 8-byte double-precision type.
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.Quantity).HasColumnName("MENGE").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.InternalElementID).HasColumnName("STAMM_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.MasterStructureID).HasColumnName("STAMM_BAUKASTENKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The date column type keeps only the calendar day, so any time of day set on
            // DateValidFrom or DateValidTo is lost on save.
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.DateValidFrom).HasColumnName("GUEVON").HasColumnType("date").ValueGeneratedNever();
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.DateValidTo).HasColumnName("GUEBIS").HasColumnType("date").ValueGeneratedNever();
            // IsAlwaysSelected and the other flag-like properties below are stored in int columns.
            // Because the column type is given explicitly, the precision of 10 does not change the
            // created type.
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.IsAlwaysSelected).HasColumnName("ALWAYS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.MustBeConfirmed).HasColumnName("CONFIR_").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.RuleText).HasColumnName("RULETXT").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.DifferingQuantitySource).HasColumnName("MENGEHERKUNFT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.IsTitleItem).HasColumnName("ISTITLE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.Relevance).HasColumnName("RELEVANTTYP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.NoCoherence).HasColumnName("NOCOHERENCE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.HasSourcing).HasColumnName("SOURCING").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ConstructionKitItem>().Property(x => x.LFDNR).HasColumnName("LFDNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
    modelBuilder.Entity<ConstructionKitItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
    modelBuilder.Entity<ConstructionKitItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
    modelBuilder.Entity<ConstructionKitItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
    modelBuilder.Entity<ConstructionKitItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
    // STATUS holds at most one character.
    modelBuilder.Entity<ConstructionKitItem>().Property(x => x.Status).HasColumnName("STATUS").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);
            // The key must be named by its property, MasterStructureItemID, not by the column
            // STAMM_BAUKASTEN_ID. Passing the column name would not match any property of the
            // entity.
            modelBuilder.Entity<ConstructionKitItem>().HasKey(new string[] { "MasterStructureItemID" });
        }
        }
}
