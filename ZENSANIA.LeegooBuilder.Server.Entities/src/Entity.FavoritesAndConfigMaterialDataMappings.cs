/*
 * Maps three entity types onto SQL Server tables in the dbo schema through the Entity Framework
 * Core fluent API, as part of the partial Entity context. Each private method takes the
 * ModelBuilder and sets the table, each property's column name and SQL type, how values are
 * generated, and the primary key. Each method configures a different entity type and shares
 * nothing but the builder and the audit column names RecDateName, ChgDateName, RecUserName and
 * ChgUserName, so their order does not matter. They take effect only while the model is being
 * built.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata;
    using System.Linq.Expressions;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

    #region Entity Model

    /// <summary>
    /// There are no comments for Model in the schema.
    /// </summary>
    public partial class Entity : DbContext
    {
        /// <summary>
        /// Keeps a user's link to a proposal as plain GUID columns, with no relationship or foreign
        /// key configured here. The key is set by property name as a string, so renaming
        /// InternalFavoriteProposalID without changing that string makes model building fail.
        /// </summary>
        private void FavoriteProposalMapping(ModelBuilder modelBuilder)
        {
            // DbEntity/Table: KONFIG_FAVORITEBELEG
            modelBuilder.Entity<FavoriteProposal>().ToTable("KONFIG_FAVORITEBELEG", "dbo");
            
            // Properties
            modelBuilder.Entity<FavoriteProposal>().Property(x => x.InternalFavoriteProposalID)
                        .HasColumnName("KONFIG_FAVORITEBELEG_ID")
                        .HasColumnType("uniqueidentifier")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("newsequentialid()");
            // Never generated, so the value on the object is always written as is. Required or
            // optional follows the property's CLR type, since IsRequired is not set here.
            modelBuilder.Entity<FavoriteProposal>().Property(x => x.UserID)
                        .HasColumnName("SYS_BENUTZER_ID")
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            // Holds the proposal's ID only as a value; nothing in this mapping makes the database
            // check that the proposal exists.
            modelBuilder.Entity<FavoriteProposal>().Property(x => x.InternalProposalID)
                        .HasColumnName("KONFIG_BELEG_ID")
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            // The getutcdate() default fills this only on insert, and only when the property still
            // holds the CLR default. A date already set on the object is sent instead.
            modelBuilder.Entity<FavoriteProposal>().Property(x => x.CreateDate)
                        .HasColumnName(RecDateName)
                        .HasColumnType("datetime")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("getutcdate()");
            // Because this is configured as generated on add only, the database does not refresh
            // it on update. Whoever changes a row has to set it, or it keeps the insert time.
            modelBuilder.Entity<FavoriteProposal>().Property(x => x.ModifyDate)
                        .HasColumnName(ChgDateName)
                        .HasColumnType("datetime")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("getutcdate()");
            // The creator and modifier IDs are never generated, so the caller supplies both.
            modelBuilder.Entity<FavoriteProposal>().Property(x => x.CreatorID)
                        .HasColumnName(RecUserName)
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            modelBuilder.Entity<FavoriteProposal>().Property(x => x.ModifierID)
                        .HasColumnName(ChgUserName)
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();

            // Primary Key
            modelBuilder.Entity<FavoriteProposal>().HasKey(new string[] { "InternalFavoriteProposalID" });
            
        }
        
        /// <summary>
        /// Same shape as the favorite proposal mapping, but links a user to a project through
        /// KONFIG_PROJEKT_ID. The key again uses the property name as a string.
        /// </summary>
        private void FavoriteProjectMapping(ModelBuilder modelBuilder)
        {
            // DbEntity/Table: KONFIG_FAVORITEPROJEKT
            modelBuilder.Entity<FavoriteProject>().ToTable("KONFIG_FAVORITEPROJEKT", "dbo");
            
            // Properties
            modelBuilder.Entity<FavoriteProject>().Property(x => x.InternalFavoriteProjectID)
                        .HasColumnName("KONFIG_FAVORITEPROJEKT_ID")
                        .HasColumnType("uniqueidentifier")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<FavoriteProject>().Property(x => x.UserID)
                        .HasColumnName("SYS_BENUTZER_ID")
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            modelBuilder.Entity<FavoriteProject>().Property(x => x.InternalProjectID)
                        .HasColumnName("KONFIG_PROJEKT_ID")
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            modelBuilder.Entity<FavoriteProject>().Property(x => x.CreateDate)
                        .HasColumnName(RecDateName)
                        .HasColumnType("datetime")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<FavoriteProject>().Property(x => x.ModifyDate)
                        .HasColumnName(ChgDateName)
                        .HasColumnType("datetime")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<FavoriteProject>().Property(x => x.CreatorID)
                        .HasColumnName(RecUserName)
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            modelBuilder.Entity<FavoriteProject>().Property(x => x.ModifierID)
                        .HasColumnName(ChgUserName)
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();

            // Primary Key
            modelBuilder.Entity<FavoriteProject>().HasKey(new string[] { "InternalFavoriteProjectID" });
            
        }
        
        /// <summary>
        /// Stores material data lines for a component, keyed by ComponentMaterialDataID and tied to
        /// the component only through the ComponentID value.
        /// </summary>
        private void ConfigMaterialDataItemMapping(ModelBuilder modelBuilder)
        {
            // DbEntity/Table: KONFIG_MATERIALDATA
            modelBuilder.Entity<ConfigMaterialDataItem>().ToTable("KONFIG_MATERIALDATA", "dbo");
            
            // Properties
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.ComponentMaterialDataID)
                        .HasColumnName("KONFIG_MATERIALDATA_ID")
                        .HasColumnType("uniqueidentifier")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.ComponentID)
                        .HasColumnName("KONFIG_BASE_ID")
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            // Precision 10 matches the largest SQL int, 2,147,483,647, which has ten digits. The
            // explicit column type already decides the storage.
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.SequentialNumber)
                        .HasColumnName("LFD")
                        .HasColumnType("int")
                        .ValueGeneratedNever()
                        .HasPrecision(10, 0);
            // The maximum length of 25 repeats the nvarchar(25) size, so a 26-character ID does
            // not fit the column when it is saved.
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.MaterialDataID)
                        .HasColumnName("ID")
                        .HasColumnType("nvarchar(25)")
                        .ValueGeneratedNever()
                        .HasMaxLength(25);
            // Description and Remark both allow up to 255 characters, matching their nvarchar(255)
            // columns.
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.Description)
                        .HasColumnName("BENENNUNG")
                        .HasColumnType("nvarchar(255)")
                        .ValueGeneratedNever()
                        .HasMaxLength(255);
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.Remark)
                        .HasColumnName("BEMERKUNG")
                        .HasColumnType("nvarchar(255)")
                        .ValueGeneratedNever()
                        .HasMaxLength(255);
            // A SQL Server float with precision 53 is the eight-byte double-precision type, so it
            // holds a C# double without loss.
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.Quantity)
                        .HasColumnName("MENGE")
                        .HasColumnType("float")
                        .ValueGeneratedNever()
                        .HasPrecision(53);
            // As in the other tables, both dates get getutcdate() only when the row is inserted.
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.CreateDate)
                        .HasColumnName(RecDateName)
                        .HasColumnType("datetime")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.ModifyDate)
                        .HasColumnName(ChgDateName)
                        .HasColumnType("datetime")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.CreatorID)
                        .HasColumnName(RecUserName)
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();
            modelBuilder.Entity<ConfigMaterialDataItem>().Property(x => x.ModifierID)
                        .HasColumnName(ChgUserName)
                        .HasColumnType("uniqueidentifier")
                        .ValueGeneratedNever();

            // Primary Key
            modelBuilder.Entity<ConfigMaterialDataItem>().HasKey(new string[] { "ComponentMaterialDataID" });
            
        }
    }

    #endregion
}
