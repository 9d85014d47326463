/*
 * Loads proposal database rows into Proposal objects in two ways: a declarative field map that is
 * built into an IRowMapper, and extension methods that copy each column by hand from an
 * INullableReader or a DataRow. Both routes bind the same columns to the same fields. Both end by
 * passing the entity to CoreCompressionUtils.GetFileData and storing the result in _FileData, so
 * the raw FILEDATA bytes are never the final value. The "1" variants also read CreatorName and
 * ModifierName, so their result sets must contain those columns. LoadConfiguration is separate: it
 * hands an already loaded proposal to the configuration repository.
 */
using System;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Z.ExtensionMethods;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
    public static class ProposalHelper
    {
        /// <summary>
        /// Extension method that resolves IConfigurationRepository through DataRepository using the
        /// given startup info and passes this proposal to LoadConfigurationToProposal. Whatever
        /// that repository loads is applied to this same instance; nothing is returned.
        /// </summary>
        public static void LoadConfiguration(this Proposal proposal, ICoreStartupInfo coreStartupInfo)
        {
            DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.IConfigurationRepository>(coreStartupInfo).LoadConfigurationToProposal(proposal);
        }

        #region Map

        /// <summary>
        /// Returns the mapping context before it is built, so callers can add more column bindings
        /// first, as GetFullMap1 does. Each call runs the whole chain again from MapNoFields, so
        /// bindings added by one caller are not part of the chain that another call starts.
        /// </summary>
        public static IFieldMapBuilderContext<Proposal> GetMapContext()
        {
            // MapNoFields starts from an empty map, so only the fields listed below are bound.
            // Each Map/ToColumn pair binds one Proposal field to a column name that must match the
            // result set exactly. Any field added to Proposal needs a pair here and a matching
            // line in FullMap.
            var mapContext = FieldMapBuilder<Proposal>
            .MapNoFields()
            .Map(p => p._InternalProposalID)
                .ToColumn("KONFIG_BELEG_ID")
            .Map(p => p._LFDNR)
                .ToColumn("LFDNR")
            .Map(p => p._ProposalID)
                .ToColumn("BELEGID")
            .Map(p => p._ProjectID)
                .ToColumn("KONFIG_PROJEKT_ID")
            .Map(p => p._ProposalType)
                .ToColumn("BELEGART")
            .Map(p => p._ProposalIDOrigin)
                .ToColumn("BELEGIDURS")
            .Map(p => p._OrderVolumePercent)
                .ToColumn("AUFTRPROGPRZ")
            .Map(p => p._OrderVolume)
                .ToColumn("AUFTRPROGVOL")
            .Map(p => p._OrderProbability)
                .ToColumn("AUFTRPROGWAR")
            .Map(p => p._OrderVolumeCurrency)
                .ToColumn("AUFTTRPROGCUR")
            .Map(p => p._OrderDateForecast)
                .ToColumn("FCARDATU")
            .Map(p => p._StatusFixed)
                .ToColumn("STATUSFIXED")
            .Map(p => p._StatusBA)
                .ToColumn("STATUSBA")
            .Map(p => p._StatusGK)
                .ToColumn("STATUSGK")
            .Map(p => p._StatusLK)
                .ToColumn("STATUSLK")
            .Map(p => p._Validity)
                .ToColumn("VALIDKENN")
            .Map(p => p._Owner1ID)
                .ToColumn("BEARBEITER")
            .Map(p => p._Company1ID)
                .ToColumn("STAMM_FIRMA_ID1")
            .Map(p => p._Person1ID)
                .ToColumn("STAMM_KONTAKT_ID1")
            .Map(p => p._Company2ID)
                .ToColumn("STAMM_FIRMA_ID2")
            .Map(p => p._Person2ID)
                .ToColumn("STAMM_KONTAKT_ID2")
            .Map(p => p._Company3ID)
                .ToColumn("STAMM_FIRMA_ID3")
            .Map(p => p._Person3ID)
                .ToColumn("STAMM_KONTAKT_ID3")
            .Map(p => p._Role3)
                .ToColumn("ROLLE3")
            .Map(p => p._Company4ID)
                .ToColumn("STAMM_FIRMA_ID4")
            .Map(p => p._Person4ID)
                .ToColumn("STAMM_KONTAKT_ID4")
            .Map(p => p._Role4)
                .ToColumn("ROLLE4")
            .Map(p => p._CreationDate)
                .ToColumn("ERSTDATUM")
            .Map(p => p._InquiryDate)
                .ToColumn("ANFRDATUM")
            .Map(p => p._ResubmissionDate)
                .ToColumn("WVDATUM")
            .Map(p => p._CommitmentDate)
                .ToColumn("BFDATUM")
            .Map(p => p._CustomerDeliveryDateInfo)
                .ToColumn("LIEFDATU")
            .Map(p => p._ReferenceDate)
                .ToColumn("REFDATUM")
            .Map(p => p._ReleaseDate)
                .ToColumn("FREIGDATUM")
            .Map(p => p._BasicCurrency)
                .ToColumn("CURBASIS")
            .Map(p => p._TargetCurrency)
                .ToColumn("CURZIEL")
            .Map(p => p._ExchangeRate)
                .ToColumn("KURS")
            .Map(p => p._Title)
                .ToColumn("NOTIZ")
            .Map(p => p._ProductCode)
                .ToColumn("PRODCODE")
            .Map(p => p._VariantCode)
                .ToColumn("VARICODE")
            .Map(p => p._BusinessField)
                .ToColumn("BUSIFIELD")
            .Map(p => p._ProposalBoolString)
                .ToColumn("BOOLS")
            .Map(p => p._OrderNumber)
                .ToColumn("ORDERNO")
            .Map(p => p._Language1)
                .ToColumn("SPRACHE")
            .Map(p => p._CommissionNumber)
                .ToColumn("COMMISNO")
            .Map(p => p._Owner2ID)
                .ToColumn("BEARBEITER2")
            .Map(p => p._Owner3ID)
                .ToColumn("BEARBEITER3")
            .Map(p => p._OrderDate)
                .ToColumn("ORDERDATU")
            .Map(p => p._CustomerDeliveryDate)
                .ToColumn("LIEFDATUKU")
            .Map(p => p._ProposalIDMainNumber)
                .ToColumn("BELHN")
            .Map(p => p._ProposalIDIndexNumber)
                .ToColumn("BELNN")
            .Map(p => p._PersonSignature2ID)
                .ToColumn("STAMM_KONTAKT_ID11")
            .Map(p => p._Product)
                .ToColumn("PRODUCT")
            .Map(p => p._Probability)
                .ToColumn("PROBABILITY")
            .Map(p => p._OrderAward)
                .ToColumn("ORDERAWARD")
            .Map(p => p._PersonSignature1ID)
                .ToColumn("STAMM_KONTAKT_ID10")
            .Map(p => p._InstallationCountry)
                .ToColumn("INSTALLCTRY")
            .Map(p => p._IsTechnicalReleased)
                .ToColumn("TECHNIKFREIGABE")
            .Map(p => p._Language2)
                .ToColumn("SPRACHE2")
            .Map(p => p._ArchiveStatus)
                .ToColumn("ARCHIVE")
            .Map(p => p._HasConcurrentEngineering)
                .ToColumn("CONCURRENT")
            .Map(p => p._TravelModeLockID)
                .ToColumn("TMLOCKID")
            .Map(p => p._IsLockedByTravelMode)
                .ToColumn("TMLOCKED")
            .Map(p => p._RepresentativePersonID)
                .ToColumn("VERTRETER_KID")
            .Map(p => p._RepresentativeCompanyID)
                .ToColumn("VERTRETER_FID")
            .Map(p => p._CopyProcessUserID)
                .ToColumn("COPYPROCESSUSERID")
            .Map(p => p._CopyProcessDate)
                .ToColumn("COPYPROCESSDATE")
            .Map(p => p._CopyProcessKind)
                .ToColumn("COPYPROCESSKIND")
            .Map(p => p._FileData)
                .ToColumn("FILEDATA")
            .Map(p => p._CopyProcessEntity)
                .ToColumn("COPYPROCESSENTITY")           
            .Map(p => p._HasPricingRequirementInheritance)
                .ToColumn("AODISCOUNT")
            .Map(p => p._CreateDate)
                .ToColumn("REC_DATE")
            .Map(p => p._ModifyDate)
                .ToColumn("CHG_DATE")
            .Map(p => p._Creator)
                .ToColumn("REC_USER")
            .Map(p => p._Modifier)
                .ToColumn("CHG_USER")
            .Map(p => p._IncoCountry)
                .ToColumn("INCOCTRY")
            .Map(p => p._IncoTerms)
                .ToColumn("INCOTERMS")
            .Map(p => p._IncoToLocation)
                .ToColumn("INCOTOLOC")
            .Map(p => p._BasicIncoTerms)
                .ToColumn("INCOTERMSBASE")
            .Map(p => p._BasicIncoToLocation)
                .ToColumn("INCOTOLOCBASE")
            .Map(p => p._ShowIncoTerms)
                .ToColumn("SHOWINCOTERMS")
            .Map(p => p._ComponentCount)
                .ToColumn("COMPONENTCOUNT")
            .Map(p => p._ProposalIDTrackNumber)
                .ToColumn("BELTN")
            .Map(p => p._Compressed)
                .ToColumn("COMPRESSED")
            .Map(p => p._ExternalId)
                .ToColumn("EXTERNALID")
            .Map(p => p._ValueSources)
                .ToColumn("VALUESOURCES")      
            .Map(p => p._profileID)
                .ToColumn("SYS_PROFILE_ID")            
            .Map(p => p._SwitchesInt)
                .ToColumn("SWITCHES");            

            // Must run after the chain, because it overrides the plain FILEDATA binding made just
            // above.
            AfterGetMapContext(mapContext);

            return mapContext;
        }

        /// <summary>
        /// Swaps the direct FILEDATA-to-_FileData binding for a computed one, so this route
        /// produces the same _FileData as AfterFullMap does on the reader route.
        /// </summary>
        static void AfterGetMapContext(IFieldMapBuilderContext<Proposal> mapContext)
        {
            // Removes the column binding first, so the function binding on the next line is the
            // one left for _FileData.
            mapContext.DoNotMap(p => p._FileData);
            // GetFileData takes the Proposal itself rather than a column value.
            mapContext.Map(p => p._FileData).WithFunc(CoreCompressionUtils.GetFileData);
        }

        /// <summary>
        /// Builds only the base columns. Use it for queries that do not return CreatorName and
        /// ModifierName.
        /// </summary>
        public static IRowMapper<Proposal> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Adds two name columns to the base context before building. Queries that use this mapper
        /// must return columns named exactly CreatorName and ModifierName, alongside all the base
        /// columns.
        /// </summary>
        public static IRowMapper<Proposal> GetFullMap1()
        {
            var mapContext = GetMapContext()
            .Map(p => p._CreatorName)
                .ToColumn("CreatorName")
            .Map(p => p._ModifierName)
                .ToColumn("ModifierName")

            ;

            return mapContext.Build();
        }
        #endregion

        #region Full Map for Single Table Alone
        /// <summary>
        /// Runs the full base mapping first, including the FILEDATA post-step. It then reads the
        /// two name columns as nullable strings, so a NULL name stays null.
        /// </summary>
        public static void FullMap1(
            this Proposal entity,
            INullableReader reader)
        {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Wraps the row in NullableDataRowReader and delegates, so the DataRow and reader inputs
        /// share one code path.
        /// </summary>
        public static void FullMap1(
            this Proposal entity,
            DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }
        #endregion

        #region Map Extension methods

        /// <summary>
        /// Wraps the DataRow in a NullableDataRowReader so that row input takes the same per-column
        /// path as reader input.
        /// </summary>
        public static void FullMap(
            this Proposal entity,
            DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Copies each column by name into the matching field. Nearly every read uses a
        /// GetNullable* call, so a database NULL becomes a null field. The two exceptions are
        /// KONFIG_BELEG_ID and SWITCHES, which use non-nullable getters. The column names and the
        /// types read here must stay in step with GetMapContext.
        /// </summary>
        public static void FullMap(
            this Proposal entity,
            INullableReader reader)
        {

            // The proposal key is read with the non-nullable GetGuid, unlike the other Guid
            // columns.
            entity._InternalProposalID = reader.GetGuid("KONFIG_BELEG_ID");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._ProposalID = reader.GetNullableString("BELEGID");
            entity._ProjectID = reader.GetNullableGuid("KONFIG_PROJEKT_ID");
            entity._ProposalType = reader.GetNullableInt32("BELEGART");
            entity._ProposalIDOrigin = reader.GetNullableString("BELEGIDURS");
            entity._OrderVolumePercent = reader.GetNullableDouble("AUFTRPROGPRZ");
            entity._OrderVolume = reader.GetNullableDouble("AUFTRPROGVOL");
            entity._OrderProbability = reader.GetNullableDouble("AUFTRPROGWAR");
            entity._OrderVolumeCurrency = reader.GetNullableString("AUFTTRPROGCUR");
            entity._OrderDateForecast = reader.GetNullableDateTime("FCARDATU");
            entity._StatusFixed = reader.GetNullableInt32("STATUSFIXED");
            entity._StatusBA = reader.GetNullableInt32("STATUSBA");
            entity._StatusGK = reader.GetNullableInt32("STATUSGK");
            // STATUSLK is read as a nullable Guid, while the other STATUS columns are read as
            // Int32. The getter must match the column's stored type.
            entity._StatusLK = reader.GetNullableGuid("STATUSLK");
            entity._Validity = reader.GetNullableString("VALIDKENN");
            entity._Owner1ID = reader.GetNullableGuid("BEARBEITER");
            entity._Company1ID = reader.GetNullableGuid("STAMM_FIRMA_ID1");
            entity._Person1ID = reader.GetNullableGuid("STAMM_KONTAKT_ID1");
            entity._Company2ID = reader.GetNullableGuid("STAMM_FIRMA_ID2");
            entity._Person2ID = reader.GetNullableGuid("STAMM_KONTAKT_ID2");
            entity._Company3ID = reader.GetNullableGuid("STAMM_FIRMA_ID3");
            entity._Person3ID = reader.GetNullableGuid("STAMM_KONTAKT_ID3");
            entity._Role3 = reader.GetNullableInt32("ROLLE3");
            entity._Company4ID = reader.GetNullableGuid("STAMM_FIRMA_ID4");
            entity._Person4ID = reader.GetNullableGuid("STAMM_KONTAKT_ID4");
            entity._Role4 = reader.GetNullableInt32("ROLLE4");
            entity._CreationDate = reader.GetNullableDateTime("ERSTDATUM");
            entity._InquiryDate = reader.GetNullableDateTime("ANFRDATUM");
            entity._ResubmissionDate = reader.GetNullableDateTime("WVDATUM");
            entity._CommitmentDate = reader.GetNullableDateTime("BFDATUM");
            // LIEFDATU is read as a string, while LIEFDATUKU below is read as a DateTime. The two
            // columns hold different types even though their names are alike.
            entity._CustomerDeliveryDateInfo = reader.GetNullableString("LIEFDATU");
            entity._ReferenceDate = reader.GetNullableDateTime("REFDATUM");
            entity._ReleaseDate = reader.GetNullableDateTime("FREIGDATUM");
            entity._BasicCurrency = reader.GetNullableString("CURBASIS");
            entity._TargetCurrency = reader.GetNullableString("CURZIEL");
            entity._ExchangeRate = reader.GetNullableDouble("KURS");
            entity._Title = reader.GetNullableString("NOTIZ");
            entity._ProductCode = reader.GetNullableString("PRODCODE");
            entity._VariantCode = reader.GetNullableString("VARICODE");
            entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
            entity._ProposalBoolString = reader.GetNullableString("BOOLS");
            entity._OrderNumber = reader.GetNullableString("ORDERNO");
            entity._Language1 = reader.GetNullableString("SPRACHE");
            entity._CommissionNumber = reader.GetNullableString("COMMISNO");
            entity._Owner2ID = reader.GetNullableGuid("BEARBEITER2");
            entity._Owner3ID = reader.GetNullableGuid("BEARBEITER3");
            entity._OrderDate = reader.GetNullableDateTime("ORDERDATU");
            entity._CustomerDeliveryDate = reader.GetNullableDateTime("LIEFDATUKU");
            entity._ProposalIDMainNumber = reader.GetNullableString("BELHN");
            entity._ProposalIDIndexNumber = reader.GetNullableString("BELNN");
            entity._PersonSignature2ID = reader.GetNullableGuid("STAMM_KONTAKT_ID11");
            entity._Product = reader.GetNullableInt32("PRODUCT");
            entity._Probability = reader.GetNullableInt32("PROBABILITY");
            entity._OrderAward = reader.GetNullableInt32("ORDERAWARD");
            entity._PersonSignature1ID = reader.GetNullableGuid("STAMM_KONTAKT_ID10");
            entity._InstallationCountry = reader.GetNullableInt32("INSTALLCTRY");
            // Flag-named fields such as this one, CONCURRENT and TMLOCKED are read as nullable
            // Int32, not bool. They keep their numeric values and are null when the column is
            // NULL.
            entity._IsTechnicalReleased = reader.GetNullableInt32("TECHNIKFREIGABE");
            entity._Language2 = reader.GetNullableString("SPRACHE2");
            entity._ArchiveStatus = reader.GetNullableInt32("ARCHIVE");
            entity._HasConcurrentEngineering = reader.GetNullableInt32("CONCURRENT");
            entity._TravelModeLockID = reader.GetNullableGuid("TMLOCKID");
            entity._IsLockedByTravelMode = reader.GetNullableInt32("TMLOCKED");
            entity._RepresentativePersonID = reader.GetNullableGuid("VERTRETER_KID");
            entity._RepresentativeCompanyID = reader.GetNullableGuid("VERTRETER_FID");
            entity._CopyProcessUserID = reader.GetNullableGuid("COPYPROCESSUSERID");
            entity._CopyProcessDate = reader.GetNullableDateTime("COPYPROCESSDATE");
            entity._CopyProcessKind = reader.GetNullableInt32("COPYPROCESSKIND");
            // No nullable byte-array getter is used here. The code checks IsDBNull, then casts the
            // raw value to byte[], so a NULL column gives a null field. This raw value is
            // overwritten by AfterFullMap at the end of the method.
            entity._FileData = reader.IsDBNull("FILEDATA") ? null : (Byte[])reader.GetValue("FILEDATA");
            entity._CopyProcessEntity = reader.GetNullableGuid("COPYPROCESSENTITY");           
            entity._HasPricingRequirementInheritance = reader.GetNullableInt32("AODISCOUNT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._IncoCountry = reader.GetNullableInt32("INCOCTRY");
            entity._IncoTerms = reader.GetNullableInt32("INCOTERMS");
            entity._IncoToLocation = reader.GetNullableInt32("INCOTOLOC");
            entity._BasicIncoTerms = reader.GetNullableInt32("INCOTERMSBASE");
            entity._BasicIncoToLocation = reader.GetNullableInt32("INCOTOLOCBASE");
            entity._ShowIncoTerms = reader.GetNullableInt32("SHOWINCOTERMS");
            entity._ComponentCount = reader.GetNullableInt32("COMPONENTCOUNT");
            // BELTN is read as Int32, while the related BELHN and BELNN columns are read as
            // strings.
            entity._ProposalIDTrackNumber = reader.GetNullableInt32("BELTN");
            entity._Compressed = reader.GetNullableInt32("COMPRESSED");
            entity._ExternalId = reader.GetNullableString("EXTERNALID");
            entity._ValueSources = reader.GetNullableString("VALUESOURCES");
            entity._profileID = reader.GetNullableGuid("SYS_PROFILE_ID");
            // Read with the non-nullable GetInt32, unlike the surrounding columns.
            entity._SwitchesInt = reader.GetInt32("SWITCHES");            
            // Runs last, so every field, including _Compressed and the raw _FileData, is already
            // set when GetFileData receives the entity.
            AfterFullMap(entity, reader);

        }

        #endregion


        /// <summary>
        /// Replaces the raw bytes read from FILEDATA with whatever CoreCompressionUtils.GetFileData
        /// returns for the populated entity. This is the reader-route counterpart of the WithFunc
        /// binding in AfterGetMapContext.
        /// </summary>
        private static void AfterFullMap(Proposal entity, INullableReader reader)
        {
            entity._FileData = CoreCompressionUtils.GetFileData(entity);
        }
    }
}
