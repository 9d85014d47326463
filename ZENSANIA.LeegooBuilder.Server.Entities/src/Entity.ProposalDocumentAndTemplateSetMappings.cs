/*
 * Maps three entity classes (proposal documents, template sets and template set entries) to their
 * database tables through EF Core's fluent API, one private method per entity on the partial
 * DbContext. Each method picks the table, maps every property to its column with requiredness,
 * maximum length and value-generation settings, and then declares the primary key. All three share
 * the same four audit columns, whose names come from the RecDateName, ChgDateName, RecUserName and
 * ChgUserName members of the partial class.
 */
using System.Data.Common;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    #region Context

    public partial class Entity : DbContext
    {
        #region Mapping Methods

        /// <summary>
        /// Configure «ProposalDocument»-type
        /// </summary>
        /// <param name="modelBuilder">ModelBuilder instance</param>
        private void ProposalDocumentMapping(ModelBuilder modelBuilder)
        {
            // Table / View
            modelBuilder.Entity<ProposalDocument>().ToTable("KONFIG_DOC_BELEG");

            // Columns
            modelBuilder.Entity<ProposalDocument>().Property(x => x.ProposalDocumentID).HasColumnName("KONFIG_DOC_BELEG_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Required and never generated, so the caller must fill in the owning proposal's ID
            // before saving.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.ProposalID).HasColumnName("KONFIG_BELEG_ID").IsRequired().ValueGeneratedNever();
            // Marked required, so EF Core maps this to a non-nullable column; the 200 length limit
            // goes into the model and any generated schema.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Title).HasColumnName("TITLE").IsRequired().ValueGeneratedNever().HasMaxLength(200);
            // Allows up to 50 characters, unlike TemplateSet.Language, which is limited to 10.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Language).HasColumnName("LANGUAGE").ValueGeneratedNever().HasMaxLength(50);
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Language2).HasColumnName("LANGUAGE2").ValueGeneratedNever().HasMaxLength(50);
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Profile).HasColumnName("PROFILE").ValueGeneratedNever().HasMaxLength(50);
            // Origin and Category are required but have no default, so every insert must carry a
            // value for each.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Origin).HasColumnName("ORIGIN").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Category).HasColumnName("CATEGORY").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Extension).HasColumnName("EXT").ValueGeneratedNever().HasMaxLength(10);            
            modelBuilder.Entity<ProposalDocument>().Property(x => x.ParentID).HasColumnName("PARENT_ID").ValueGeneratedNever();
            modelBuilder.Entity<ProposalDocument>().Property(x => x.DocumentType).HasColumnName("DOCUMENTTYPE").ValueGeneratedNever();
            // Value generation is off, so EF Core writes the property's own value on insert; the
            // SQL default of 0 only applies to rows inserted by other means and to generated
            // schema.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.Switches).HasColumnName("SWITCHES").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            // Generated on add, so the database fills this UTC timestamp at insert, and it is
            // stored in the older datetime type rather than datetime2.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // Never generated, so EF Core sends whatever the application sets, on insert and on
            // update alike; nothing here refreshes it when a row changes.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
            // Neither user column has a default or is required, so they stay null unless the
            // application assigns them.
            modelBuilder.Entity<ProposalDocument>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<ProposalDocument>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();

            // The key is named by string, so it must match the property name exactly; renaming the
            // property without this string makes model building fail.
            modelBuilder.Entity<ProposalDocument>().HasKey("ProposalDocumentID");
        }

        /// <summary>
        /// Configure «TemplateSet»-type
        /// </summary>
        /// <param name="modelBuilder">ModelBuilder instance</param>
        private void TemplateSetMapping(ModelBuilder modelBuilder)
        {
            // Table / View
            modelBuilder.Entity<TemplateSet>().ToTable("STAMM_DOC_SET_HEADER");

            // Columns
            modelBuilder.Entity<TemplateSet>().Property(x => x.TemplateSetID).HasColumnName("STAMM_DOC_SET_HEADER_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Same title rule as ProposalDocument: required, at most 200 characters.
            modelBuilder.Entity<TemplateSet>().Property(x => x.Title).HasColumnName("TITLE").IsRequired().ValueGeneratedNever().HasMaxLength(200);
            modelBuilder.Entity<TemplateSet>().Property(x => x.Language).HasColumnName("LANGUAGE").ValueGeneratedNever().HasMaxLength(10);            
            // These three flags are required, and their text default of "false" is used only
            // outside EF Core inserts, since value generation is switched off.
            modelBuilder.Entity<TemplateSet>().Property(x => x.IsDisabled).HasColumnName("DISABLED").IsRequired().ValueGeneratedNever().HasDefaultValueSql("false");
            modelBuilder.Entity<TemplateSet>().Property(x => x.IsSubsequent).HasColumnName("SUBSEQUENT").IsRequired().ValueGeneratedNever().HasDefaultValueSql("false");
            modelBuilder.Entity<TemplateSet>().Property(x => x.HasSections).HasColumnName("SECTIONS").IsRequired().ValueGeneratedNever().HasDefaultValueSql("false");
            // DocumentType and DisplayCondition are optional and carry no length limit in this
            // mapping.
            modelBuilder.Entity<TemplateSet>().Property(x => x.DocumentType).HasColumnName("DOCUMENTTYPE").ValueGeneratedNever();
            modelBuilder.Entity<TemplateSet>().Property(x => x.DisplayCondition).HasColumnName("DISPLAY_CONDITION").ValueGeneratedNever();
            modelBuilder.Entity<TemplateSet>().Property(x => x.Switches).HasColumnName("SWITCHES").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            // Same audit pattern as ProposalDocument: the creation date is set by the server,
            // while the modification date and both user IDs come from the application.
            modelBuilder.Entity<TemplateSet>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<TemplateSet>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<TemplateSet>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<TemplateSet>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();

            // The key is declared by property name string, as in the other mappings.
            modelBuilder.Entity<TemplateSet>().HasKey("TemplateSetID");
        }

        /// <summary>
        /// Configure «TemplateSetEntry»-type
        /// </summary>
        /// <param name="modelBuilder">ModelBuilder instance</param>
        private void TemplateSetEntryMapping(ModelBuilder modelBuilder)
        {
            // Table / View
            modelBuilder.Entity<TemplateSetEntry>().ToTable("STAMM_DOC_SET_ENTRY");

            // Columns
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.TemplateSetEntryID).HasColumnName("STAMM_DOC_SET_ENTRY_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Uses the same column name as TemplateSet's key, tying an entry to its set by value;
            // no navigation or foreign key is configured in this method.
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.TemplateSetID).HasColumnName("STAMM_DOC_SET_HEADER_ID").IsRequired().ValueGeneratedNever();
            // Required reference to a template row in the STAMM_DOC_TEMPLATE_ID column.
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.TemplateID).HasColumnName("STAMM_DOC_TEMPLATE_ID").IsRequired().ValueGeneratedNever();
            // Optional, so null is allowed here.
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.ParentID).HasColumnName("PARENT_ID").ValueGeneratedNever();
            // Required; because value generation is off, EF Core always writes the property value,
            // and the SQL default of 0 applies only to other inserts.
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.Position).HasColumnName("POSITION").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<TemplateSetEntry>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();

            // The string must match the TemplateSetEntryID property name.
            modelBuilder.Entity<TemplateSetEntry>().HasKey("TemplateSetEntryID");
        }       

        #endregion
    }
    #endregion
}
