/*
 * Maps the company class to the SQL Server table STAMM_FIRMA in schema dbo through EF Core's
 * fluent API, as one part of the partial Entity context. CompanyItemMapping receives the
 * ModelBuilder and configures every property explicitly: its column name, SQL type, length or
 * precision and how its value is generated. The first four audit column names come from the
 * context members RecDateName, ChgDateName, RecUserName and ChgUserName rather than from literals,
 * so the context and this mapping must agree on them. It ends by declaring the primary key and two
 * unique indexes, which SQL Server enforces when changes are saved.
 */
using Z.ExtensionMethods;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.Data.Common;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    #region Contexts

    /// <summary>
    /// Database context.
    /// </summary>
    public partial class Entity : DbContext
    {
        /// <summary>
        /// Configures the mapping of the company entity.
        /// </summary>
        /// <param name="modelBuilder">The model builder.</param>
        private void CompanyItemMapping(ModelBuilder modelBuilder)
        {
            // All later calls go through this one builder, so every column, key and index below is
            // attached to the same CompanyItem entity type.
            var entityBuilder = modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyItem>();
            // Property names are English while column names follow the table, so each property
            // needs an explicit HasColumnName; a property added to CompanyItem without one would
            // be mapped to a column named after the property.
            entityBuilder.ToTable("STAMM_FIRMA", "dbo");
            // The surrogate key is filled by the database: ValueGeneratedOnAdd plus the
            // newsequentialid() default lets EF Core leave the value to SQL Server on insert and
            // read the generated GUID back into the tracked entity.
            entityBuilder.Property(x => x.InternalCompanyID).HasColumnName("STAMM_FIRMA_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            entityBuilder.Property(x => x.CompanyID).HasColumnName("FIRMAID").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            // For these int columns HasPrecision(10, 0) only records int's range: its largest
            // value, 2147483647, has ten digits and no decimals. The explicit column type still
            // decides the SQL type.
            entityBuilder.Property(x => x.BusinessField).HasColumnName("BUSIFIELD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.CompanyType).HasColumnName("FIRMAART").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.MatchCode).HasColumnName("MATCHCODE").HasColumnType("nvarchar(40)").ValueGeneratedNever().HasMaxLength(40);
            entityBuilder.Property(x => x.VATIdentificationNumber).HasColumnName("EGUMSTID").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            entityBuilder.Property(x => x.CompanyTitle).HasColumnName("FIRMATITEL").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Name1).HasColumnName("NAME1").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Name2).HasColumnName("NAME2").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Name3).HasColumnName("NAME3").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Street1).HasColumnName("STRASSE1").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Street2).HasColumnName("STRASSE2").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.PostOfficeBox).HasColumnName("POSTFACH").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            // Country, like the other int-typed address fields here, is stored as a number and not
            // as text, so raw SQL filters on LAND must compare integers.
            entityBuilder.Property(x => x.Country).HasColumnName("LAND").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.State).HasColumnName("BUNDESLAND").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            entityBuilder.Property(x => x.ZipCode).HasColumnName("PLZ").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            entityBuilder.Property(x => x.ZipCodeForPostOfficeBox).HasColumnName("PFPLZ").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            entityBuilder.Property(x => x.Town).HasColumnName("ORT").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            entityBuilder.Property(x => x.Telephone1).HasColumnName("TEL1").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            entityBuilder.Property(x => x.Telephone2).HasColumnName("TEL2").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            entityBuilder.Property(x => x.Fax).HasColumnName("FAX").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            entityBuilder.Property(x => x.Note).HasColumnName("NOTIZ").HasColumnType("nvarchar(2000)").ValueGeneratedNever().HasMaxLength(2000);
            entityBuilder.Property(x => x.SalesRegion).HasColumnName("VERTRBER").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // Representative and parent references are plain uniqueidentifier columns; no
            // relationship is configured in this method, so EF Core adds no navigation or cascade
            // rule for them.
            entityBuilder.Property(x => x.RepresentativeCompanyID).HasColumnName("VERTRETER_FID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entityBuilder.Property(x => x.RepresentativePersonID).HasColumnName("VERTRETER_KID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The property and column names differ in meaning here: IsPassive is read from and
            // written to the int column STATUS, which matters for raw SQL or reports on the table.
            entityBuilder.Property(x => x.IsPassive).HasColumnName("STATUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.Email).HasColumnName("EMAIL").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.WebSite).HasColumnName("WEBSITE").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            // UserField1 through UserField10 map to F1 through F10, each limited to 150
            // characters.
            entityBuilder.Property(x => x.UserField1).HasColumnName("F1").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField2).HasColumnName("F2").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField3).HasColumnName("F3").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField4).HasColumnName("F4").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField5).HasColumnName("F5").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField6).HasColumnName("F6").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField7).HasColumnName("F7").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField8).HasColumnName("F8").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField9).HasColumnName("F9").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField10).HasColumnName("F10").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            // CURZIEL holds at most five characters, so any longer currency text is rejected by
            // the column.
            entityBuilder.Property(x => x.TargetCurrency).HasColumnName("CURZIEL").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
            entityBuilder.Property(x => x.Language).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
            entityBuilder.Property(x => x.CustomerPriceGroup).HasColumnName("KUNDPRGRP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // IsInterestedParty is stored as an int column, like IsPassive.
            entityBuilder.Property(x => x.IsInterestedParty).HasColumnName("INTERESSENTP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.TermOfPayment).HasColumnName("TCOND1").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.TermOfDelivery).HasColumnName("TCOND2").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.TypeOfShipment).HasColumnName("TCOND3").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // BOOLS is a text column of up to 20 characters.
            entityBuilder.Property(x => x.GroupCharacteristics).HasColumnName("BOOLS").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            entityBuilder.Property(x => x.InstallationCountry).HasColumnName("INSTALLCTRY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.StreetNumber).HasColumnName("STRASSENNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            entityBuilder.Property(x => x.Region).HasColumnName("REGION").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // Despite its name, PostOfficeBoxDescription maps to an int column, POBOXTXT, not to a
            // text column.
            entityBuilder.Property(x => x.PostOfficeBoxDescription).HasColumnName("POBOXTXT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // The _U columns repeat the lengths of their base columns, for example F1 and F1_U
            // both allow 150 characters and NAME1 and NAME1_U both allow 160, so a value that fits
            // one fits the other.
            entityBuilder.Property(x => x.UserField1U).HasColumnName("F1_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField2U).HasColumnName("F2_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField3U).HasColumnName("F3_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField4U).HasColumnName("F4_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField5U).HasColumnName("F5_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField6U).HasColumnName("F6_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField7U).HasColumnName("F7_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField8U).HasColumnName("F8_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField9U).HasColumnName("F9_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.UserField10U).HasColumnName("F10_U").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
            entityBuilder.Property(x => x.CompanyTitleU).HasColumnName("FIRMATITEL_U").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.TownU).HasColumnName("ORT_U").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            entityBuilder.Property(x => x.Street1U).HasColumnName("STRASSE1_U").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Street2U).HasColumnName("STRASSE2_U").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Name1U).HasColumnName("NAME1_U").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Name2U).HasColumnName("NAME2_U").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.Name3U).HasColumnName("NAME3_U").HasColumnType("nvarchar(160)").ValueGeneratedNever().HasMaxLength(160);
            entityBuilder.Property(x => x.PostOfficeBoxTownU).HasColumnName("POSTORT_U").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            entityBuilder.Property(x => x.PostOfficeBoxTown).HasColumnName("POSTORT").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            // The four Inco fields and ShowIncoTerms are all int columns with the same ten-digit
            // precision as the other numeric fields.
            entityBuilder.Property(x => x.IncoCountry).HasColumnName("INCOCTRY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.IncoTerms).HasColumnName("INCOTERMS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.IncoLocation).HasColumnName("INCOTLOC").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.IncoToLocation).HasColumnName("INCOTOLOC").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            entityBuilder.Property(x => x.ShowIncoTerms).HasColumnName("SHOWINCOTERMS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // The parent company reference is stored in the column PAREN.
            entityBuilder.Property(x => x.ParentCompanyID).HasColumnName("PAREN").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entityBuilder.Property(x => x.ExternalID).HasColumnName("EXTERNALID").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
            // ValueGeneratedOnAdd with getutcdate() lets the server stamp the creation time in UTC
            // on insert. The datetime type stores time only to about 3.33 milliseconds, so values
            // read back can differ slightly from a .NET DateTime that was set.
            entityBuilder.Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // ModifyDate is generated only on insert; an update does not refresh it, so code that
            // changes a company must set it itself or the column keeps its insert time.
            entityBuilder.Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // Creator and modifier IDs are never generated, so the saving code must supply them on
            // insert and update.
            entityBuilder.Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            entityBuilder.Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // ProfileID maps to SYS_PROFILE_ID and is never generated, so it is stored only as
            // supplied by the caller.
            entityBuilder.Property(x => x.ProfileID).HasColumnName("SYS_PROFILE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            
            // The key is the server-generated GUID, not CompanyID, so CompanyID can be changed
            // without touching the key while the unique index below still prevents duplicates.
            entityBuilder.HasKey(x => x.InternalCompanyID); // PK

            // A second company with the same CompanyID makes SaveChanges throw a DbUpdateException
            // raised by the unique index violation.
            entityBuilder.HasIndex(x => x.CompanyID).IsUnique(); // Unique index
            // ExternalID must be unique in the same way as CompanyID, subject to the NULL
            // filtering described above.
            entityBuilder.HasIndex(x => x.ExternalID).IsUnique(); // Unique index
        }
    }

    #endregion
}
