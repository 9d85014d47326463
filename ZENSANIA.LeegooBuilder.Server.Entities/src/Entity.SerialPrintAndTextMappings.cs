/*
 * Maps three entity classes to SQL Server tables for Entity Framework Core: serial print
 * definitions, texts attached to components, and texts attached to elements. Each mapping method
 * works on the ModelBuilder passed in and sets the table name, column names, required flags, value
 * generation, length limits, SQL defaults and primary key for one class. The audit columns take
 * their names from RecDateName, ChgDateName, RecUserName and ChgUserName, so all three tables
 * share one audit-column naming scheme. The methods touch separate entity types, so the order in
 * which they are called does not matter, but they must run while the model is being built.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	// * LeegooBuilder.Entities Entity namespace

	public partial class Entity: DbContext
	{
	
		#region [ Mapping functions ]

        /// <summary>
        /// Configures SerialPrint against STAMM_DOC_SERIAL; every statement re-fetches the same
        /// entity builder, so each line adds to one shared configuration.
        /// </summary>
        private void SerialPrintMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().ToTable("STAMM_DOC_SERIAL");
            // The key is a uniqueidentifier that SQL Server fills through newsequentialid() on
            // insert, and EF reads the generated value back into SerialPrintID after SaveChanges.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.SerialPrintID).HasColumnName("STAMM_DOC_SERIAL_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // IsRequired makes TITLE NOT NULL, and HasMaxLength(200) sizes the column and bounds
            // what EF validation and migrations allow.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.Title).HasColumnName("TITLE").IsRequired().ValueGeneratedNever().HasMaxLength(200);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.Description).HasColumnName("DESCRIPTION").ValueGeneratedNever().HasMaxLength(500);
            // The default SQL "1" applies only when the INSERT leaves KIND out; EF still sends the
            // property value itself, because the property is marked as never generated.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.Kind).HasColumnName("KIND").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.EntryPoint).HasColumnName("ENTRY_POINT").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.OutputCondition).HasColumnName("OUTPUT_CONDITION").ValueGeneratedNever();
            // SWITCHES defaults to 0 in the column definition, so rows inserted outside EF without
            // this column still satisfy its NOT NULL constraint.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.Switches).HasColumnName("SWITCHES").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            // Generated on add: if CreateDate still holds its CLR default at insert, EF leaves the
            // column out, getutcdate() stamps the UTC time, and EF reads that value back.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // Unlike CreateDate, ModifyDate is never generated, so EF writes whatever the property
            // holds on insert and update; the getutcdate() default only serves inserts made
            // outside EF.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
            // Creator and modifier columns are optional and have no default, so an unset value is
            // stored as-is.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.ComponentFilter).HasColumnName("COMPONENT_FILTER").ValueGeneratedNever();
            // New serial prints fall back to text type 1 in the database when DEFAULT_TEXTTYPE is
            // omitted from an INSERT.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().Property(x => x.DefaultTextType).HasColumnName("DEFAULT_TEXTTYPE").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");

            // * Primary Key

            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint>().HasKey("SerialPrintID");
        }

        /// <summary>
        /// Configures ComponentText against KONFIG_DOC_BASE, one row per text of a component, told
        /// apart by LANGUAGE and TEXT_TYPE.
        /// </summary>
        private void ComponentTextMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().ToTable("KONFIG_DOC_BASE");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.ComponentTextID).HasColumnName("KONFIG_DOC_BASE_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // KONFIG_BASE_ID holds the owning component's ID; only the column is mapped here, and
            // no relationship or foreign key is declared in this method.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.ComponentID).HasColumnName("KONFIG_BASE_ID").IsRequired().ValueGeneratedNever();
            // LANGUAGE is capped at 50 characters for component texts.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.Language).HasColumnName("LANGUAGE").IsRequired().ValueGeneratedNever().HasMaxLength(50);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.TextType).HasColumnName("TEXT_TYPE").IsRequired().ValueGeneratedNever();
            // STATUS is optional and has no default, so it stays null unless the caller sets it.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.Status).HasColumnName("STATUS").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
            // The default is written as a quoted SQL string literal, so the column default is the
            // text .docx, within the 10-character limit on EXT.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().Property(x => x.Extension).HasColumnName("EXT").IsRequired().ValueGeneratedNever().HasMaxLength(10).HasDefaultValueSql("'.docx'");

            // * Primary Key

            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText>().HasKey("ComponentTextID");
        }

        /// <summary>
        /// Configures ElementText against STAMM_DOC_BASE; it mirrors the component-text mapping and
        /// adds indexing, translation and switch columns.
        /// </summary>
        private void ElementTextMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().ToTable("STAMM_DOC_BASE");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.ElementTextID).HasColumnName("STAMM_DOC_BASE_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // STAMM_BASE_ID carries the owning element's ID as a plain required column.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.ElementID).HasColumnName("STAMM_BASE_ID").IsRequired().ValueGeneratedNever();
            // No length limit is set on LANGUAGE here, in contrast with the 50-character cap on
            // the component-text table.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.Language).HasColumnName("LANGUAGE").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.TextType).HasColumnName("TEXT_TYPE").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.Status).HasColumnName("STATUS").ValueGeneratedNever();
            // The Index property is stored in TEXT_INDEX.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.Index).HasColumnName("TEXT_INDEX").ValueGeneratedNever();
            // TRANSLATE_DATE and TRANSLATOR are optional, so an untranslated text can leave both
            // null.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.TranslateDate).HasColumnName("TRANSLATE_DATE").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.TranslatorID).HasColumnName("TRANSLATOR").ValueGeneratedNever();
            // SWITCHES gets the same 0 default as in the serial print table.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.Switches).HasColumnName("SWITCHES").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
            // EXT uses the same .docx default and 10-character limit as in the component-text
            // table.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().Property(x => x.Extension).HasColumnName("EXT").IsRequired().ValueGeneratedNever().HasMaxLength(10).HasDefaultValueSql("'.docx'");

            // * Primary Key

            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText>().HasKey("ElementTextID");
        }
		#endregion
	}
}
