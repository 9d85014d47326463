/*
 * Describes to Entity Framework Core how three entity types map onto database tables: StoredFile
 * and StoredFileData both onto SYS_FILES, and ScriptDocumentation onto SYS_SCRIPTDOCUMENTATION.
 * Each private method takes the ModelBuilder it is given and sets table, column names, SQL types,
 * lengths, defaults, value generation and primary key for one type. StoredFile holds a file's
 * metadata and StoredFileData its bytes, with both keyed on the same SYS_FILES_ID column.
 * ScriptDocumentation links a script ID to a stored file ID and carries the same audit date and
 * user columns as StoredFile.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using Microsoft.EntityFrameworkCore;
    using System.CodeDom.Compiler;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    
    /// <summary>
    /// The Entity class.
    /// </summary>
    public partial class Entity : DbContext
    {
        #region StoredFile Mapping

        private void StoredFileMapping(ModelBuilder modelBuilder)
        {
            // StoredFileData is mapped to this same table and key column, so the two types read
            // different columns of one row.
            modelBuilder.Entity<StoredFile>().ToTable("SYS_FILES", "dbo");

            // newsequentialid() lets SQL Server create the key when an insert leaves it unset, and
            // ValueGeneratedOnAdd tells EF Core to read that generated value back.
            modelBuilder.Entity<StoredFile>()
                .Property(x => x.StoredFileID)
                .HasDefaultValueSql("newsequentialid()")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .HasColumnName("SYS_FILES_ID")
                .HasColumnType("uniqueidentifier");

            modelBuilder.Entity<StoredFile>()
                .Property(x => x.Name)
                .IsRequired()
                .ValueGeneratedNever()
                .HasMaxLength(260)
                .HasColumnName("FILENAME")
                .HasColumnType("nvarchar(260)");

            modelBuilder.Entity<StoredFile>()
                .Property(x => x.Extension)
                .IsRequired()
                .ValueGeneratedNever()
                .HasMaxLength(32)
                .HasColumnName("EXTENSION")
                .HasColumnType("nvarchar(32)");

            // Precision 19 matches bigint, whose largest value 9,223,372,036,854,775,807 has 19
            // digits.
            modelBuilder.Entity<StoredFile>()
                .Property(x => x.Size)
                .IsRequired()
                .ValueGeneratedNever()
                .HasPrecision(19, 0)
                .HasColumnName("SIZE")
                .HasColumnType("bigint");

            // Hash and Description have no IsRequired call, so with reference-type properties
            // these columns accept null, unlike the name, extension and size.
            modelBuilder.Entity<StoredFile>()
                .Property(x => x.Hash)
                .ValueGeneratedNever()
                .HasMaxLength(80)
                .HasColumnName("HASHCODE")
                .HasColumnType("nvarchar(80)");

            modelBuilder.Entity<StoredFile>()
                .Property(x => x.Description)
                .ValueGeneratedNever()
                .HasMaxLength(500)
                .HasColumnName("DESCRIPTION")
                .HasColumnType("nvarchar(500)");

            // The database default of 0 sets COMPRESSED to false when an insert omits the column.
            modelBuilder.Entity<StoredFile>()
                .Property(x => x.IsCompressed)
                .HasDefaultValueSql("0")
                .IsRequired()
                .ValueGeneratedNever()
                .HasColumnName("COMPRESSED")
                .HasColumnType("bit");

            // Audit column names come from the shared fields RecDateName, ChgDateName, RecUserName
            // and ChgUserName, so the same names are used in the StoredFile and
            // ScriptDocumentation mappings.
            modelBuilder.Entity<StoredFile>()
                .Property(x => x.CreateDate)
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd()
                .HasColumnName(RecDateName)
                .HasColumnType("datetime");

            // ValueGeneratedOnAdd only covers inserts; nothing here refreshes ModifyDate on
            // update, so code that changes a row sets this value itself.
            modelBuilder.Entity<StoredFile>()
                .Property(x => x.ModifyDate)
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd()
                .HasColumnName(ChgDateName)
                .HasColumnType("datetime");

            // Creator and modifier IDs are never generated and have no default, so they stay as
            // whatever the entity carries when saved.
            modelBuilder.Entity<StoredFile>()
                .Property(x => x.CreatorID)
                .ValueGeneratedNever()
                .HasColumnName(RecUserName)
                .HasColumnType("uniqueidentifier");

            modelBuilder.Entity<StoredFile>()
                .Property(x => x.ModifierID)
                .ValueGeneratedNever()
                .HasColumnName(ChgUserName)
                .HasColumnType("uniqueidentifier");

            // The key is named by property name as a string, so renaming StoredFileID requires
            // changing this string as well.
            modelBuilder.Entity<StoredFile>().HasKey(new[] { "StoredFileID" });

        }

        #endregion
    
        #region StoredFileData Mapping

        private void StoredFileDataMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<StoredFileData>().ToTable("SYS_FILES", "dbo");

            // Unlike StoredFile, this key is ValueGeneratedNever, so EF Core writes the ID set on
            // the entity and the column default plays no part in inserts made through this type.
            modelBuilder.Entity<StoredFileData>()
                .Property(x => x.StoredFileID)
                .HasDefaultValueSql("newsequentialid()")
                .IsRequired()
                .ValueGeneratedNever()
                .HasColumnName("SYS_FILES_ID")
                .HasColumnType("uniqueidentifier");

            // varbinary(max) holds the whole file content in the row, and IsRequired makes the
            // bytes non-nullable.
            modelBuilder.Entity<StoredFileData>()
                .Property(x => x.Bytes)
                .IsRequired()
                .ValueGeneratedNever()
                .HasColumnName("FILEDATA")
                .HasColumnType("varbinary(max)");

            modelBuilder.Entity<StoredFileData>().HasKey(new[] { "StoredFileID" });
        }

        #endregion

        #region ScriptDocumentation Mapping

        private void ScriptDocumentationMapping(ModelBuilder modelBuilder)
        {
            // No schema is given here, unlike SYS_FILES, so the table uses the model's default
            // schema.
            modelBuilder.Entity<ScriptDocumentation>().ToTable("SYS_SCRIPTDOCUMENTATION");

            modelBuilder.Entity<ScriptDocumentation>()
                .Property(x => x.ScriptDocumentationID)
                .HasDefaultValueSql("newsequentialid()")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .HasColumnName("SYS_SCRIPTDOCUMENTATION_ID")
                .HasColumnType("uniqueidentifier");

            // Both foreign IDs must be supplied by the caller: ScriptID fills SYS_SCRIPTSKP_ID and
            // StoredFileID fills SYS_FILES_ID.
            modelBuilder.Entity<ScriptDocumentation>()
                .Property(x => x.ScriptID)
                .IsRequired()
                .ValueGeneratedNever()
                .HasColumnName("SYS_SCRIPTSKP_ID")
                .HasColumnType("uniqueidentifier");

            modelBuilder.Entity<ScriptDocumentation>()
                .Property(x => x.StoredFileID)
                .IsRequired()
                .ValueGeneratedNever()
                .HasColumnName("SYS_FILES_ID")
                .HasColumnType("uniqueidentifier");

            modelBuilder.Entity<ScriptDocumentation>()
                .Property(x => x.CreateDate)
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd()
                .HasColumnName(RecDateName)
                .HasColumnType("datetime");

            modelBuilder.Entity<ScriptDocumentation>()
                .Property(x => x.ModifyDate)
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd()
                .HasColumnName(ChgDateName)
                .HasColumnType("datetime");

            modelBuilder.Entity<ScriptDocumentation>()
                .Property(x => x.CreatorID)
                .ValueGeneratedNever()
                .HasColumnName(RecUserName)
                .HasColumnType("uniqueidentifier");

            modelBuilder.Entity<ScriptDocumentation>()
                .Property(x => x.ModifierID)
                .ValueGeneratedNever()
                .HasColumnName(ChgUserName)
                .HasColumnType("uniqueidentifier");

            // The generated SYS_SCRIPTDOCUMENTATION_ID alone is the key, so the mapping itself
            // allows several rows with the same script and file pair.
            modelBuilder.Entity<ScriptDocumentation>().HasKey(new[] { "ScriptDocumentationID" });
        }

        #endregion
    }
}
