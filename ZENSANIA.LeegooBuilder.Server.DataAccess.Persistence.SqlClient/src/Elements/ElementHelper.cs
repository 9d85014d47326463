/*
 * Attaches related data to an Element and turns database rows into Element and related objects.
 * The Load methods get a repository from DataRepository for the given startup info, and that
 * repository fills the element in place. Rows are mapped in two ways. One is declarative row
 * mappers built on the shared column list from GetMapContext, which GetFullMap1 and GetFullMap2
 * extend with extra columns. The other is the hand-written FullMap methods, which read the same
 * columns, in the same order, through an INullableReader. A column added to one path is therefore
 * not picked up by the other unless it is added there too.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectFactories;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.ValueSetters;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{
	public static class ElementHelper
	{
		/// <summary>
		/// The repository is resolved per call from coreStartupInfo. Nothing is returned, because
		/// the repository writes the dictionary entries onto the element itself. The two Load
		/// methods below follow the same pattern with their own repository types.
		/// </summary>
		public static void LoadElementDictionary(this Element element, Core.ICoreStartupInfo coreStartupInfo)
		{
			var repo = DataRepository.Repository<IElementDictionaryEntriesRepository>(coreStartupInfo);
			repo.LoadElementDictionaryToElement(element);
		}

		public static void LoadCompany(this Element element, Core.ICoreStartupInfo coreStartupInfo)
		{
			var repo = DataRepository.Repository<ICompaniesRepository>(coreStartupInfo);
			repo.LoadCompanyOfElement(element);
		}

		public static void LoadAttributeDefinitionValues(this Element element, Core.ICoreStartupInfo coreStartupInfo)
		{
			var repo = DataRepository.Repository<IAttributeDefinitionValuesRepository>(coreStartupInfo);
			repo.LoadAttributeDefinitionValuesToElement(element);
		}

		/// <summary>
		/// Unlike its neighbours, this is not an extension method, so it is called as
		/// ElementHelper.LoadVarFields(element, info).
		/// </summary>
		public static void LoadVarFields(Element element, Core.ICoreStartupInfo coreStartupInfo)
		{
			string filter;

			// The filter is built by concatenating the element's InternalElementID between single
			// quotes. For an ID value X it yields STAMM_BASEVARFIELD.STAMM_BASE_ID='X'.
			filter = $"{"STAMM_BASEVARFIELD"}.{"STAMM_BASE_ID"}={"'" + element.InternalElementID + "'"}";

			var varFieldsRepo = DataRepository.Repository<IElementVarFieldsRepository>(coreStartupInfo);
			// Assigns the selected collection over whatever ElementVarfields held before, rather
			// than adding to it. The two null arguments are passed through as they are.
			element.ElementVarfields = varFieldsRepo.SelectElementVarFields(filter, null, null);
		}

		/// <summary>
		/// MapNoProperties means only the three listed columns are set, so any other UnusedInfo
		/// property keeps its default.
		/// </summary>
		public static IRowMapper<UnusedInfo> GetUnusedInfoFullMap()
		{
			return MapBuilder<UnusedInfo>.MapNoProperties()
				.Map(b => b.InternalElementID).ToColumn("STAMM_BASE_ID")
				.Map(b => b.ElementID).ToColumn("MATNR")
				.Map(b => b.Description).ToColumn("Description")
				.Build();
		}

		/// <summary>
		/// Starts from the shared element columns and adds ConstructionKitName and
		/// TypeOfMasterStructure, for queries whose result sets also carry those two columns.
		/// </summary>
		public static IRowMapper<Element> GetFullMap2()
		{
			return GetMapContext()
				.Map(b => b._ConstructionKitName).ToColumn("ConstructionKitName")
				.Map(b => b._TypeOfMasterStructure).ToColumn("TypeOfMasterStructure")
				.Build();
		}

		/// <summary>
		/// Maps every ElementAttributeValue property except ChangeTracker and Value, which this
		/// mapper leaves untouched.
		/// </summary>
		public static IRowMapper<ElementAttributeValue> GetElementAttributeValueFullMap()
		{
			return MapBuilder<ElementAttributeValue>.MapAllProperties()
				.DoNotMap(x => x.ChangeTracker)
				.DoNotMap(x => x.Value)
				.Build();
		}

		/// <summary>
		/// Maps all ElementInfo properties, with no exclusions.
		/// </summary>
		public static IRowMapper<ElementInfo> GetElementInfoFullMap()
		{
			return MapBuilder<ElementInfo>.MapAllProperties().Build();
		}

		/// <summary>
		/// Returned unbuilt so that callers can chain further Map calls before Build, as
		/// GetFullMap1 and GetFullMap2 do. MapNoFields means only the fields listed here are set.
		/// The targets are the underscore members of Element, which the FullMap methods also write.
		/// A column added here needs a matching read in FullMap to keep both paths in step.
		/// </summary>
		public static IFieldMapBuilderContext<Element> GetMapContext()
		{
			return FieldMapBuilder<Element>.MapNoFields()
				.Map(b => b._InternalElementID).ToColumn("STAMM_BASE_ID")
				.Map(b => b._LFDNR).ToColumn("LFDNR")
				.Map(b => b._ProductGroupID).ToColumn("STAMM_PRODGRP_ID")
				.Map(b => b._ElementID).ToColumn("MATNR")
				.Map(b => b._CatalogueID).ToColumn("BGRNR")
				.Map(b => b._ElementGroup).ToColumn("MATART")
				.Map(b => b._BusinessField).ToColumn("BUSIFIELD")
				.Map(b => b._TypeOfProcurement).ToColumn("BESCHART")
				.Map(b => b._Unit).ToColumn("MEINHEIT")
				.Map(b => b._ElementType).ToColumn("TYPFLAG")
				.Map(b => b._StructureTypeOfElement).ToColumn("GLIEDERP")
				.Map(b => b._IsLongLeadItem).ToColumn("LANGLAUF")
				.Map(b => b._OutputLevel).ToColumn("AUSGLEV")
				.Map(b => b._IsPricedItem).ToColumn("GEPREIST")
				.Map(b => b._TechnicalData).ToColumn("NOTIZ")
				.Map(b => b._InternalClassificationID).ToColumn("STAMM_CLASSIFICATION_ID")
				.Map(b => b._TechnicalArea).ToColumn("SACHBER")
				.Map(b => b._MaterialNumber).ToColumn("STLMATNR")
				.Map(b => b._DrawingNumber).ToColumn("ZEICHNGNR")
				.Map(b => b._ConfiguratorVersionID).ToColumn("FO_CONFIGURATOR_ID")
				.Map(b => b._MasterStructureID).ToColumn("STAMM_BAUKASTENKP_ID")
				.Map(b => b._DeliveryTime).ToColumn("LIEFERZEIT")
				.Map(b => b._WeightPerPiece).ToColumn("GEWICHT")
				.Map(b => b._DifferingQuantitySource).ToColumn("MENGEHERKUNFT")
				.Map(b => b._GroupCharacteristics).ToColumn("BOOLS")
				.Map(b => b._ProductPriceGroup).ToColumn("PRODPRGRP")
				.Map(b => b._ParentInternalElementID).ToColumn("PAREN")
				.Map(b => b._IsExternalSupply).ToColumn("FREMDP")
				.Map(b => b._DeliverID).ToColumn("STAMM_FIRMA_ID")
				.Map(b => b._Department).ToColumn("DEPARTMENT")
				.Map(b => b._IsFixed).ToColumn("FIX")
				.Map(b => b._LockedByUserID).ToColumn("STATUSLK")
				.Map(b => b._ScriptID).ToColumn("SCRIPTID")
				.Map(b => b._Flags).ToColumn("FLAGS")
				.Map(b => b._ReferenceTextInternalElementID).ToColumn("REFERENZTEXT")
				.Map(b => b._IsEntryPoint).ToColumn("ENTRYPOINT")
				.Map(b => b._IsHiddenInNavigator).ToColumn("HIDEINNAVIGATOR")
				.Map(b => b._PriceFamily).ToColumn("PRICEFAMILY")
				.Map(b => b._LoadAlwaysInEntryPointDialog).ToColumn("CELOADALWAYS")
				.Map(b => b._IsServiceElement).ToColumn("SERVICEELEMENT")
				.Map(b => b._ServiceInternalElementID).ToColumn("SERVICEID")
				.Map(b => b._ConstructionType).ToColumn("CONSTRTYPE")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._IsFreeItem).ToColumn("FREEITEM")
				.Map(b => b._IsSumItem).ToColumn("SUMITEM")
				.Map(b => b._CostGroup).ToColumn("MGKOSTENGRP")
				.Map(b => b._MasterElementID).ToColumn("ALTERNATIVEREF")
				;
		}

		/// <summary>
		/// The base mapper, covering only the shared columns from GetMapContext.
		/// </summary>
		public static IRowMapper<Element> GetFullMap()
		{
			return GetMapContext()
				.Build();
		}

		/// <summary>
		/// Adds CreatorName and ModifierName on top of the shared columns. This matches what
		/// FullMap1 reads by hand.
		/// </summary>
		public static IRowMapper<Element> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Runs FullMap first and then sets the two name fields, so a row read this way must carry
		/// the base columns as well as the name columns.
		/// </summary>
		public static void FullMap1(this Element entity, INullableReader reader)
		{
			FullMap(entity, reader);
			// The names come from their own columns, separate from the REC_USER and CHG_USER GUIDs
			// that FullMap stores in _Creator and _Modifier.
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		/// <summary>
		/// Wraps the DataRow in a NullableDataRowReader so that DataRow input shares the
		/// reader-based code path.
		/// </summary>
		public static void FullMap1(this Element entity, DataRow dataRow)
		{
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Same wrapping as above, so both row sources end up in the single FullMap implementation.
		/// </summary>
		public static void FullMap(this Element entity, DataRow dataRow)
		{
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies each column into the matching underscore field one by one, with no property
		/// setters in between. Every column except STAMM_BASE_ID is read with a nullable getter, so
		/// those fields may come out null.
		/// </summary>
		public static void FullMap(this Element entity, INullableReader reader)
		{
			// This is the only read that uses the non-nullable GetGuid.
			entity._InternalElementID = reader.GetGuid("STAMM_BASE_ID");
			entity._LFDNR = reader.GetNullableString("LFDNR");
			entity._ProductGroupID = reader.GetNullableGuid("STAMM_PRODGRP_ID");
			entity._ElementID = reader.GetNullableString("MATNR");
			entity._CatalogueID = reader.GetNullableString("BGRNR");
			entity._ElementGroup = reader.GetNullableInt32("MATART");
			entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
			entity._TypeOfProcurement = reader.GetNullableInt32("BESCHART");
			entity._Unit = reader.GetNullableInt32("MEINHEIT");
			entity._ElementType = reader.GetNullableString("TYPFLAG");
			entity._StructureTypeOfElement = reader.GetNullableInt32("GLIEDERP");
			entity._IsLongLeadItem = reader.GetNullableInt32("LANGLAUF");
			entity._OutputLevel = reader.GetNullableInt32("AUSGLEV");
			entity._IsPricedItem = reader.GetNullableInt32("GEPREIST");
			entity._TechnicalData = reader.GetNullableString("NOTIZ");
			entity._InternalClassificationID = reader.GetNullableGuid("STAMM_CLASSIFICATION_ID");
			entity._TechnicalArea = reader.GetNullableInt32("SACHBER");
			entity._MaterialNumber = reader.GetNullableString("STLMATNR");
			entity._DrawingNumber = reader.GetNullableString("ZEICHNGNR");
			entity._ConfiguratorVersionID = reader.GetNullableGuid("FO_CONFIGURATOR_ID");
			entity._MasterStructureID = reader.GetNullableGuid("STAMM_BAUKASTENKP_ID");
			// Delivery time and weight are the only columns read as nullable doubles.
			entity._DeliveryTime = reader.GetNullableDouble("LIEFERZEIT");
			entity._WeightPerPiece = reader.GetNullableDouble("GEWICHT");
			entity._DifferingQuantitySource = reader.GetNullableInt32("MENGEHERKUNFT");
			entity._GroupCharacteristics = reader.GetNullableString("BOOLS");
			entity._ProductPriceGroup = reader.GetNullableInt32("PRODPRGRP");
			entity._ParentInternalElementID = reader.GetNullableGuid("PAREN");
			entity._IsExternalSupply = reader.GetNullableInt32("FREMDP");
			entity._DeliverID = reader.GetNullableGuid("STAMM_FIRMA_ID");
			entity._Department = reader.GetNullableInt32("DEPARTMENT");
			entity._IsFixed = reader.GetNullableInt32("FIX");
			entity._LockedByUserID = reader.GetNullableGuid("STATUSLK");
			entity._ScriptID = reader.GetNullableGuid("SCRIPTID");
			entity._Flags = reader.GetNullableString("FLAGS");
			entity._ReferenceTextInternalElementID = reader.GetNullableString("REFERENZTEXT");
			entity._IsEntryPoint = reader.GetNullableInt32("ENTRYPOINT");
			entity._IsHiddenInNavigator = reader.GetNullableInt32("HIDEINNAVIGATOR");
			entity._PriceFamily = reader.GetNullableInt32("PRICEFAMILY");
			entity._LoadAlwaysInEntryPointDialog = reader.GetNullableInt32("CELOADALWAYS");
			entity._IsServiceElement = reader.GetNullableInt32("SERVICEELEMENT");
			entity._ServiceInternalElementID = reader.GetNullableGuid("SERVICEID");
			entity._ConstructionType = reader.GetNullableInt32("CONSTRTYPE");
			// The record and change timestamps are read as nullable DateTime, and the matching
			// user columns are read as GUIDs just below.
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._IsFreeItem = reader.GetNullableInt32("FREEITEM");
			entity._IsSumItem = reader.GetNullableInt32("SUMITEM");
			entity._CostGroup = reader.GetNullableInt32("MGKOSTENGRP");
			entity._MasterElementID = reader.GetNullableGuid("ALTERNATIVEREF");
		}
	}
}
