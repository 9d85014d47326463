/*
 * Maps three component-related entity types onto dbo tables in SQL Server for Entity Framework
 * Core: custom field definitions, per-component custom field values, and per-component variable
 * fields. Each method receives the same ModelBuilder and configures one type's table, column names
 * and types, and database-side defaults. All three types share the audit columns whose names come
 * from the RecDateName, ChgDateName, RecUserName and ChgUserName members of this partial class.
 * Two unique indexes in the schema constrain how many value rows and variable-field rows a
 * component can have.
 */
using Microsoft.EntityFrameworkCore;


namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity : Microsoft.EntityFrameworkCore.DbContext {

        #region Entity type Mapping Routine Methods

        /// <summary>
        /// Configures the definition of a custom field: its name, property name, data type, length,
        /// scale, unit and grouping, keyed by a database-generated GUID.
        /// </summary>
        private void ComponentCustomDefinitionItemMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) {
            // ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().ToTable("KONFIG_BASE_CUSTOMDEFINITION", "dbo");
            // Because of the SQL default, an entity inserted with an empty Guid key gets
            // newsequentialid() from the server, and EF reads the value back. A key set in code is
            // sent as is.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.ComponentCustomDefinitionID).HasColumnName("KONFIG_BASE_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // The max lengths here mirror the nvarchar sizes. EF Core does not check them before
            // saving, so a longer string fails at the database.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CustomFieldName).HasColumnName("FIELDNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
            // The description property is stored in the TERM_ID column, so any raw SQL on that
            // column reads or writes this property's text.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CustomFieldDescription).HasColumnName("TERM_ID").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CustomPropertyName).HasColumnName("PROPERTYNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CustomDataType).HasColumnName("DATATYPE").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            // Length, scale, sequence number and unit are plain int columns with no generation, so
            // they keep whatever the code assigns. Zero is stored when nothing is set.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CustomFieldLength).HasColumnName("FIELDLENGTH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.DataGroup).HasColumnName("DATAGRP").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            // The creation and modification dates both use getutcdate() only on insert. Nothing in
            // this mapping refreshes ModifyDate on update, so code that changes a row must set it.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // The creator and modifier IDs are never generated, so they stay as assigned. An unset
            // non-nullable Guid is saved as all zeros.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.SequentialNumber).HasColumnName("LFD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.CustomFieldScale).HasColumnName("FIELDSCALE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // Holds another definition's GUID as a plain column. This method configures no
            // relationship or foreign key for it.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.ElementCustomDefinitionID).HasColumnName("STAMM_BASE_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().Property(x => x.Unit).HasColumnName("UNIT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // The key is named by string, so renaming the ComponentCustomDefinitionID property
            // without updating this string fails when the model is built, not at compile time.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionItem>().HasKey(new[] { "ComponentCustomDefinitionID" });
        }

        /// <summary>
        /// Configures a stored value of a custom field for one component. Each row pairs a
        /// definition ID with a component ID and keeps the value as text.
        /// </summary>
        private void ComponentCustomDefinitionValueItemMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) {
            // ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().ToTable("KONFIG_BASE_CUSTOMVALUE", "dbo");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.ComponentCustomValuesItemID).HasColumnName("KONFIG_BASE_CUSTOMVALUE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Uses the same column name as the definition table's key, which is how a value is
            // tied to its definition. No navigation or cascade is configured here, so deleting a
            // definition does not remove its values through this mapping.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.ComponentCustomDefinitionID).HasColumnName("KONFIG_BASE_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.ComponentID).HasColumnName("KONFIG_BASE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            // Every value, whatever its definition's data type, is stored as nvarchar(max) text,
            // so readers must convert it using the definition's data type.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.StringValue).HasColumnName("CUSTOM_VALUE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            // As with definitions, both timestamps are filled only on insert by the database
            // default.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // Stored as an int with no default, so an unassigned value saves as zero.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().Property(x => x.ValueSource).HasColumnName("VALUESOURCE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // The key string must match the property name exactly.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().HasKey(new[] { "ComponentCustomValuesItemID" });
            // Allows at most one value row per definition and component. A second row with the
            // same pair makes SaveChanges throw a DbUpdateException from the database, so callers
            // must update the existing row instead.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentCustomDefinitionValueItem>().HasIndex(new[] { "ComponentCustomDefinitionID", "ComponentID", }).HasDatabaseName("UIX_KONFIG_BASE_CUSTOMVALUE_KBID_DEFID").IsUnique();
        }



        /// <summary>
        /// Configures variable-field data attached to a component, one row per component and field
        /// type, holding up to 4000 characters.
        /// </summary>
        private void ComponentVarFieldMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) {
            // ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentVarField
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().ToTable("KONFIG_BASEVARFIELD", "dbo");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.ComponentVarfieldID).HasColumnName("KONFIG_BASEVARFIELD_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.ComponentID).HasColumnName("KONFIG_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The field type is an int discriminator that, together with the component ID, forms
            // the unique index below.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.VarFieldType).HasColumnName("VARFIELD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // Unlike custom values, this data is capped at 4000 characters, and longer text is
            // rejected when saved.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.VarFieldData).HasColumnName("VARDATA").HasColumnType("nvarchar(4000)").ValueGeneratedNever().HasMaxLength(4000);
            // The timestamps follow the same insert-only default as the other two tables.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().HasKey(new[] { "ComponentVarfieldID" });
            // Unique across component and field type, so each component can hold only one entry of
            // a given type. Inserting a second one fails at the database rather than replacing the
            // first.
            modelBuilder.Entity<Common.DataTransferObjects.Entity.ComponentVarField>().HasIndex(new[] { "ComponentID", "VarFieldType", }).HasDatabaseName("IX_VARFIELD_KONFIG_BASE_ID").IsUnique();
        }

        #endregion

    }
}
