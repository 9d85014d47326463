/*
 * Maps four entity types onto existing dbo tables for the Entity Framework Core model: a category
 * and its per-language texts, and a classification and its per-language texts. Each private method
 * takes the ModelBuilder being configured and sets the table, column names, SQL types and key,
 * plus a unique index for the two text tables. No method depends on another, so they can be called
 * in any order during model building. All four follow the same audit-column pattern, whose column
 * names come from the RecDateName, ChgDateName, RecUserName and ChgUserName members of this
 * partial class.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Data.Common;
    using System.CodeDom.Compiler;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

    using Microsoft.EntityFrameworkCore;

    public partial class Entity : DbContext
    {
        #region mapping
        /// <summary>
        /// Configures Category, whose properties use readable names that are mapped onto the
        /// table's own column names.
        /// </summary>
        private void CategoryMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Category>().ToTable("STAMM_CATEGORIES", "dbo");
            // Because a SQL default is set and the value is generated on add, the database fills
            // the key with newsequentialid() on insert instead of the application supplying it.
            modelBuilder.Entity<Category>().Property(x => x.ID).HasColumnName("STAMM_CATEGORIES_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
            // Stored as a plain uniqueidentifier; no navigation or foreign key to another Category
            // is configured here.
            modelBuilder.Entity<Category>().Property(x => x.ParentID).HasColumnName("PARENT").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Category>().Property(x => x.Type).HasColumnName("TYPE").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
            // On insert with the property left unset, the database stamps the current UTC time
            // through getutcdate().
            modelBuilder.Entity<Category>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            // Generated only on add, so this value is set once at insert; code that updates a row
            // must assign ModifyDate itself or the insert time stays.
            modelBuilder.Entity<Category>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            // Never generated, so whatever the property holds, including an empty value, is
            // written as is.
            modelBuilder.Entity<Category>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Category>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

            // The key is named by string, so it must match the property name exactly; renaming ID
            // without changing this breaks model building.
            modelBuilder.Entity<Category>().HasKey(new[] { "ID" });
        }

        /// <summary>
        /// Configures the per-language texts of a category, linked to it through CategoryID.
        /// </summary>
        private void CategoryTranslationMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<CategoryTranslation>().ToTable("STAMM_CATEGORIESDICTIONARY", "dbo");
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.ID).HasColumnName("STAMM_CATEGORIESDICTIONARY_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.CategoryID).HasColumnName("STAMM_CATEGORIES_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The max length is kept equal to the nvarchar size so that both describe the same
            // 15-character limit.
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.Language).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").HasMaxLength(15).ValueGeneratedNever();
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.Text).HasColumnName("TEXT").HasColumnType("nvarchar(255)").HasMaxLength(255).ValueGeneratedNever();
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<CategoryTranslation>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

            modelBuilder.Entity<CategoryTranslation>().HasKey(new[] { "ID" });
            // Allows at most one text per category and language: saving a second row for the same
            // pair fails in the database on SaveChanges.
            modelBuilder.Entity<CategoryTranslation>().HasIndex(new[] { "CategoryID", "Language" }).IsUnique().HasDatabaseName("IX_STAMM_CATEGORIESDICTIONARY_STAMM_CATEGORIES_ID_SPRACHE");
        }

        /// <summary>
        /// Configures the classification texts table, whose properties carry the raw column names,
        /// in the same shape as CategoryTranslation.
        /// </summary>
        private void STAMM_CLASSDICTIONARYMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().ToTable("STAMM_CLASSDICTIONARY", "dbo");
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.STAMM_CLASSDICTIONARY_ID).HasColumnName("STAMM_CLASSDICTIONARY_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.STAMM_CLASSIFICATION_ID).HasColumnName("STAMM_CLASSIFICATION_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.SPRACHE).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").HasMaxLength(15).ValueGeneratedNever();
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.OBJTEXT).HasColumnName("OBJTEXT").HasColumnType("nvarchar(255)").HasMaxLength(255).ValueGeneratedNever();
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().HasKey(new[] { "STAMM_CLASSDICTIONARY_ID" });
            // As with categories, a second text for the same classification and language is
            // rejected by this unique index.
            modelBuilder.Entity<STAMM_CLASSDICTIONARY>().HasIndex(new[] { "STAMM_CLASSIFICATION_ID", "SPRACHE" }).IsUnique().HasDatabaseName("IX_STAMM_CLASSDICTIONARY_STAMM_CLASSIFICATION_ID_SPRACHE");
        }

        /// <summary>
        /// Configures the classification table, again with properties named after their columns.
        /// </summary>
        private void STAMM_CLASSIFICATIONMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<STAMM_CLASSIFICATION>().ToTable("STAMM_CLASSIFICATION", "dbo");
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.STAMM_CLASSIFICATION_ID).HasColumnName("STAMM_CLASSIFICATION_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.POSI).HasColumnName("POSI").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
            // Stored as a plain uniqueidentifier; no relationship to another classification row is
            // configured here.
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.PAREN).HasColumnName("PAREN").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.BUSIFIELD).HasColumnName("BUSIFIELD").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
            // Limited to 10 characters both in the column type and in the model's max length.
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.LFDNR).HasColumnName("LFDNR").HasColumnType("nvarchar(10)").HasMaxLength(10).ValueGeneratedNever();
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_CLASSIFICATION>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

            // Keyed by the string property name STAMM_CLASSIFICATION_ID, which must match the
            // property configured above.
            modelBuilder.Entity<STAMM_CLASSIFICATION>().HasKey(new[] { "STAMM_CLASSIFICATION_ID" });
        }

    #endregion
    }
}
