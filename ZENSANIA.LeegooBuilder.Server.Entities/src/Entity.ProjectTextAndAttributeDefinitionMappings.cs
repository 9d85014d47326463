/*
 * Configures how EF Core maps two entity types onto SQL Server tables in the dbo schema:
 * ProjectText onto KONFIG_TEXTPROJEKT, and STAMM_ATTRDEF onto a table of the same name. Each
 * private method takes the context's ModelBuilder and, property by property, sets the column name,
 * SQL type, length or precision and value generation, then declares the primary key. Repeated
 * Entity<T>() calls return builders for the same entity type, so the settings add up. Both methods
 * take their four audit column names from the same context members.
 */
using Microsoft.EntityFrameworkCore;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    #region Contexts
    
    public partial class Entity : Microsoft.EntityFrameworkCore.DbContext
    {
            /// <summary>
            /// Builds the ProjectText mapping. The key is a uniqueidentifier that the server fills
            /// through newsequentialid(). Because it is store-generated on add, EF omits it from
            /// the INSERT while the entity holds Guid.Empty and reads the assigned value back, so
            /// callers see the real key only after SaveChanges. The key is named by string at the
            /// end; the compiler does not check that string, so renaming ProjectTextID means
            /// changing it too.
            /// </summary>
            private void ProjectTextMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
            {
            	// Table & Column Mappings
            	
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	   .ToTable("KONFIG_TEXTPROJEKT", "dbo")
            	   .Property(x => x.ProjectTextID)
            	        .HasColumnName("KONFIG_TEXTPROJEKT_ID")
            	        .HasColumnType("uniqueidentifier")
            	        .IsRequired()
            	        .ValueGeneratedOnAdd()
            	        .HasDefaultValueSql(@"newsequentialid()");
            	// ValueGeneratedNever, here and on the other plain columns, means EF always writes
            	// the value the entity holds and never expects the database to supply one.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.InternalProjectID)
            	        .HasColumnName("KONFIG_PROJEKT_ID")
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	// POSI is a plain int; HasPrecision(10, 0) matches the precision of SQL Server int
            	// and does not change the stored type.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.SequentialNumber)
            	        .HasColumnName("POSI")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	// HasColumnType and HasMaxLength both carry 15 and must change together. The
            	// column type fixes the length in the database, and the max length is EF's own
            	// metadata. By default, SQL Server rejects a 16-character value on save instead of
            	// cutting it.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Language)
            	        .HasColumnName("SPRACHE")
            	        .HasColumnType("nvarchar(15)")
                           .HasMaxLength(15)
                           .ValueGeneratedNever();
            	// Description and Remark each allow up to 250 characters, with the same pairing of
            	// column type and max length.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Description)
            	        .HasColumnName("BENENNUNG")
            	        .HasColumnType("nvarchar(250)")
                           .HasMaxLength(250)
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Remark)
            	        .HasColumnName("BEMERKUNG")
            	        .HasColumnType("nvarchar(250)")
                           .HasMaxLength(250)
                           .ValueGeneratedNever();
            	// Two numbered pairs of uniqueidentifier columns, 1 and 2. This mapping only names
            	// them and declares no relationship or foreign key for them.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Company1ID)
            	        .HasColumnName("STAMM_FIRMA_ID1")
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Person1ID)
            	        .HasColumnName("STAMM_KONTAKT_ID1")
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Company2ID)
            	        .HasColumnName("STAMM_FIRMA_ID2")
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Person2ID)
            	        .HasColumnName("STAMM_KONTAKT_ID2")
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	// varbinary(max) sets no length limit, so the whole byte array is read and written
            	// with the row each time it is loaded or saved.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.Filedata)
            	        .HasColumnName("FILEDATA")
            	        .HasColumnType("varbinary(max)")
                           .ValueGeneratedNever();
            	// The column name comes from the shared RecDateName member. With
            	// ValueGeneratedOnAdd and a getutcdate() default, an entity added with this
            	// property still at its CLR default gets the server's UTC time on insert, and EF
            	// reads that time back; any other value is written as given.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.CreateDate)
            	        .HasColumnName(RecDateName)
            	        .HasColumnType("datetime")
                           .ValueGeneratedOnAdd()
                           .HasDefaultValueSql(@"getutcdate()");
            	// Configured like CreateDate, so the database stamps this value only on insert. On
            	// update, EF sends whatever value the entity holds, so code that changes a row
            	// must set it itself.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.ModifyDate)
            	        .HasColumnName(ChgDateName)
            	        .HasColumnType("datetime")
                           .ValueGeneratedOnAdd()
                           .HasDefaultValueSql(@"getutcdate()");
            	// The creator and modifier IDs are never generated; the caller must supply them on
            	// each insert or update.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.CreatorID)
            	        .HasColumnName(RecUserName)
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.ModifierID)
            	        .HasColumnName(ChgUserName)
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	// RecordType and the two int columns after ParentID are stored as given; no values
            	// or ranges for them are enforced here.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.RecordType)
            	        .HasColumnName("TYPE")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	// PARENT is a bare uniqueidentifier; no self-reference or relationship is
            	// configured for it here.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.ParentID)
            	        .HasColumnName("PARENT")
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.CopyRelevant)
            	        .HasColumnName("COPYRELEVANT")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	// The SQL default of 0 becomes part of the column definition, so a row inserted
            	// without this column gets 0. ValueGeneratedNever is kept on it explicitly, like
            	// the plain columns.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .Property(x => x.IsCompressed)
            	        .HasColumnName("COMPRESSED")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever()
                           .HasDefaultValueSql(@"0");
            	
            	// Primary key
            	
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectText>()
            	    .HasKey("ProjectTextID");
            }
            /// <summary>
            /// Maps STAMM_ATTRDEF in the same way as ProjectTextMapping. Its property names equal
            /// its column names, except for the four audit columns, which use the shared name
            /// members. The key again comes from newsequentialid() and is declared last by a string
            /// name the compiler does not check.
            /// </summary>
            private void STAMM_ATTRDEFMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
            {
            	// Table & Column Mappings
            	
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	   .ToTable("STAMM_ATTRDEF", "dbo")
            	   .Property(x => x.STAMM_ATTRDEF_ID)
            	        .HasColumnName("STAMM_ATTRDEF_ID")
            	        .HasColumnType("uniqueidentifier")
            	        .IsRequired()
            	        .ValueGeneratedOnAdd()
            	        .HasDefaultValueSql(@"newsequentialid()");
            	// A uniqueidentifier stored exactly as the entity holds it; no relationship is
            	// declared for it here.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.STAMM_CLASSIFICATION_ID)
            	        .HasColumnName("STAMM_CLASSIFICATION_ID")
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	// LFD is an int column with precision 10, the same treatment as every int column
            	// in this file.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.LFD)
            	        .HasColumnName("LFD")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	// NAME is limited to 20 characters in both the column type and EF's max length.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.NAME)
            	        .HasColumnName("NAME")
            	        .HasColumnType("nvarchar(20)")
                           .HasMaxLength(20)
                           .ValueGeneratedNever();
            	// SYSEINH is a plain int, written as given.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.SYSEINH)
            	        .HasColumnName("SYSEINH")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	// DATTYP holds at most one character, so any longer value is rejected on save.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.DATTYP)
            	        .HasColumnName("DATTYP")
            	        .HasColumnType("nvarchar(1)")
                           .HasMaxLength(1)
                           .ValueGeneratedNever();
            	// float with precision 53 is SQL Server's 8-byte floating point. Values are binary
            	// approximations, so a decimal value such as 0.1 may not come back exactly as
            	// written.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.RANGEVON)
            	        .HasColumnName("RANGEVON")
            	        .HasColumnType("float")
                           .HasPrecision(53)
                           .ValueGeneratedNever();
            	// RANGEBIS is mapped like RANGEVON; no constraint between the two columns is
            	// declared here.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.RANGEBIS)
            	        .HasColumnName("RANGEBIS")
            	        .HasColumnType("float")
                           .HasPrecision(53)
                           .ValueGeneratedNever();
            	// FORMAT allows up to 10 characters.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.FORMAT)
            	        .HasColumnName("FORMAT")
            	        .HasColumnType("nvarchar(10)")
                           .HasMaxLength(10)
                           .ValueGeneratedNever();
            	// RANGE is a separate text column of up to 2000 characters, independent of the two
            	// float columns above.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.RANGE)
            	        .HasColumnName("RANGE")
            	        .HasColumnType("nvarchar(2000)")
                           .HasMaxLength(2000)
                           .ValueGeneratedNever();
            	// AUSGLEV and VIEWONLY are plain int columns, written as given.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.AUSGLEV)
            	        .HasColumnName("AUSGLEV")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.VIEWONLY)
            	        .HasColumnName("VIEWONLY")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	// LFDNR is nvarchar(10), unlike the int LFD, so sorting by it compares text; for
            	// example, "10" sorts before "9".
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.LFDNR)
            	        .HasColumnName("LFDNR")
            	        .HasColumnType("nvarchar(10)")
                           .HasMaxLength(10)
                           .ValueGeneratedNever();
            	// As in ProjectText, the shared RecDateName gives the column name, and
            	// getutcdate() fills it on insert when the entity leaves it at its default.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.REC_DATE)
            	        .HasColumnName(RecDateName)
            	        .HasColumnType("datetime")
                           .ValueGeneratedOnAdd()
                           .HasDefaultValueSql(@"getutcdate()");
            	// CHG_DATE is stamped only on insert; updates write whatever the entity holds.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.CHG_DATE)
            	        .HasColumnName(ChgDateName)
            	        .HasColumnType("datetime")
                           .ValueGeneratedOnAdd()
                           .HasDefaultValueSql(@"getutcdate()");
            	// REC_USER and CHG_USER take their column names from the shared members and are
            	// never generated.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.REC_USER)
            	        .HasColumnName(RecUserName)
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.CHG_USER)
            	        .HasColumnName(ChgUserName)
            	        .HasColumnType("uniqueidentifier")
                           .ValueGeneratedNever();
            	// ALTERNATIVEFLAG is a plain int written as given; the primary key is declared
            	// after it.
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .Property(x => x.ALTERNATIVEFLAG)
            	        .HasColumnName("ALTERNATIVEFLAG")
            	        .HasColumnType("int")
                           .HasPrecision(10, 0)
                           .ValueGeneratedNever();
            	
            	// Primary key
            	
            	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_ATTRDEF>()
            	    .HasKey("STAMM_ATTRDEF_ID");
            }
    }

    #endregion
}
