namespace ZENSANIA.LeegooBuilder.Server.Entities
{
  /// <summary>Represents the entity context</summary>
  //[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
  public partial class Entity : Microsoft.EntityFrameworkCore.DbContext
  {
    /// <summary>Configures the specific entities ("ElementMapping" entity mapping)</summary>
    /// <param name="modelBuilder">Provides a simple API surface for configuring a Microsoft.EntityFrameworkCore.Metadata.IMutableModel that defines the shape of entities, the relationships between them, and how they map to the database.</param>
    private void ElementMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
    {
      // Table mapping
      Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions.ToTable(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>(), "STAMM_BASE", "dbo");

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasDefaultValueSql<System.Guid>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Guid>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Guid>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.InternalElementID), "STAMM_BASE_ID"), "uniqueidentifier").IsRequired().ValueGeneratedOnAdd(), "newsequentialid()");

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.LFDNR), "LFDNR"), "nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ProductGroupID), "STAMM_PRODGRP_ID"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ElementID), "MATNR"), "nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.CatalogueID), "BGRNR"), "nvarchar(25)").ValueGeneratedNever().HasMaxLength(25);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ElementGroup), "MATART"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.BusinessField), "BUSIFIELD"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.TypeOfProcurement), "BESCHART"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.Unit), "MEINHEIT"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ElementType), "TYPFLAG"), "nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.StructureTypeOfElement), "GLIEDERP"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsLongLeadItem), "LANGLAUF"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.OutputLevel), "AUSGLEV"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsPricedItem), "GEPREIST"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.TechnicalData), "NOTIZ"), "nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.InternalClassificationID), "STAMM_CLASSIFICATION_ID"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.TechnicalArea), "SACHBER"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.MaterialNumber), "STLMATNR"), "nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.DrawingNumber), "ZEICHNGNR"), "nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ConfiguratorVersionID), "FO_CONFIGURATOR_ID"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.MasterStructureID), "STAMM_BAUKASTENKP_ID"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - float
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<double>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<double>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.DeliveryTime), "LIEFERZEIT"), "float").ValueGeneratedNever().HasPrecision(53);

      // Primitive properties mapping - float
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<double>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<double>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.WeightPerPiece), "GEWICHT"), "float").ValueGeneratedNever().HasPrecision(53);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.DifferingQuantitySource), "MENGEHERKUNFT"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.GroupCharacteristics), "BOOLS"), "nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ProductPriceGroup), "PRODPRGRP"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ParentInternalElementID), "PAREN"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsExternalSupply), "FREMDP"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.DeliverID), "STAMM_FIRMA_ID"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.Department), "DEPARTMENT"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsFixed), "FIX"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.LockedByUserID), "STATUSLK"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ScriptID), "SCRIPTID"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasDefaultValueSql(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.Flags), "FLAGS"), "nvarchar(20)").ValueGeneratedNever().HasMaxLength(20), "'000000000000'");

      // Primitive properties mapping - nvarchar
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<string>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<string>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ReferenceTextInternalElementID), "REFERENZTEXT"), "nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsEntryPoint), "ENTRYPOINT"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsHiddenInNavigator), "HIDEINNAVIGATOR"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.PriceFamily), "PRICEFAMILY"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.LoadAlwaysInEntryPointDialog), "CELOADALWAYS"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsServiceElement), "SERVICEELEMENT"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ServiceInternalElementID), "SERVICEID"), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ConstructionType), "CONSTRTYPE"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - datetime -> DateTime?
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasDefaultValueSql(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.DateTime>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.DateTime>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.CreateDate), RecDateName), "datetime").ValueGeneratedOnAdd(), "getutcdate()");

      // Primitive properties mapping - datetime -> DateTime?
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasDefaultValueSql(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.DateTime>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.DateTime>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ModifyDate), ChgDateName), "datetime").ValueGeneratedOnAdd(), "getutcdate()");

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.CreatorID), RecUserName), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.ModifierID), ChgUserName), "uniqueidentifier").ValueGeneratedNever();

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsFreeItem), "FREEITEM"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.IsSumItem), "SUMITEM"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - int
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<int>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<int>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.CostGroup), "MGKOSTENGRP"), "int").ValueGeneratedNever().HasPrecision(10, 0);

      // Primitive properties mapping - uniqueidentifier
      Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnType<System.Nullable<System.Guid>>(Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions.HasColumnName<System.Nullable<System.Guid>>(modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().Property(x => x.MasterElementID), "ALTERNATIVEREF"), "uniqueidentifier").ValueGeneratedNever();

      // Primary key mapping
      modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().HasKey(new[] { "InternalElementID" }); 
      
      // Index mapping
      modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element>().HasIndex(new[] { "ElementID" }).IsUnique(); 
    }
  }
}
