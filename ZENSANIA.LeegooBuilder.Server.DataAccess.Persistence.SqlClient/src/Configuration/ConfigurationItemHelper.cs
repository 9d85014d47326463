/*
 * Loads and maps configuration item data. Four extension methods each resolve a repository from
 * the startup info and hand it the item, so the repository fills component dictionary, global
 * attribute, local attribute or element data into that same instance. The remaining methods
 * describe how a result row becomes a ConfigurationItem in two parallel ways: a declarative field
 * map built into an IRowMapper, and imperative FullMap methods that read an INullableReader or a
 * DataRow. Both paths list the same columns in the same order and end in a private hook that adds
 * SWITCHES and LIEFERZEIT, so a column added to one path must be added to the other. The variants
 * ending in 1 also expect CreatorName and ModifierName in the row.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
    /// <summary>
    /// Holds no state of its own; every method either builds a new mapper on each call or writes
    /// directly into the ConfigurationItem it is given.
    /// </summary>
    public static class ConfigurationItemHelper
    {
        /// <summary>
        /// Fills the component dictionary of the item in place and returns nothing, so callers keep
        /// using the same instance they passed in.
        /// </summary>
        public static void LoadComponentDictionary(this ConfigurationItem confItem, ICoreStartupInfo coreStartupInfo)
        {
            // A repository is resolved from coreStartupInfo on every call rather than cached, so
            // each call uses whatever the startup info yields at that moment.
            var componentDictionaryRepository = DataRepository.Repository<IComponentDictionaryRepository>(coreStartupInfo);
            componentDictionaryRepository.LoadComponentDictionaryToConfigurationItem(confItem);
        }

        public static void LoadGlobalAttributes(this ConfigurationItem confItem, ICoreStartupInfo coreStartupInfo)
        {
            // Same pattern as the other loaders: resolve through DataRepository.Repository, then
            // delegate all reading to the repository.
            var globalAttributesRepository = DataRepository.Repository<IGlobalAttributesRepository>(coreStartupInfo);
            // The second argument is passed as null; this helper offers no way to supply a value
            // for it.
            globalAttributesRepository.LoadGlobalAttributesToConfigurationitem(confItem, null);
        }

        public static void LoadLocalAttributes(this ConfigurationItem confItem, ICoreStartupInfo coreStartupInfo)
        {
            // Resolves the local attribute repository in the same way as the global one, but its
            // load call takes only the item.
            var localAttributesRepository = DataRepository.Repository<ILocalAttributesRepository>(coreStartupInfo);
            localAttributesRepository.LoadLocalAttributesToConfigurationitem(confItem);
        }


        public static void LoadElement(this ConfigurationItem confItem, ICoreStartupInfo coreStartupInfo)
        {
            // Loads the element data belonging to the item; like the other loaders, the work is
            // done entirely by the repository.
            var elementsRepository = DataRepository.Repository<IElementsRepository>(coreStartupInfo);
            elementsRepository.LoadElementOfConfigurationitem(confItem);
        }

        /// <summary>
        /// Creates a general mapping context for use in all methods that are interested in converting data entries to a <see cref="ConfigurationItem"/>
        /// </summary>
        /// <returns></returns>
        public static IFieldMapBuilderContext<ConfigurationItem> GetMapContext()
        {
            // MapNoFields starts from an empty map, so only the fields named in this chain (plus
            // those the hook adds) are filled by the built mapper. Each ToColumn name must match a
            // column in the result set, and the list must stay in step with FullMap below.
            var mapContext = FieldMapBuilder<ConfigurationItem>.MapNoFields()
                .Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID")
                .Map(b => b._LFDNR).ToColumn("LFDNR")
                .Map(b => b._ParentID).ToColumn("PAREN")
                .Map(b => b._Posi).ToColumn("POSI")
                .Map(b => b._InternalProposalID).ToColumn("KONFIG_BELEG_ID")
                .Map(b => b._CatalogueID).ToColumn("BGRNR")
                .Map(b => b._TechnicalArea).ToColumn("SACHBER")
                .Map(b => b._MaterialNumber).ToColumn("STLMATNR")
                .Map(b => b._ConfiguratorVersionID).ToColumn("FO_CONFIGURATOR_ID")
                .Map(b => b._MasterStructureItemID).ToColumn("STAMM_BAUKASTEN_ID")
                .Map(b => b._InternalElementID).ToColumn("STAMM_BASE_ID")
                .Map(b => b._ElementID).ToColumn("MATNR")
                .Map(b => b._PricePerPiece).ToColumn("EPREIS")
                .Map(b => b._Quantity).ToColumn("MENGE")
                .Map(b => b._DifferingQuantity).ToColumn("AWMENGE")
                .Map(b => b._DifferingQuantitySource).ToColumn("MENGEHERKUNFT")
                .Map(b => b._DifferingQuantityReferenceID).ToColumn("AWMENGE_LFDID")
                .Map(b => b._TypeOfProcurement).ToColumn("BESCHART")
                .Map(b => b._IsLongLeadItem).ToColumn("LANGLAUF")
                .Map(b => b._OutputLevel).ToColumn("AUSGLEV")
                .Map(b => b._TechnicalData).ToColumn("NOTIZ")
                .Map(b => b._Origin).ToColumn("SOURCED")
                .Map(b => b._WeightPerPiece).ToColumn("EGEWICHT")
                .Map(b => b._TotalWeight).ToColumn("VGEWICHT")
                .Map(b => b._TotalWeightPerPiece).ToColumn("GGEWICHT")
                .Map(b => b._CostPerPiece).ToColumn("KOSTEN")
                .Map(b => b._ItemNumber).ToColumn("SSITEMNR")
                .Map(b => b._CostGroup).ToColumn("MGKOSTENGRP")
                .Map(b => b._BU01).ToColumn("BU01")
                .Map(b => b._BU02).ToColumn("BU02")
                .Map(b => b._GroupCharacteristics).ToColumn("BOOLS")
                .Map(b => b._Aoselect).ToColumn("AOSELECT")
                .Map(b => b._IsValid).ToColumn("VALIDP")
                .Map(b => b._PriceInfo).ToColumn("PREISINFO")
                .Map(b => b._ProductPriceGroup).ToColumn("PRODPRGRP")
                .Map(b => b._IsExternalSupplyItem).ToColumn("FREMDP")
                .Map(b => b._CurBuy).ToColumn("CURBUY")
                .Map(b => b._CurSel).ToColumn("CURSEL")
                .Map(b => b._Deliver1).ToColumn("DELIVER1")
                .Map(b => b._DeliverTyp1).ToColumn("DELIVTYP1")
                .Map(b => b._Deliver2).ToColumn("DELIVER2")
                .Map(b => b._DeliverTyp2).ToColumn("DELIVTYP2")
                .Map(b => b._Department).ToColumn("DEPARTMENT")
                .Map(b => b._Incoterm).ToColumn("INCOTERM")
                .Map(b => b._PricePeriod).ToColumn("PREISPERIOD")
                .Map(b => b._IncotermSourceLocation).ToColumn("INCOTLOC")
                .Map(b => b._IncotermDestination).ToColumn("INCOTOINC")
                .Map(b => b._IncotermDestinationLocation).ToColumn("INCOTOLOC")
                .Map(b => b._Posno).ToColumn("POSNO")
                .Map(b => b._ValueSources).ToColumn("VALUESOURCES")
                .Map(b => b._QuantityTotal).ToColumn("MENGEAUFTR")
                .Map(b => b._Flags).ToColumn("FLAGS")
                .Map(b => b._CalculationFactor).ToColumn("VKFAK")
                .Map(b => b._IsProtectedFromDeletion).ToColumn("LOESCHSCHUTZ")
                .Map(b => b._IsPricingItem).ToColumn("TENDER")
                .Map(b => b._CalculationResults).ToColumn("CALCPO")
                .Map(b => b._ReferenceID).ToColumn("GUIDREF")
                .Map(b => b._ConstructionType).ToColumn("CONSTRTYPE")
                .Map(b => b._HasSpecializedDescription).ToColumn("BENIDFLAG")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._IncoCountry).ToColumn("INCOCTRY")
                .Map(b => b._CalculationTextResults).ToColumn("CALCPOTEXT")
                .Map(b => b._AoSelectValueSource).ToColumn("AOSELECTSOURCE")
                .Map(b => b._BoolsValueSource).ToColumn("BOOLSSOURCE")
                .Map(b => b._HasMaterialData).ToColumn("HASMATERIALDATA")
                .Map(b => b._Unit).ToColumn("MEINHEIT")
                .Map(b => b._ElementGroup).ToColumn("MATART")
                ;

            // The hook runs before the context is returned, so the mappings it adds to this
            // instance are included in whatever GetFullMap and GetFullMap1 build from it.
            AfterGetMapContext(mapContext);
            
            return mapContext;
        }

        #region PartialMethods
        
        /// <summary>
        /// Adds two mappings on the context it receives and discards the values returned by Map and
        /// ToColumn, so its effect depends on those calls adding to the given instance.
        /// </summary>
        private static void AfterGetMapContext(IFieldMapBuilderContext<ConfigurationItem> mapContext)
        {
            // FullMap reads this same column through GetInt32 instead of a nullable getter, unlike
            // the LIEFERZEIT mapping beside it.
            mapContext.Map(b => b._Switches).ToColumn("SWITCHES");
            mapContext.Map(b => b._DeliveryTime).ToColumn("LIEFERZEIT");
        }

        #endregion

        /// <summary>
        /// Fill Map from <see cref="GetMapContext"/> into IRowMapper
        /// </summary>
        /// <returns>configured mapper, usable in creation of repository or query</returns>
        public static IRowMapper<ConfigurationItem> GetFullMap()
        {
            // Each call builds a fresh context through GetMapContext and then builds the mapper,
            // so mappers from separate calls share no map state.
            return GetMapContext().Build();
        }

        /// <summary>
        /// Configuration item contexts are to be filled with additional columns of varying complexity.
        /// This function contains all mapping relevant only to those.
        /// </summary>
        /// <returns>configured mapper containing all ConfigurationItem columns and additional joined values as strings</returns>
        public static IRowMapper<ConfigurationItem> GetFullMap1()
        {
            // Starts from the full base context and adds two name columns before Build, so a query
            // used with this mapper must return CreatorName and ModifierName besides every base
            // column and the hook's columns.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        #region Mapping

        /// <summary>
        /// Maps all relevant fields from the <see cref="INullableReader"/> onto the <see cref="ConfigurationItem"/>
        /// </summary>
        /// <param name="entity">the entity to set</param>
        /// <param name="reader">the reader containing data to map from</param>
        public static void FullMap1(this ConfigurationItem entity, INullableReader reader)
        {
            // The base mapping runs first, including the hook for SWITCHES and LIEFERZEIT, and
            // only then are the two name columns read. A DataRow call traces as: DataRow, then
            // NullableDataRowReader, then this method, then FullMap, then AfterFullMap, then the
            // two names.
            FullMap(entity, reader);
            
            // These two columns are read only on this path; plain FullMap leaves _CreatorName and
            // _ModifierName untouched on the entity.
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Maps all relevant fields from the <see cref="System.Data.DataRow"/> onto the <see cref="ConfigurationItem"/>
        /// </summary>
        /// <param name="entity">the entity to set</param>
        /// <param name="dataRow">the dataRow containing data to map from</param>
        public static void FullMap1(this ConfigurationItem entity, global::System.Data.DataRow dataRow)
        {
            // Wrapping the DataRow in NullableDataRowReader lets the DataRow and reader overloads
            // share one column list, so a mapping change is made once in the reader overload.
            entity.FullMap1(new NullableDataRowReader(dataRow));

        }

        /// <summary>
        /// Maps all relevant fields from the <see cref="System.Data.DataRow"/> onto the <see cref="ConfigurationItem"/>
        /// </summary>
        /// <param name="entity">the entity to set</param>
        /// <param name="dataRow">the dataRow containing data to map from</param>
        public static void FullMap(this ConfigurationItem entity, global::System.Data.DataRow dataRow)
        {
            // Delegates to the reader overload in the same way, so DataRow and reader inputs yield
            // the same field values for the same row.
            entity.FullMap(new NullableDataRowReader(dataRow));

        }

        /// <summary>
        /// Maps all relevant fields from the <see cref="INullableReader"/> onto the <see cref="ConfigurationItem"/>
        /// </summary>
        /// <param name="entity">the entity to set</param>
        /// <param name="reader">the reader containing data to map from</param>
        public static void FullMap(this ConfigurationItem entity, INullableReader reader)
        {
            // The component ID is the only base column read with GetGuid instead of a nullable
            // getter, while every other base column below uses a GetNullable variant. The reader
            // calls follow the same column order as GetMapContext, which makes the two lists easy
            // to compare when one is changed.
            entity._ComponentID = reader.GetGuid("KONFIG_BASE_ID");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._ParentID = reader.GetNullableGuid("PAREN");
            entity._Posi = reader.GetNullableInt32("POSI");
            entity._InternalProposalID = reader.GetNullableGuid("KONFIG_BELEG_ID");
            entity._CatalogueID = reader.GetNullableString("BGRNR");
            entity._TechnicalArea = reader.GetNullableInt32("SACHBER");
            entity._MaterialNumber = reader.GetNullableString("STLMATNR");
            entity._ConfiguratorVersionID = reader.GetNullableGuid("FO_CONFIGURATOR_ID");
            entity._MasterStructureItemID = reader.GetNullableGuid("STAMM_BAUKASTEN_ID");
            entity._InternalElementID = reader.GetNullableGuid("STAMM_BASE_ID");
            entity._ElementID = reader.GetNullableString("MATNR");
            // Prices, quantities, weights and costs are read as nullable doubles; the quantity
            // columns MENGE and AWMENGE are separate fields and are stored side by side without
            // any calculation here.
            entity._PricePerPiece = reader.GetNullableDouble("EPREIS");
            entity._Quantity = reader.GetNullableDouble("MENGE");
            entity._DifferingQuantity = reader.GetNullableDouble("AWMENGE");
            entity._DifferingQuantitySource = reader.GetNullableInt32("MENGEHERKUNFT");
            entity._DifferingQuantityReferenceID = reader.GetNullableGuid("AWMENGE_LFDID");
            entity._TypeOfProcurement = reader.GetNullableInt32("BESCHART");
            // Columns such as LANGLAUF, VALIDP, FREMDP and LOESCHSCHUTZ are stored as nullable
            // ints on the entity, not as booleans, so callers compare them as numbers.
            entity._IsLongLeadItem = reader.GetNullableInt32("LANGLAUF");
            entity._OutputLevel = reader.GetNullableInt32("AUSGLEV");
            entity._TechnicalData = reader.GetNullableString("NOTIZ");
            entity._Origin = reader.GetNullableInt32("SOURCED");
            entity._WeightPerPiece = reader.GetNullableDouble("EGEWICHT");
            entity._TotalWeight = reader.GetNullableDouble("VGEWICHT");
            entity._TotalWeightPerPiece = reader.GetNullableDouble("GGEWICHT");
            entity._CostPerPiece = reader.GetNullableDouble("KOSTEN");
            entity._ItemNumber = reader.GetNullableString("SSITEMNR");
            entity._CostGroup = reader.GetNullableInt32("MGKOSTENGRP");
            entity._BU01 = reader.GetNullableString("BU01");
            entity._BU02 = reader.GetNullableString("BU02");
            // BOOLS and AOSELECT are read as strings, while their companion source columns further
            // down differ in type: AOSELECTSOURCE is an int and BOOLSSOURCE a string.
            entity._GroupCharacteristics = reader.GetNullableString("BOOLS");
            entity._Aoselect = reader.GetNullableString("AOSELECT");
            entity._IsValid = reader.GetNullableInt32("VALIDP");
            entity._PriceInfo = reader.GetNullableString("PREISINFO");
            entity._ProductPriceGroup = reader.GetNullableInt32("PRODPRGRP");
            entity._IsExternalSupplyItem = reader.GetNullableInt32("FREMDP");
            entity._CurBuy = reader.GetNullableString("CURBUY");
            entity._CurSel = reader.GetNullableString("CURSEL");
            entity._Deliver1 = reader.GetNullableInt32("DELIVER1");
            entity._DeliverTyp1 = reader.GetNullableInt32("DELIVTYP1");
            entity._Deliver2 = reader.GetNullableInt32("DELIVER2");
            entity._DeliverTyp2 = reader.GetNullableInt32("DELIVTYP2");
            entity._Department = reader.GetNullableInt32("DEPARTMENT");
            entity._Incoterm = reader.GetNullableInt32("INCOTERM");
            entity._PricePeriod = reader.GetNullableInt32("PREISPERIOD");
            entity._IncotermSourceLocation = reader.GetNullableInt32("INCOTLOC");
            entity._IncotermDestination = reader.GetNullableInt32("INCOTOINC");
            entity._IncotermDestinationLocation = reader.GetNullableInt32("INCOTOLOC");
            // POSNO is read as a string even though POSI above is a nullable int; the two are
            // separate columns and fields.
            entity._Posno = reader.GetNullableString("POSNO");
            entity._ValueSources = reader.GetNullableString("VALUESOURCES");
            entity._QuantityTotal = reader.GetNullableDouble("MENGEAUFTR");
            entity._Flags = reader.GetNullableString("FLAGS");
            entity._CalculationFactor = reader.GetNullableDouble("VKFAK");
            entity._IsProtectedFromDeletion = reader.GetNullableInt32("LOESCHSCHUTZ");
            entity._IsPricingItem = reader.GetNullableInt32("TENDER");
            entity._CalculationResults = reader.GetNullableString("CALCPO");
            entity._ReferenceID = reader.GetNullableGuid("GUIDREF");
            entity._ConstructionType = reader.GetNullableInt32("CONSTRTYPE");
            entity._HasSpecializedDescription = reader.GetNullableInt32("BENIDFLAG");
            // Creation and change dates are nullable DateTime values, and the matching user
            // columns REC_USER and CHG_USER are read as nullable Guids; the user names come only
            // from FullMap1.
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._IncoCountry = reader.GetNullableInt32("INCOCTRY");
            entity._CalculationTextResults = reader.GetNullableString("CALCPOTEXT");
            entity._AoSelectValueSource = reader.GetNullableInt32("AOSELECTSOURCE");
            entity._BoolsValueSource = reader.GetNullableString("BOOLSSOURCE");
            entity._HasMaterialData = reader.GetNullableInt32("HASMATERIALDATA");
            entity._Unit = reader.GetNullableInt32("MEINHEIT");
            // This is the last base column; anything read after it comes from the hook, so it runs
            // for FullMap, FullMap1 and both DataRow overloads alike.
            entity._ElementGroup = reader.GetNullableInt32("MATART");

            // The hook is called last so its two columns are read after all base columns, matching
            // where AfterGetMapContext adds them in the declarative map.
            AfterFullMap(entity, reader);
        }

        #region PartialMethods

        /// <summary>
        /// Reads the same two columns that AfterGetMapContext maps, keeping the reader path and the
        /// IRowMapper path in step.
        /// </summary>
        private static void AfterFullMap(ConfigurationItem entity, INullableReader reader)
        {
            // Read with GetInt32, not a nullable getter, matching nothing else in this method
            // except the component ID; the row therefore has to supply a SWITCHES column for this
            // call.
            entity._Switches = reader.GetInt32("SWITCHES");
            // Delivery time is read as a nullable double, like the price and quantity columns
            // above.
            entity._DeliveryTime = reader.GetNullableDouble("LIEFERZEIT");
        }

        #endregion
        
        #endregion
    }
}
