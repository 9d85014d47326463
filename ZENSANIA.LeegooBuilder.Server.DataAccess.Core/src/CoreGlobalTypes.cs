using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	#region Enumerations

	/// <summary>
	/// Specifies the type of constructionkit status.
	/// </summary>
	[IsScriptRelevant]
	public enum ConstructionKitStatusType
	{
		/// <summary>
		/// Whole configuration must contain at least one element of the constructionkit.
		/// </summary>
		Must = (int)'M',

		/// <summary>
		/// Whole configuration can contain one or more elements of the constructionkit.
		/// </summary>
		Alternative = (int)'A',

		/// <summary>
		/// Whole configuration can contain one element of the constructionkit.
		/// </summary>
		Option = (int)'O',

		// older name of 'A'
		Alle = Alternative,
	}

	/// <summary>
	/// Specifies the construction type.
	/// </summary>
	[IsScriptRelevant]
	public enum ConstructionType
	{
		/// <summary>
		/// Values 0 to 3 are the stored codes, so a reorder or renumber changes the meaning of
		/// saved data.
		/// </summary>
		ST = 0,
		AK = 1,
		SK = 2,
		AA = 3,
	}

	/// <summary>
	/// Specifies the items type.
	/// </summary>
	[IsScriptRelevant]
	public enum ElementType
	{
		/// <summary>
		/// The default null value.
		/// </summary>
		Undefine = -1,

		/// <summary>
		/// No substructure item.
		/// </summary>
		ItemWithoutSubstructure = 0,

		/// <summary>
		/// Substructure item.
		/// </summary>
		ItemWithSubstructure = 6,

		/// <summary>
		/// Document set item.
		/// </summary>
		DocumentSetItem = 7,

		/// <summary>
		/// Document template item.
		/// </summary>
		DocumentTemplateItem = 8,

		/// <summary>
		/// Text item.
		/// </summary>
		TextItem = 4,

		/// <summary>
		/// Classification.
		/// </summary>
		Classification = 9,
		// used only in dynamic document sets
		Function = 10,
		Variable = 11,
	}

	/// <summary>
	/// Specifies the attribute types.
	/// </summary>
	[IsScriptRelevant]
	public enum AttributeType
	{
		/// <summary>
		/// Integer attribute.
		/// </summary>
		Integer = 1,

		/// <summary>
		/// String attribute.
		/// </summary>
		String = 2,

		/// <summary>
		/// Real attribute.
		/// </summary>
		Real = 3,

		/// <summary>
		/// Text attribute.
		/// </summary>
		Text = 4,

		// older name
		FreeText = Text,
	}

	/// <summary>
	/// Specifies the types of custom definition columns.
	/// </summary>
	[IsScriptRelevant]
	public enum CustomDefinitionFieldDataType
	{
		/// <summary>
		/// Integer column.
		/// </summary>
		[Description("INT")]
		Integer = 0,

		/// <summary>
		/// Float column.
		/// </summary>
		[Description("FLOAT")]
		Float,

		/// <summary>
		/// NVarChar column.
		/// </summary>
		[Description("NVARCHAR")]
		NVarChar,

		/// <summary>
		/// DateTime column.
		/// </summary>
		[Description("DATETIME")]
		DateTime,

		/// <summary>
		/// Bit column (for Boolean values).
		/// </summary>
		[Description("BOOLEAN")]
		Boolean,

		/// <summary>
		/// Date column.
		/// <remarks>since CCemAddDate56 </remarks>
		/// </summary>
		[Description("DATE")]
		Date,
		// names CustomDefinitionsService uses for the same types (the Description keeps EnumToString at the stored type name)
		[Description("INT")] Int = Integer,
		[Description("NVARCHAR")] NVarchar = NVarChar,
		[Description("BOOLEAN")] Bool = Boolean,
		// names the business layer uses
		[Description("INT")] Number = Integer, [Description("FLOAT")] Decimal = Float, [Description("FLOAT")] Numeric = Float, [Description("NVARCHAR")] String = NVarChar
	}

	/// <summary>
	/// Specifies the types of custom definition source tables.
	/// </summary>
	[DataContract]
	[IsScriptRelevant]
	public enum CustomDefinitionTableType
	{
		/// <summary>
		/// Custom definition for components.
		/// </summary>
		[EnumMember]
		Component = 1,

		/// <summary>
		/// Custom definition for project positions.
		/// </summary>
		[EnumMember]
		Proposal = 2,

		/// <summary>
		/// Custom definition for projects.
		/// </summary>
		[EnumMember]
		Project = 3,

		/// <summary>
		/// Custom definition for elements.
		/// <remarks>since CCemAddDate56 </remarks>
		/// </summary>
		[EnumMember]
		Element = 4,

		/// <summary>
		/// Custom definition for constructionkits.
		/// <remarks>since CCemAddDate56 </remarks>
		/// </summary>
		[EnumMember]
		ConstructionKit = 5,

		/// <summary>
		/// Custom definition for Companies
		/// </summary>
		[EnumMember]
		Company = 6,
	}

	/// <summary>
	/// Specifies the types of calculation data columns.
	/// </summary>
	[IsScriptRelevant]
	public enum CalculationDataColumnDataType
	{
		/// <summary>
		/// Uniqueidentifier column.
		/// </summary>
		[Description("uniqueidentifier")]
		Uniqueidentifier = 0,

		/// <summary>
		/// Integer column.
		/// </summary>
		[Description("int")]
		Integer,

		/// <summary>
		/// Float column.
		/// </summary>
		[Description("float")]
		Float,

		/// <summary>
		/// Numeric column.
		/// </summary>
		[Description("numeric")]
		Numeric,

		/// <summary>
		/// NVarChar column.
		/// </summary>
		[Description("nvarchar")]
		NVarChar,

		/// <summary>
		/// NChar column.
		/// </summary>
		[Description("nchar")]
		NChar,

		/// <summary>
		/// DateTime column.
		/// </summary>
		[Description("datetime")]
		DateTime,

		/// <summary>
		/// Date column.
		/// </summary>
		[Description("date")]
		Date,
		// .NET type names of the members above (same SQL type names)
		[Description("uniqueidentifier")] Guid = Uniqueidentifier,
		[Description("int")] Int32 = Integer,
		[Description("float")] Double = Float,
		[Description("numeric")] Decimal = Numeric,
		[Description("nvarchar")] String = NVarChar,
		[Description("nchar")] Char = NChar,
	}

	/// <summary>
	/// Specifies the types of calculation data source tables.
	/// </summary>
	[DataContract]
	[IsScriptRelevant]
	public enum CalculationDataTableType
	{
		/// <summary>
		/// Calculation data for components.
		/// </summary>
		[EnumMember]
		Component = 1,

		/// <summary>
		/// Calculation data for elements.
		/// </summary>
		[EnumMember]
		Element = 2,

		/// <summary>
		/// Calculation data for component materials.
		/// </summary>
		[EnumMember]
		ComponentMaterial = 3,

		/// <summary>
		/// Calculation data for element materials.
		/// </summary>
		[EnumMember]
		ElementMaterial = 4,
		// names the repositories use (KONFIG_/STAMM_ tables); every name of a table is a field, so Enum.GetValues gives each
		// table once per name (a loop over the tables takes them Distinct)
		ConfigForCalculation = Component, StammForCalculation = Element, Stamm = Element, ConfigMaterial = ComponentMaterial, StammMaterial = ElementMaterial,
		// names the business layer uses
		Configuration = Component, KonfigCalculationdata = Component, ELEMENT = Element
	}

	/// <summary>
	/// Specifies the types of custom tables
	/// </summary>
	[DataContract]
	public enum CustomQueryType
	{
		/// <summary>
		/// Query for loading and saving custom table row
		/// </summary>
		[EnumMember]
		Elements,
		/// <summary>
		/// Values follow declaration order, so Calculation is 1 and inserting a member before it
		/// shifts its number.
		/// </summary>
		[EnumMember]
		Calculation,
		// the calculation data queries of the database
		Database = Calculation
	}

	/// <summary>
	/// Specifies the types of custom table columns.
	/// </summary>
	[IsScriptRelevant]
	public enum CustomTableColumnDataType
	{
		/// <summary>
		/// Uniqueidentifier column.
		/// </summary>
		[Description("uniqueidentifier")]
		Uniqueidentifier = 0,

		/// <summary>
		/// Integer column.
		/// </summary>
		[Description("int")]
		Integer,

		/// <summary>
		/// Float column.
		/// </summary>
		[Description("float")]
		Float,

		/// <summary>
		/// Numeric column.
		/// </summary>
		[Description("numeric")]
		Numeric,

		/// <summary>
		/// NVarChar column.
		/// </summary>
		[Description("nvarchar")]
		NVarChar,

		/// <summary>
		/// NChar column.
		/// </summary>
		[Description("nchar")]
		NChar,

		/// <summary>
		/// DateTime column.
		/// </summary>
		[Description("datetime")]
		DateTime,

		/// <summary>
		/// Real column.
		/// </summary>
		[Description("real")]
		Real,

		/// <summary>
		/// VarChar column.
		/// </summary>
		[Description("varchar")]
		VarChar,

		/// <summary>
		/// Char column.
		/// </summary>
		[Description("char")]
		Char,

		/// <summary>
		/// DateTime2 column.
		/// </summary>
		[Description("datetime2")]
		DateTime2,

		/// <summary>
		/// Datetimeoffset column.
		/// </summary>
		[Description("datetimeoffset")]
		Datetimeoffset,

		/// <summary>
		/// Date column.
		/// </summary>
		[Description("date")]
		Date,

		/// <summary>
		/// Time column.
		/// </summary>
		[Description("time")]
		Time,

		/// <summary>
		/// Binary column.
		/// </summary>
		[Description("binary")]
		Binary,

		/// <summary>
		/// Varbinary column.
		/// </summary>
		[Description("varbinary")]
		VarBinary,

		/// <summary>
		/// Image column.
		/// </summary>
		[Description("image")]
		Image,

		/// <summary>
		/// Bit column (for Boolean values).
		/// </summary>
		[Description("bit")]
		Boolean,
	}
	/// <summary>
	/// Specifies the type of different structure types.
	/// </summary>
	[IsScriptRelevant]
	public enum MasterStructureType
	{
		/// <summary>
		/// Max variant structure (Configured configuration components).
		/// </summary>
		MaxVariantStructure = 0,

		/// <summary>
		/// Pricelist structure.
		/// </summary>
		ProductPriceList = 1,

		/// <summary>
		/// Main configuration structure.
		/// </summary>
		MainConfiguration = 4,

		/// <summary>
		/// Product selection structure.
		/// </summary>
		ProductSelection = 5,
		// names the business layer uses
		PriceList = ProductPriceList, Pricelist = ProductPriceList,
		// combination-matrix constraints belong to the max variant structure
		Matrix = MaxVariantStructure,
		// the single type allowed at the root
		Element = 6
	}

	/// <summary>
	/// Specifies the attribute value source.
	/// </summary>
	[IsScriptRelevant]
	public enum LogicAttributeValueSource
	{
		/// <summary>
		/// No attribute value source.
		/// </summary>
		None,

		/// <summary>
		/// Attribute value was set as a default value.
		/// </summary>
		Default,

		/// <summary>
		/// Atrribute value was set by rule assignment.
		/// </summary>
		RuleAssignment = 3,

		/// <summary>
		/// Attribute value was set because it was the only valid value.
		/// </summary>
		OnlyOneValueValid,

		/// <summary>
		/// Atrribute value was set by user input.
		/// </summary>
		ManuallyInput = 9,

		/// <summary>
		/// Attribute value was set by inheritance from global attribute, document template item or document set item.
		/// </summary>
		Inheritance = 10,

		/// <summary>
		/// Attribute value was set by script execution.
		/// </summary>
		Script,
		// a value set through the API, neither typed in by the user nor by a script (stored: appended)
		User = 12,
		// name Common.CommonTypes' ConfiguratorAttributeInfo uses: a value copied from another attribute (appended, nothing sets it yet)
		ATTRIBUTE_COPY = 13
	}

	/// <summary>
	/// Specifies the modules.
	/// </summary>
	[IsScriptRelevant]
	public enum ModuleName
	{
		/// <summary>
		/// Calculation editor module.
		/// </summary>
		CalculationEditor,

		/// <summary>
		/// Calculation master data module.
		/// </summary>
		CalculationMasterData,

		/// <summary>
		/// Project list module.
		/// </summary>
		ProjectList,

		/// <summary>
		/// Proposal list module.
		/// </summary>
		ProposalList,

		/// <summary>
		/// Project editor module.
		/// </summary>
		ProjectEditor,

		/// <summary>
		/// Proposal editor module.
		/// </summary>
		ProposalEditor,

		/// <summary>
		/// Pricing editor module.
		/// </summary>
		PricingEditor,

		/// <summary>
		/// Pricelist editor module.
		/// </summary>
		PriceListEditor,

		/// <summary>
		/// Configuration editor module.
		/// </summary>
		ConfigurationEditor,

		/// <summary>
		/// Configurator module.
		/// </summary>
		Configurator,

		/// <summary>
		/// Product selection module.
		/// </summary>
		ProjectSelection,

		/// <summary>
		/// Element data module.
		/// </summary>
		ElementData,

		/// <summary>
		/// Product Configuration list module.
		/// </summary>
		ProductConfigurationList,

		/// <summary>
		/// ConstructionKit module.
		/// </summary>
		ConstructionKit,

		/// <summary>
		/// Elements module.
		/// </summary>
		Elements,

		/// <summary>
		/// CalculationCards module.
		/// </summary>
		CalculationCards,

		/// <summary>
		/// Shopping cart.
		/// </summary>
		ShoppingCart,
		Undefined,
	}

	/// <summary>
	/// Specifies what is loaded for a configurator.
	/// </summary>
	public enum LoadConfiguratorMode
	{
		/// <summary>
		/// Load everything.
		/// </summary>
		All = 0,

		/// <summary>
		/// Load attributes and logic only.
		/// </summary>
		AttributesAndLogic = 1,
		// modes the business layer uses: without any logic, and attributes without structure item logic
		WithoutLogic = 2, AttributeView = 3,
		// names the business layer uses; the logic's modes load the kit and GUI definitions as editing does
		AsEditMaster = All, Current = All, EditConfigurator = All, ConsumeConfigurator = AttributesAndLogic,
		AlsoWithLogic = All, Normal = All, Visualization = All, LoadAsNotAssignedComponent = All, NoCheckOfConfiguratorIfVersionItemIsAlreadyLoaded = All
	}

	/// <summary>
	/// Specifies the user rights to the projects.
	/// </summary>
	[IsScriptRelevant]
	public enum LoadProjectUserRightEnums
	{
		/// <summary>
		/// Shows all projects.
		/// </summary>
		AllProjects,

		/// <summary>
		/// Shows own projects.
		/// </summary>
		OwnProjects,

		/// <summary>
		/// Shows own business field projects.
		/// </summary>
		OwnBusifieldProjects,

		/// <summary>
		/// Shows own supplier projects.
		/// </summary>
		OwnSupplierProjects,

		/// <summary>
		/// Shows own user group projects.
		/// </summary>
		OwnUserGroupProjects,

		/// <summary>
		/// Shows own user group projects and the projects of the owner of the olwn user group projects.
		/// </summary>
		OwnUserGroupProjectsRegardingOwner,
	}

	/// <summary>
	/// Specifies the user rights to the proposals ("Angebotspositionen").
	/// </summary>
	[IsScriptRelevant]
	public enum LoadProposalUserRightEnums
	{
		/// <summary>
		/// Shows all proposals.
		/// </summary>
		AllProposals,

		/// <summary>
		/// Shows own proposals.
		/// </summary>
		OwnProposals,

		/// <summary>
		/// Shows own businessfield proposals.
		/// </summary>
		OwnBusifieldProposals,

		/// <summary>
		/// Shows own supplier proposals.
		/// </summary>
		OwnSupplierProposals,

		/// <summary>
		/// Shows own user group proposals.
		/// </summary>
		OwnUserGroupProposals,

		/// <summary>
		/// Shows own user group proposals and the proposals of the owner of the olwn user group proposals.
		/// </summary>
		OwnUserGroupProposalsRegardingOwner1,

		/// <summary>
		/// Shows own user group proposals and the proposals of the owner of the own user group proposals and shows all proposals locked by users(user group).
		/// </summary>
		OwnUserGroupProposalsRegardingOwner2,

		/// <summary>
		/// Shows own user group proposals and the proposals of the owner of the own user group proposals and the proposals he has locked.
		/// </summary>
		OwnUserGroupProposalsRegardingOwner3,
	}

	/// <summary>
	/// Do not change order of enums.
	/// </summary>
	[IsScriptRelevant]
	public enum AOSelectType
    {
		/// <summary>
		/// Each value is the character code of its letter, for example 'A' is 65 and 'O' is 79, and
		/// None stays 0; a new member needs a letter not yet used.
		/// </summary>
		None = 0,
        Alternative = 'A',
		Option ='O', 
		CustomerSupplied = 'C',
        Existing='E',
		Included='I',
		Future='F'
	}

	/// <summary>
	/// Specifies the basic price editable propery of config item.
	/// </summary>
	[IsScriptRelevant]
	public enum BasicPriceEditable
	{
		/// <summary>
		/// Undefined property, can not be set.
		/// </summary>
		Undefine = -1,
		/// <summary>
		/// User can editable price.
		/// </summary>
		Can,
		/// <summary>
		/// User can not editable price.
		/// </summary>
		CanNot,
		/// <summary>
		/// CanAlways can not editable price for different basicprice(s) but from catalog can editable value.
		/// </summary>
		CanAlways,
		/// <summary>
		///  Must will editabel basicprice
		/// </summary>
		Must
	}

	/// <summary>
	/// Specifies the icons for configuration item.
	/// </summary>
	[IsScriptRelevant]
	public enum IconConfigurationItem
	{
		/// <summary>
		/// Unknown icon.
		/// </summary>
		Unknown = -1,
		/// <summary>
		/// Root icon.
		/// </summary>
		Root,
		/// <summary>
		/// Configurator icon.
		/// </summary>
		Configurator,
		/// <summary>
		/// PriceList icon
		/// </summary>
		PriceList,
		/// <summary>
		/// Priced icon.
		/// </summary>
		Priced,
		/// <summary>
		/// Textitem icon.
		/// </summary>
		Text,
		/// <summary>
		/// Classification icon.
		/// </summary>
		Classification,
		/// <summary>
		/// Configurator with valid attributes icon.
		/// </summary>
		ConfiguratorValid,
		/// <summary>
		/// Configurator with invalid attributes icon.
		/// </summary>
		ConfiguratorInvalidAttributes,
		/// <summary>
		/// Configurator where no attributes are configured icon.
		/// </summary>
		ConfiguratorNotConfigured,
		/// <summary>
		/// Documentset icon.
		/// </summary>
		DocumentSet,
		/// <summary>
		/// DocumentTemplate icon.
		/// </summary>
		DocumentTemplate
	}

	/// <summary>
	/// Specifies the validity status of configutator.
	/// </summary>
	[IsScriptRelevant]
	public enum ConfiguratorValidityStatus
	{
		/// <summary>
		/// Configurator has no valid attributes.
		/// </summary>
		InvalidAttributes,

		/// <summary>
		/// Configurator has a valid attributes.
		/// </summary>
		Valid,

		/// <summary>
		/// Configurator where no attributes are configured.
		/// </summary>
		NotConfigured,
		// names the business layer uses
		InvalidValues = InvalidAttributes, ValidValues = Valid,
		None = NotConfigured, Undefined = NotConfigured, CheckNeeded = NotConfigured, NotYetChecked01 = NotConfigured
	}
	/// <summary>
	/// Specifies the display states.
	/// </summary>
	[IsScriptRelevant]
	public enum EditState
	{
		/// <summary>
		/// None of the display states.
		/// </summary>
		None,
		/// <summary>
		/// Editing state is on.
		/// </summary>
		Editing,
		/// <summary>
		/// TechnicalOk display state is on.
		/// </summary>
		TechnicalOk,
		/// <summary>
		/// Released display state is on.
		/// </summary>
		Released,
		// further states the business layer and the validators use (stored: appended)
		Delete = 4, Finish, Fix, Disabled, EnergyMrs, FreezeOfPrices, ReleasedQuantityStructure
	}

	/// <summary>
	/// Specifies the sources of the change of a config item property.
	/// </summary>
	[IsScriptRelevant]
	public enum ConfigurationItemPropertyWithValueSource
	{
		/// <summary>
		/// Technical data.
		/// </summary>
		TechnicalData,
		/// <summary>
		/// Element group.
		/// </summary>
		ElementGroup,
		/// <summary>
		/// Type of procurement.
		/// </summary>
		TypeOfProcurement,
		/// <summary>
		/// Deliver 1.
		/// </summary>
		Deliver1,
		/// <summary>
		/// Deliver type 1.
		/// </summary>
		DeliverTyp1,
		/// <summary>
		///  Deliver 2.
		/// </summary>
		Deliver2,
		/// <summary>
		/// Delivery type 2
		/// </summary>
		DeliverTyp2,
		/// <summary>
		/// Cost group.
		/// </summary>
		CostGroup,
		/// <summary>
		/// Price period.
		/// </summary>
		PricePeriod,
		/// <summary>
		/// CurrencyBuy.
		/// </summary>
		CurBuy,
		/// <summary>
		/// CurrencySell.
		/// </summary>
		CurSel,
		/// <summary>
		/// Incoterm
		/// </summary>
		Incoterm,
		/// <summary>
		/// Incoterm source location
		/// </summary>
		IncotermSourceLocation,
		/// <summary>
		/// Incoterm destination
		/// </summary>
		IncotermDestination,
		/// <summary>
		/// Incoterm destination location
		/// </summary>
		IncotermDestinationLocation,
		/// <summary>
		/// Incoterm country
		/// </summary>
		IncoCountry,
		/// <summary>
		/// Technical group
		/// </summary>
		TechnicalArea,
		/// <summary>
		/// Price per piece.
		/// </summary>
		PricePerPiece,
		/// <summary>
		/// Material weight
		/// </summary>
		WeightPerPiece = 20,
		/// <summary>
		/// Pos no for proposal
		/// </summary>
		Posno,
		/// <summary>
		/// Quantity
		/// </summary>
		Quantity = 24,
		/// <summary>
		/// Material number
		/// </summary>
		MaterialNumber,
        /// <summary>
        /// Calculation Factor
        /// </summary>
        CalculationFactor = 26,
        /// <summary>
        /// Fixed at 27 so that CostPerPiece and the members after it continue from 28 regardless of
        /// gaps earlier in the list.
        /// </summary>
        ConstructionType = 27,
		/// <summary>
		/// Cost per piece
		/// </summary>
		CostPerPiece,
		/// <summary>
		/// PricingItem
		/// </summary>
		PricingItem,
		/// <summary>
		/// Is this pricing item locked("Bepreisungspositionen")
		/// </summary>
		Locked,
		/// <summary>
		/// Unit
		/// </summary>
		Unit,
		/// <summary>
		/// OutputLevel
		/// </summary>
		OutputLevel,
		/// <summary>
		/// Unnumbered members take the previous value plus one, so OutputLevel is 32, Department 33
		/// and ProductPriceGroup 34; inserting a member here renumbers everything after it.
		/// </summary>
		Department,

		/// <summary>
		/// Product Pricegroup
		/// </summary>
		ProductPriceGroup,

        /// <summary>
        /// MultipleCallable flags
        /// </summary>
        MultipleCallableFlags,

        /// <summary>
        /// Long lead item flag
        /// </summary>
        IsLongLeadItem,

        /// <summary>
        /// ExternalSupply item flag
        /// </summary>
        IsExternalSupplyItem,

        /// <summary>
        /// Catalog identifier
        /// </summary>
        CatalogueID,

        ///<summary>
        ///Delivery time
        ///</summary>
        DeliveryTime,
	}

	/// <summary>
	/// Specifies the types of project position logic attribute values.
	/// </summary>
	[IsScriptRelevant]
	public enum PropertyValueSource
	{
		/// <summary>
		/// No priority (+) for manual value.
		/// </summary>
		None = '0',

		/// <summary>
		/// Priority (+) for manual value.
		/// </summary>
		Manually = '1',

		/// <summary>
		/// Logic value.
		/// </summary>
		Logic = '2',

		/// <summary>
		/// Script value.
		/// </summary>
		Script = '3',
	}

	/// <summary>
	/// Specifies the kind of manual proposal properties behavior and it includes calc scripts.
	/// </summary>
	[IsScriptRelevant]
	public enum ProposalValueSource
	{
		/// <summary>
		/// Stored as the character code of '0', which is 48, not as zero.
		/// </summary>
		None = '0',

		/// <summary>
		/// Stored as the character code of '1', which is 49.
		/// </summary>
		Manually = '1',
	}

	/// <summary>
	/// Do not change order of this enumerators because of this enums are used in the data base
	/// </summary>
	[IsScriptRelevant]
	public enum RelevanceType
	{
		/// <summary>
		/// Values are implicit, 0, 1 and 2, and they are held in the database, so the order must
		/// stay fixed.
		/// </summary>
		PriceListAndConfigurator,
		PriceListOnly,
		ConfiguratorOnly,
		// older name
		Alle = PriceListAndConfigurator
	}

	/// <summary>
	/// The gap between 1 and 9 is explicit, so TestMode is 9 and not 2.
	/// </summary>
	[IsScriptRelevant]
	public enum ConfiguratorReleaseStatus
	{
		/// <summary>
		/// Locked is zero and so is also the default value of an unset field.
		/// </summary>
		Locked = 0,

		Released = 1,
		TestMode = 9,
		// names the business layer uses
		Released_100 = Released, Release = Released, DebugExclusive = TestMode
	}

	/// <summary>
	/// Specifies the source of this related data set
	/// </summary>
	[IsScriptRelevant]
	public enum ElementVarFieldType
	{
		/// <summary>
		/// Numbering starts at 1, so zero is not a valid member.
		/// </summary>
		DocumentTemplate = 1,
		DocumentSet = 2,
		MultipleCallableFlags = 3
	}

	/// <summary>
	/// Specifies the event type of the CoreNotificationService
	/// </summary>
	public enum CoreNotificationEvent
	{
		/// <summary>
		/// The exception occured event.
		/// </summary>
		ExceptionOccured = 0,
	}

	/// <summary>
	/// Specifies the protocol mode to control the creation of a protocol when saving.
	/// </summary>
	public enum ConfigurationProtocolMode
	{
		/// <summary>
		/// Never create protocol.
		/// </summary>
		None = 0,

		/// <summary>
		/// Create protocol while saving.
		/// </summary>
		Always = 1,

		/// <summary>
		/// Create protocol while saving after project release.
		/// </summary>
		AfterRelease = 2,

		/// <summary>
		/// Creates a special protocol for the proposal appendix.
		/// </summary>
		ProposalAppendix = 3,
		// names the business layer uses
		Disabled = None, AllowAll = Always, OnlyReleased = AfterRelease, OnlyAppendix = ProposalAppendix
	}

	/// <summary>
	/// Used for dependent source rules
	/// </summary>
	public enum LogicalOperatorType
    { 
		/// <summary>
		/// None is zero and is therefore the default when no operator is set.
		/// </summary>
		None, 
		
		And , 
		
		Or,
		AND = And,
		OR = Or
    }

	/// <summary>
	/// Used for orders with open bracket
	/// </summary>
	public enum RoundBracketType
	{ 
		/// <summary>
		/// Implicit values run from None as 0 to Close3 as 6, so an Open and its Close sit next to
		/// each other in pairs.
		/// </summary>
		None,
		
		Open, 
		Close ,
		Open2, 
		Close2,
		Open3, 
		Close3
	}

	/// <summary>
	/// Values are character codes: 'E' is 69 and 'A' is 65.
	/// </summary>
	[IsScriptRelevant]
	public enum RuleHeaderLogicType
	{
		AttributeRule = 'E', 
		StructureItemRule = 'A',
		// names the business layer uses
		Attribute = AttributeRule, AttributeValueAssignment = AttributeRule, Load = AttributeRule, IMPORTEXPORT = AttributeRule,
		Structure = StructureItemRule, StructureItemRuleHeader = StructureItemRule, CkMaster = StructureItemRule, ElementRule = StructureItemRule,
		// the compiled rules of a whole configurator, loaded in consume mode
		CompleteRuleCache = 'C'
	}

	/// <summary>
	/// Defines all available kinds of modification state of an business object
	/// </summary>
	[Flags]
	public enum ObjectState
	{
		/// <summary>
		/// Object has not been modified
		/// </summary>
		Unchanged = 1,

		/// <summary>
		/// Object has been added
		/// </summary>
		Added = 2,

		/// <summary>
		/// Object has been modified
		/// </summary>
		Modified = 4,

		/// <summary>
		/// Object has been deleted
		/// </summary>
		Deleted = 8,

		Add = Added,
		Create = Added,
		New = Added,
		Updated = Modified,
		Discard = Deleted,
		MarkedForDelete = Deleted,
		MarkedForDeletion = Deleted,
		ObAdded = Added, ObDeleted = Deleted, Unmodified = Unchanged
	}



	/// <summary>
	/// Specifies the locking sections.
	/// </summary>
	[IsScriptRelevant]
	public enum LockSectionType
	{
		/// <summary>
		/// Locking by configurator maintenance.
		/// </summary>
		LockConfiguratorMaintenance,

		/// <summary>
		/// Locking by attribute definition.
		/// </summary>
		LockAttributeDefinition,

		/// <summary>
		/// Locking by construction kit.
		/// </summary>
		LockConstructionKit,

		/// <summary>
		/// Locking by script.
		/// </summary>
		LockScript,

		/// <summary>
		/// Locking by project.
		/// </summary>
		LockProject,

		/// <summary>
		/// Locking by proposal.
		/// </summary>
		LockProposal,

		/// <summary>
		/// Locking by copy proposal.
		/// </summary>
		LockCopyProposal,

		/// <summary>
		/// Locking by header data.
		/// </summary>
		LockProposalHeaderData,

		/// <summary>
		/// Locking by element data.
		/// </summary>
		LockElement,
		// further sections the business layer locks (the name is the lock event)
		CalculationPage, DynamicStructureCreation, ClassVariableProject
	}

	/// <summary>
	/// Specifies the source of the change of a proposal property.
	/// </summary>
	public enum ProposalValueProperty
	{
		/// <summary>
		/// Exchange rate.
		/// </summary>
		ExchangeRate,
	}

	/// <summary>
	/// Specifies the view only by user type
	/// </summary>
	[IsScriptRelevant]
	public enum ProposalViewOnlyByUserType
	{
		/// <summary>
		/// No view only by user
		/// </summary>
		None = 0,

		/// <summary>
		/// Proposal view only by user because it is locked
		/// </summary>
		Locked = 1,

		/// <summary>
		/// Proposal view only by user because it is released
		/// </summary>
		Released = 2,

		/// <summary>
		/// Proposal view only by user explicit
		/// </summary>
		Explicit = 3,

		/// <summary>
		/// Proposal view only by user rights
		/// </summary>
		Rights = 4,

        /// <summary>
        /// Proposal view only by user because it is a TravelMode
        /// </summary>
        TravelMode = 5,
		// names the business layer uses
		Off = None
	}

	/// <summary>
	/// Specifies the protocol action.
	/// </summary>
	public enum ProtocolAction
	{
		/// <summary>
		/// Added.
		/// </summary>
		ADD,

		/// <summary>
		/// Changed.
		/// </summary>
		CHG,

		/// <summary>
		/// Deleted.
		/// </summary>
		DEL
	}

	/// <summary>
	/// Specifies the comment mode.
	/// </summary>
	public enum ProtocolCommentMode
	{
		/// <summary>
		/// No comment required.
		/// </summary>
		None,

		/// <summary>
		/// Comment missing is possible.
		/// </summary>
		Possible,

		/// <summary>
		/// Comment is required to save protocol.
		/// </summary>
		Required,
		// names the business layer uses
		Disabled = None
	}

	/// <summary>
	/// Specifies the name of element data system view names.
	/// </summary>
	[IsScriptRelevant]
	public enum SystemViewElementName
	{
		/// <summary>
		/// View and script element with ElementCalculation
		/// </summary>
		ElementCalculation = 0,
	}

	/// <summary>
	/// Specifies the name of element data system view data names.
	/// </summary>
	[IsScriptRelevant]
	public enum SystemViewElementDataName
	{
		/// <summary>
		/// View and script data with ElementsList
		/// </summary>
		ElementsList = 0,
	}

	/// <summary>
	/// Specifies the name of element data system view names.
	/// </summary>
	[IsScriptRelevant]
	public enum SystemViewName
	{
		/// <summary>
		/// Undefined view
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// View and script configuration of component
		/// </summary>
		Configuration = 1,

		/// <summary>
		/// View and script selection configuration of component
		/// </summary>
		SourceConfiguration = 2,
		ConfigurationEditorElement = 3, ConfigurationEditorPosition = 4,
		[Description("Configuration")] Configurations = Configuration, [Description("SourceConfiguration")] ConfigurationArticles = SourceConfiguration
	}

	/// <summary>
	/// Specifies the type of structure item insert mode
	/// </summary>
	[IsScriptRelevant]
	public enum TreeStructureItemInsertMode
	{
		/// <summary>
		/// Insert before item.
		/// </summary>
		Before = 0,

		/// <summary>
		/// Insert after item.
		/// </summary>
		After,

		/// <summary>
		/// Insert first position.
		/// </summary>
		First,

		/// <summary>
		/// Insert last position.
		/// </summary>
		Last,

		/// <summary>
		/// Add child position.
		/// </summary>
		AddChild,

		/// <summary>
		/// Add fist child position.
		/// </summary>
		AddFirstChild,

		/// <summary>
		/// Replace 
		/// </summary>
		Replace
	}

	/// <summary>
	/// Used for comparisons in source rules (filter)
	/// </summary>
	public enum EqualityOperatorType
    {
		/// <summary>
		/// None is zero, the default for an unset comparison; the later values follow declaration
		/// order.
		/// </summary>
		None,

        Equal,

        NotEqual,

        Greater,

        Less,

        LessOrEqual,

        GreaterOrEqual,

        Like
    }

	/// <summary>
	/// Used for comparisons in source rules (filter)
	/// </summary>
	public enum FunctionOperatorType {

		/// <summary>
		/// None is zero; reordering the members changes their numeric values.
		/// </summary>
		None,

		/// <summary>
		/// Is the value the ischl. NULL value.
		/// </summary>
		IsNull,

		/// <summary>
		/// Delete the leading and trailing spaces from a text string.
		/// </summary>
		Trim,

		/// <summary>
		/// Determine the length of a character string.
		/// </summary>
		Len,

		/// <summary>
		/// Extracts a substring from a text string with a fixed number of characters and from a defined position.
		/// </summary>
		Substring,

		/// <summary>
		/// Converts all characters of a text string to uppercase.
		/// </summary>
		Upper,

		/// <summary>
		/// Converts all characters of a text string to lowercase.
		/// </summary>
		Lower,

		/// <summary>
		/// Replace a substring with a character string at a specific position.
		/// </summary>
		Replace,

		/// <summary>
		/// Determine the current system time as a date and time value.
		/// </summary>
		Now,

		/// <summary>
		/// Determine the current system date as a date and time value.
		/// </summary>
		Today,
		
		/// <summary>
		/// Determines whether the first parameter begins with the 2nd parameter.
		/// </summary>
		StartsWith,
		
		/// <summary>
		/// Determines whether the first parameter ends with the 2nd parameter.
		/// </summary>
		EndsWith,
		
		/// <summary>
		/// Determines whether the first parameter contains the 2nd parameter.
		/// </summary>
		Contains,
		Length = Len,
		Null = IsNull,
		SubString = Substring,
		GetDate = Now,
		GetDateStamp = Today
	}

	/// <summary>
	/// Used for comparisons in source rules (filter)
	/// </summary>
	public enum UnaryOperatorType {

		/// <summary>
		/// ~
		/// </summary>
		BitwiseNot,

		/// <summary>
		/// +
		/// </summary>
		Plus,

		/// <summary>
		/// -
		/// </summary>
		Minus,

		/// <summary>
		/// !
		/// </summary>
		Not,

		/// <summary>
		/// Takes value 4 after Not; it is separate from FunctionOperatorType.IsNull, which has a
		/// different value.
		/// </summary>
		IsNull
	}

	/// <summary>
	/// Specifies how duplicates are handled
	/// </summary>
	public enum TDuplicates
	{
		/// <summary>
		/// Ignore is zero and so is the default handling.
		/// </summary>
		Ignore,

		Accept,

		Error
	}

	/// <summary>
	/// Specifies the type of tree item event
	/// </summary>
	public enum ETreeItemEvent
	{
		/// <summary>
		/// Implicit values from 0 to 6, in declaration order.
		/// </summary>
		ValueAccessed,

		ValueChanged,

		TreeItemChanged,

		ChildOrderChanged,

		ChildAdded,

		ChildDeleted,

		ChildsCleared
	}

	/// <summary>
	/// Determines how rows in the SQL tables are numbered
	/// </summary>
	[Flags]
	public enum MaxRowNumberState
	{
		/// <summary>
		/// Number of all rows are unlimited.
		/// </summary>
		MaxRowNumberUnlimited = 0x01,

		/// <summary>
		/// Does not check the number of rows
		/// </summary>
		NotCheckMaxRowNumber = 0x02,

		/// <summary>
		/// Number of rows is less than or equal to the value in MaxRowNumberAutoLoad 
		/// </summary>
		LessOrEqualMaxRowNumberAutoLoad = 0x04
	}

	#endregion

	#region DataTypes

	/// <summary>
	/// Represents the method that converts a tree structure item to a string
	/// </summary>
	/// <typeparam name="T">Type of data content.</typeparam>
	/// <returns>Contration item represented in string.</returns>
	public delegate string TreeItemToString<T>(TreeStructureItem<T> item);

	/// <summary>
	/// Represents the method that handles the event, which will occur before a call the value of an object, or after that value has been retrieved.
	/// </summary>
	/// <typeparam name="T">Type of data content</typeparam>
	/// <param name="sender">Callign tree item</param>
	/// <param name="e">TreeStructureEventArgs<T></param>
	public delegate void TreeStructureEventHandler<T>(object sender, TreeStructureEventArgs<T> e);

	/// <summary>
	/// Represents string list sort compare method
	/// </summary>
	public delegate int TStringListSortCompare(TStringList AList, int AIndex1, int AIndex2);

	#endregion

	#region Constants

	/// <summary>
	/// FilterSettingsConst
	/// </summary>
	public static class FilterSettingsConst
	{
		/// <summary>
		/// Setting unlimited
		/// </summary>
		public const int MaxRowNumberUnlimited = -1;
	}

	#endregion

	#region Flags

	/// <summary>
	/// Single bits, so several can be combined; for example Delimiter and NameValueSeparator
	/// together give 5.
	/// </summary>
	[Flags]
	internal enum TStringsDefined
	{
		/// <summary>
		/// Each member is a separate bit so that flags combine with bitwise or.
		/// </summary>
		Delimiter = 0x1,
		QuoteChar = 0x2,
		NameValueSeparator = 0x4,
	}

	#endregion
}
