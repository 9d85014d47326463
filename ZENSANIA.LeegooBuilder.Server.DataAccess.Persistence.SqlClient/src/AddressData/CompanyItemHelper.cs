/*
 * Copies company rows from the database into CompanyItem fields in two ways. The first is a
 * declarative field-to-column map built with FieldMapBuilder and turned into an IRowMapper. The
 * second is hand-written extension methods that read each column by name through an
 * INullableReader. The "1" variants extend the base mapping with the CreatorName and ModifierName
 * columns. The DataRow overloads wrap the row in a NullableDataRowReader and delegate to the
 * reader overloads, so both entry points share one column list. Loading a company's representative
 * person is handed to the persons repository resolved from the startup info.
 */
using Sys=System;
using System.Data;
using System.Linq.Expressions;
using MapBuilder=ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;

using ZENSANIA.LeegooBuilder.Server.DataAccess;
using Microsoft.Practices.EnterpriseLibrary.Data;
// using MapRow=ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapRow;
using NullableReader=ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
    /// <summary>
    /// Static holder for extension methods on CompanyItem and factory methods for its row mappers;
    /// it keeps no state of its own.
    /// </summary>
    public static class CompanyItemHelper
    {
        /// <summary>
        /// Resolves IPersonsRepository through DataRepository using coreStartupInfo and passes the
        /// company to LoadRepresentativepersonOfCompany; what gets loaded and where it is stored is
        /// decided by that repository.
        /// </summary>
        public static void LoadRepresentativeperson(this CompanyItem company, ICoreStartupInfo coreStartupInfo)
        {
            Persistence.Data.DataRepository.Repository<IPersonsRepository>(coreStartupInfo).LoadRepresentativepersonOfCompany(company);
		}

		/// <summary>
		/// Starts from MapNoFields, so only the fields listed here are mapped, and returns the
		/// unbuilt context so callers can chain extra mappings before Build, as GetFullMap1 does.
		/// The columns match those read by FullMap(reader); a column added to one list and not the
		/// other makes the mapper and the hand-written path fill different fields.
		/// </summary>
		public static IFieldMapBuilderContext<CompanyItem> GetMapContext()
		{
			return FieldMapBuilder<CompanyItem>
				.MapNoFields()
				.Map(b => b._InternalCompanyID).ToColumn("STAMM_FIRMA_ID")
				.Map(b => b._CompanyID).ToColumn("FIRMAID")
				.Map(b => b._BusinessField).ToColumn("BUSIFIELD")
				.Map(b => b._CompanyType).ToColumn("FIRMAART")
				.Map(b => b._MatchCode).ToColumn("MATCHCODE")
				.Map(b => b._VATIdentificationNumber).ToColumn("EGUMSTID")
				.Map(b => b._CompanyTitle).ToColumn("FIRMATITEL")
				.Map(b => b._Name1).ToColumn("NAME1")
				.Map(b => b._Name2).ToColumn("NAME2")
				.Map(b => b._Name3).ToColumn("NAME3")
				.Map(b => b._Street1).ToColumn("STRASSE1")
				.Map(b => b._Street2).ToColumn("STRASSE2")
				.Map(b => b._PostOfficeBox).ToColumn("POSTFACH")
				.Map(b => b._Country).ToColumn("LAND")
				.Map(b => b._State).ToColumn("BUNDESLAND")
				.Map(b => b._ZipCode).ToColumn("PLZ")
				.Map(b => b._ZipCodeForPostOfficeBox).ToColumn("PFPLZ")
				.Map(b => b._Town).ToColumn("ORT")
				.Map(b => b._Telephone1).ToColumn("TEL1")
				.Map(b => b._Telephone2).ToColumn("TEL2")
				.Map(b => b._Fax).ToColumn("FAX")
				.Map(b => b._Note).ToColumn("NOTIZ")
				.Map(b => b._SalesRegion).ToColumn("VERTRBER")
				.Map(b => b._RepresentativeCompanyID).ToColumn("VERTRETER_FID")
				.Map(b => b._RepresentativePersonID).ToColumn("VERTRETER_KID")
				.Map(b => b._IsPassive).ToColumn("STATUS")
				.Map(b => b._Email).ToColumn("EMAIL")
				.Map(b => b._WebSite).ToColumn("WEBSITE")
				.Map(b => b._UserField1).ToColumn("F1")
				.Map(b => b._UserField2).ToColumn("F2")
				.Map(b => b._UserField3).ToColumn("F3")
				.Map(b => b._UserField4).ToColumn("F4")
				.Map(b => b._UserField5).ToColumn("F5")
				.Map(b => b._UserField6).ToColumn("F6")
				.Map(b => b._UserField7).ToColumn("F7")
				.Map(b => b._UserField8).ToColumn("F8")
				.Map(b => b._UserField9).ToColumn("F9")
				.Map(b => b._UserField10).ToColumn("F10")
				.Map(b => b._TargetCurrency).ToColumn("CURZIEL")
				.Map(b => b._Language).ToColumn("SPRACHE")
				.Map(b => b._CustomerPriceGroup).ToColumn("KUNDPRGRP")
				.Map(b => b._IsInterestedParty).ToColumn("INTERESSENTP")
				.Map(b => b._TermOfPayment).ToColumn("TCOND1")
				.Map(b => b._TermOfDelivery).ToColumn("TCOND2")
				.Map(b => b._TypeOfShipment).ToColumn("TCOND3")
				.Map(b => b._GroupCharacteristics).ToColumn("BOOLS")
				.Map(b => b._InstallationCountry).ToColumn("INSTALLCTRY")
				.Map(b => b._StreetNumber).ToColumn("STRASSENNR")
				.Map(b => b._Region).ToColumn("REGION")
				.Map(b => b._PostOfficeBoxDescription).ToColumn("POBOXTXT")
				.Map(b => b._UserField1U).ToColumn("F1_U")
				.Map(b => b._UserField2U).ToColumn("F2_U")
				.Map(b => b._UserField3U).ToColumn("F3_U")
				.Map(b => b._UserField4U).ToColumn("F4_U")
				.Map(b => b._UserField5U).ToColumn("F5_U")
				.Map(b => b._UserField6U).ToColumn("F6_U")
				.Map(b => b._UserField7U).ToColumn("F7_U")
				.Map(b => b._UserField8U).ToColumn("F8_U")
				.Map(b => b._UserField9U).ToColumn("F9_U")
				.Map(b => b._UserField10U).ToColumn("F10_U")
				.Map(b => b._CompanyTitleU).ToColumn("FIRMATITEL_U")
				.Map(b => b._TownU).ToColumn("ORT_U")
				.Map(b => b._Street1U).ToColumn("STRASSE1_U")
				.Map(b => b._Street2U).ToColumn("STRASSE2_U")
				.Map(b => b._Name1U).ToColumn("NAME1_U")
				.Map(b => b._Name2U).ToColumn("NAME2_U")
				.Map(b => b._Name3U).ToColumn("NAME3_U")
				.Map(b => b._PostOfficeBoxTownU).ToColumn("POSTORT_U")
				.Map(b => b._PostOfficeBoxTown).ToColumn("POSTORT")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._IncoCountry).ToColumn("INCOCTRY")
				.Map(b => b._IncoTerms).ToColumn("INCOTERMS")
				.Map(b => b._IncoLocation).ToColumn("INCOTLOC")
				.Map(b => b._IncoToLocation).ToColumn("INCOTOLOC")
				.Map(b => b._ShowIncoTerms).ToColumn("SHOWINCOTERMS")
				.Map(b => b._ParentCompanyID).ToColumn("PAREN")
				.Map(b => b._ExternalId).ToColumn("EXTERNALID")
				.Map(b => b._profileID).ToColumn("SYS_PROFILE_ID");
		}

		/// <summary>
		/// Builds the base context unchanged, so the resulting mapper does not fill _CreatorName or
		/// _ModifierName.
		/// </summary>
		public static IRowMapper<CompanyItem> GetFullMap()
		{
			return GetMapContext().Build();
		}
		/// <summary>
		/// Adds the CreatorName and ModifierName columns to a fresh base context before building;
		/// it is meant for result sets that carry those two columns alongside the company columns.
		/// </summary>
		public static IRowMapper<CompanyItem > GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}
		/// <summary>
		/// Maps this entity.
		/// </summary>
		public static void FullMap1(this CompanyItem entity, NullableReader.INullableReader reader)
		{
			// Fills every base field through FullMap first, then reads the two name columns that
			// only FullMap1 handles; FullMap does not touch the name fields, so they come solely
			// from these reads.
			entity.FullMap(reader);
			
			// Creator and modifier are held twice: as Guids from REC_USER and CHG_USER in FullMap,
			// and as names from these separate columns.
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this CompanyItem entity, global::System.Data.DataRow dataRow)
		{
			// Wraps the DataRow so that DataTable results go through the same reader-based code as
			// the other callers.
			entity.FullMap1(new NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this CompanyItem entity, global::System.Data.DataRow dataRow)
		{
			// Same wrapping as FullMap1(DataRow); any column change belongs in the reader overload
			// only.
			entity.FullMap(new NullableReader.NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Maps this entity.
		/// </summary>
		public static void FullMap (this CompanyItem entity, NullableReader.INullableReader reader)
		{
			// The key is read with GetGuid, the only non-nullable getter in this method, so every
			// row mapped here is expected to carry STAMM_FIRMA_ID; all other columns go through
			// the GetNullable getters.
			entity._InternalCompanyID = reader.GetGuid("STAMM_FIRMA_ID");
			
			entity._CompanyID = reader.GetNullableString("FIRMAID");
			entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
			entity._CompanyType = reader.GetNullableInt32("FIRMAART");
			entity._MatchCode = reader.GetNullableString("MATCHCODE");
			entity._VATIdentificationNumber = reader.GetNullableString("EGUMSTID");
			entity._CompanyTitle = reader.GetNullableString("FIRMATITEL");
			entity._Name1 = reader.GetNullableString("NAME1");
			entity._Name2 = reader.GetNullableString("NAME2");
			entity._Name3 = reader.GetNullableString("NAME3");
			entity._Street1 = reader.GetNullableString("STRASSE1");
			entity._Street2 = reader.GetNullableString("STRASSE2");
			entity._PostOfficeBox = reader.GetNullableString("POSTFACH");
			// Country, sales region, price group, payment, delivery and shipment conditions are
			// stored as integer codes, not as text.
			entity._Country = reader.GetNullableInt32("LAND");
			entity._State = reader.GetNullableString("BUNDESLAND");
			entity._ZipCode = reader.GetNullableString("PLZ");
			entity._ZipCodeForPostOfficeBox = reader.GetNullableString("PFPLZ");
			entity._Town = reader.GetNullableString("ORT");
			entity._Telephone1 = reader.GetNullableString("TEL1");
			entity._Telephone2 = reader.GetNullableString("TEL2");
			entity._Fax = reader.GetNullableString("FAX");
			entity._Note = reader.GetNullableString("NOTIZ");
			entity._SalesRegion = reader.GetNullableInt32("VERTRBER");
			// Representative company and person are referenced by Guid here; the person record
			// itself is loaded separately through LoadRepresentativeperson.
			entity._RepresentativeCompanyID = reader.GetNullableGuid("VERTRETER_FID");
			entity._RepresentativePersonID = reader.GetNullableGuid("VERTRETER_KID");
			// Flag-like values such as STATUS, INTERESSENTP and SHOWINCOTERMS are read as nullable
			// Int32, not as bool, so callers compare numbers.
			entity._IsPassive = reader.GetNullableInt32("STATUS");
			entity._Email = reader.GetNullableString("EMAIL");
			entity._WebSite = reader.GetNullableString("WEBSITE");
			entity._UserField1 = reader.GetNullableString("F1");
			entity._UserField2 = reader.GetNullableString("F2");
			entity._UserField3 = reader.GetNullableString("F3");
			entity._UserField4 = reader.GetNullableString("F4");
			entity._UserField5 = reader.GetNullableString("F5");
			entity._UserField6 = reader.GetNullableString("F6");
			entity._UserField7 = reader.GetNullableString("F7");
			entity._UserField8 = reader.GetNullableString("F8");
			entity._UserField9 = reader.GetNullableString("F9");
			entity._UserField10 = reader.GetNullableString("F10");
			entity._TargetCurrency = reader.GetNullableString("CURZIEL");
			entity._Language = reader.GetNullableString("SPRACHE");
			entity._CustomerPriceGroup = reader.GetNullableInt32("KUNDPRGRP");
			entity._IsInterestedParty = reader.GetNullableInt32("INTERESSENTP");
			entity._TermOfPayment = reader.GetNullableInt32("TCOND1");
			entity._TermOfDelivery = reader.GetNullableInt32("TCOND2");
			entity._TypeOfShipment = reader.GetNullableInt32("TCOND3");
			// BOOLS is read as a single string into _GroupCharacteristics; this method does not
			// split or parse it.
			entity._GroupCharacteristics = reader.GetNullableString("BOOLS");
			entity._InstallationCountry = reader.GetNullableInt32("INSTALLCTRY");
			entity._StreetNumber = reader.GetNullableString("STRASSENNR");
			entity._Region = reader.GetNullableInt32("REGION");
			// POBOXTXT is read with GetNullableInt32, so the field holds a number even though its
			// name sounds like text.
			entity._PostOfficeBoxDescription = reader.GetNullableInt32("POBOXTXT");
			// Each _U column is read into its own U field, independent of the plain column with
			// the same stem. For example, F1 fills _UserField1 and F1_U fills _UserField1U, so the
			// two fields of a pair can hold different values.
			entity._UserField1U = reader.GetNullableString("F1_U");
			entity._UserField2U = reader.GetNullableString("F2_U");
			entity._UserField3U = reader.GetNullableString("F3_U");
			entity._UserField4U = reader.GetNullableString("F4_U");
			entity._UserField5U = reader.GetNullableString("F5_U");
			entity._UserField6U = reader.GetNullableString("F6_U");
			entity._UserField7U = reader.GetNullableString("F7_U");
			entity._UserField8U = reader.GetNullableString("F8_U");
			entity._UserField9U = reader.GetNullableString("F9_U");
			entity._UserField10U = reader.GetNullableString("F10_U");
			entity._CompanyTitleU = reader.GetNullableString("FIRMATITEL_U");
			entity._TownU = reader.GetNullableString("ORT_U");
			entity._Street1U = reader.GetNullableString("STRASSE1_U");
			entity._Street2U = reader.GetNullableString("STRASSE2_U");
			entity._Name1U = reader.GetNullableString("NAME1_U");
			entity._Name2U = reader.GetNullableString("NAME2_U");
			entity._Name3U = reader.GetNullableString("NAME3_U");
			entity._PostOfficeBoxTownU = reader.GetNullableString("POSTORT_U");
			entity._PostOfficeBoxTown = reader.GetNullableString("POSTORT");
			// Audit columns: creation and change dates are nullable DateTime values, and the users
			// who made them are nullable Guids.
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			// The Inco columns are all integer values apart from the flag read below them, which
			// is also an Int32.
			entity._IncoCountry = reader.GetNullableInt32("INCOCTRY");
			entity._IncoTerms = reader.GetNullableInt32("INCOTERMS");
			entity._IncoLocation = reader.GetNullableInt32("INCOTLOC");
			entity._IncoToLocation = reader.GetNullableInt32("INCOTOLOC");
			entity._ShowIncoTerms = reader.GetNullableInt32("SHOWINCOTERMS");
			// The PAREN column fills _ParentCompanyID as a nullable Guid, so a company without a
			// parent simply has no value there.
			entity._ParentCompanyID = reader.GetNullableGuid("PAREN");
			entity._ExternalId = reader.GetNullableString("EXTERNALID");
			// SYS_PROFILE_ID is the last column and fills _profileID; a new column added after it
			// here also needs a matching Map call at the end of GetMapContext.
			entity._profileID = reader.GetNullableGuid("SYS_PROFILE_ID");
		}
    }
}
