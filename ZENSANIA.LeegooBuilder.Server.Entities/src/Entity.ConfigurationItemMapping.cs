namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Data.Common;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    
    //[GeneratedCode("Devart Entity Developer", "")]
    public partial class Entity : DbContext
    {


        private void ConfigurationItemMapping(ModelBuilder modelBuilder) {
            var entity = modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationItem>();
            entity.ToTable("KONFIG_BASE", "dbo");
            entity.Property(x => x.ComponentID).HasColumnName("KONFIG_BASE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            entity.Property(x => x.LFDNR).HasColumnName("LFDNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            entity.Property(x => x.ParentID).HasColumnName("PAREN").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.Posi).HasColumnName("POSI").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.InternalProposalID).HasColumnName("KONFIG_BELEG_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.CatalogueID).HasColumnName("BGRNR").HasColumnType("nvarchar(25)").ValueGeneratedNever().HasMaxLength(25);
            entity.Property(x => x.TechnicalArea).HasColumnName("SACHBER").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.MaterialNumber).HasColumnName("STLMATNR").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            entity.Property(x => x.ConfiguratorVersionID).HasColumnName("FO_CONFIGURATOR_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.MasterStructureItemID).HasColumnName("STAMM_BAUKASTEN_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.InternalElementID).HasColumnName("STAMM_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.ElementID).HasColumnName("MATNR").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            entity.Property(x => x.PricePerPiece).HasColumnName("EPREIS").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.Quantity).HasColumnName("MENGE").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.DifferingQuantity).HasColumnName("AWMENGE").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.DifferingQuantitySource).HasColumnName("MENGEHERKUNFT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.DifferingQuantityReferenceID).HasColumnName("AWMENGE_LFDID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.TypeOfProcurement).HasColumnName("BESCHART").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.IsLongLeadItem).HasColumnName("LANGLAUF").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.OutputLevel).HasColumnName("AUSGLEV").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.TechnicalData).HasColumnName("NOTIZ").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            entity.Property(x => x.Origin).HasColumnName("SOURCED").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.WeightPerPiece).HasColumnName("EGEWICHT").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.TotalWeight).HasColumnName("VGEWICHT").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.TotalWeightPerPiece).HasColumnName("GGEWICHT").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.CostPerPiece).HasColumnName("KOSTEN").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.ItemNumber).HasColumnName("SSITEMNR").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            entity.Property(x => x.CostGroup).HasColumnName("MGKOSTENGRP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.BU01).HasColumnName("BU01").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            entity.Property(x => x.BU02).HasColumnName("BU02").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            entity.Property(x => x.GroupCharacteristics).HasColumnName("BOOLS").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            entity.Property(x => x.Aoselect).HasColumnName("AOSELECT").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);
            entity.Property(x => x.IsValid).HasColumnName("VALIDP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.PriceInfo).HasColumnName("PREISINFO").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            entity.Property(x => x.ProductPriceGroup).HasColumnName("PRODPRGRP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.IsExternalSupplyItem).HasColumnName("FREMDP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.CurBuy).HasColumnName("CURBUY").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
            entity.Property(x => x.CurSel).HasColumnName("CURSEL").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
            entity.Property(x => x.Deliver1).HasColumnName("DELIVER1").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.DeliverTyp1).HasColumnName("DELIVTYP1").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.Deliver2).HasColumnName("DELIVER2").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.DeliverTyp2).HasColumnName("DELIVTYP2").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.Department).HasColumnName("DEPARTMENT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.Incoterm).HasColumnName("INCOTERM").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.PricePeriod).HasColumnName("PREISPERIOD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.IncotermSourceLocation).HasColumnName("INCOTLOC").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.IncotermDestination).HasColumnName("INCOTOINC").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.IncotermDestinationLocation).HasColumnName("INCOTOLOC").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.Posno).HasColumnName("POSNO").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            entity.Property(x => x.ValueSources).HasColumnName("VALUESOURCES").HasColumnType("nvarchar(40)").ValueGeneratedNever().HasMaxLength(40);
            entity.Property(x => x.QuantityTotal).HasColumnName("MENGEAUFTR").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.Flags).HasColumnName("FLAGS").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            entity.Property(x => x.CalculationFactor).HasColumnName("VKFAK").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.Property(x => x.IsProtectedFromDeletion).HasColumnName("LOESCHSCHUTZ").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.IsPricingItem).HasColumnName("TENDER").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.CalculationResults).HasColumnName("CALCPO").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            entity.Property(x => x.ReferenceID).HasColumnName("GUIDREF").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.ConstructionType).HasColumnName("CONSTRTYPE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.HasSpecializedDescription).HasColumnName("BENIDFLAG").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            entity.Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            entity.Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entity.Property(x => x.IncoCountry).HasColumnName("INCOCTRY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.CalculationTextResults).HasColumnName("CALCPOTEXT").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            entity.Property(x => x.AoSelectValueSource).HasColumnName("AOSELECTSOURCE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.BoolsValueSource).HasColumnName("BOOLSSOURCE").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            entity.Property(x => x.HasMaterialData).HasColumnName("HASMATERIALDATA").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.Unit).HasColumnName("MEINHEIT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.ElementGroup).HasColumnName("MATART").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entity.Property(x => x.Switches).HasColumnName("SWITCHES").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            entity.Property(x => x.DeliveryTime).HasColumnName("LIEFERZEIT").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
            entity.HasKey(x => x.ComponentID);
        }
    }
}
