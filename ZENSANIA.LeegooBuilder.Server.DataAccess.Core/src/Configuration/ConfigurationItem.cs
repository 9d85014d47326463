/*
 * Holds one node of a proposal's configuration tree as a change-tracked row of the KONFIG_BASE
 * table. Public backing fields carry DatabaseFieldMapping attributes for the mapping layer, and
 * wrapping properties notify listeners and hand prior values to the ObjectChangeTracker. Much
 * state lives outside columns: a keyed var-field collection (edit state, locks, forty pricing
 * expressions), a positional Flags digit string whose unset positions fall back to the Element's
 * base data, and a ValueSources string with one character per property recording where its value
 * came from. Tree-derived values walk TreeItem toward the root, and quantity or edit-state changes
 * refresh the items of the branch. Notifications can be suspended with
 * SetSuspendingPropertyChanged, which queues names and tree cascades and replays them on resume,
 * while the serialization hooks switch off ID syncing during deserialization and strip tracked
 * entities from the original values before sending.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using IConfigurationItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IConfigurationItem;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{

    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("KONFIG_BASE")]
    public partial class ConfigurationItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
                                               ,IConfigurationItem, ICreatorModifier
    {
        /// <summary>
        /// Names queued while notifications are suspended. A HashSet means each name is sent only
        /// once when notifications resume.
        /// </summary>
        private HashSet<string> _pendingPropertyNames;
        /// <summary>
        /// Set instead of running the quantity cascade while notifications are suspended.
        /// SetSuspendingPropertyChanged reads and clears it when notifications resume.
        /// </summary>
        private bool _hasPendingQuantityTreeCascade;
        /// <summary>
        /// Set by the EditState setter while suspended, so the branch-wide EditStateInherited
        /// refresh runs once on resume rather than per change.
        /// </summary>
        private bool _hasPendingEditStateTreeCascade;
        /// <summary>
        /// Backing field for BaseCalculationDataItem. The setter also pushes the value onto the
        /// current Element, if there is one.
        /// </summary>
        private StammCalculationDataItem _baseCalculationDataItem;
        /// <summary>
        /// Set only by the provider-taking constructors. Initialize passes it to the new
        /// LocalAttributes, so an item built with another constructor passes null there.
        /// </summary>
        private readonly ILeegooBuilderProvider _provider;
        /// <summary>
        /// Lazily created wrapper bound to this instance. Clone nulls it so a clone builds its own
        /// wrapper instead of sharing one that points back at the source.
        /// </summary>
        private GroupCharacteristicsField _groupCharacteristicsField;
        /// <summary>
        /// Same lazy, per-instance wrapper pattern as _groupCharacteristicsField, also reset by
        /// Clone.
        /// </summary>
        private GroupCharacteristicsValueSourceField _groupCharacteristicsValueSourceField;
        /// <summary>
        /// Snapshot written by the ConfiguratorValidity setter. Null means no snapshot yet, and the
        /// LastConfiguratorValidity getter then falls back to the current validity.
        /// </summary>
        private ConfiguratorValidityStatus? _lastConfiguratorValidity;
        /// <summary>
        /// Has no column mapping. It travels through the DataMember on SubconfigurationValidity,
        /// and changes to it refresh the icon and invalid-state properties.
        /// </summary>
        private ConfiguratorValidityStatus? _subconfigurationValidity;
        /// <summary>
        /// In-memory flag with no column. Its setter raises PropertyChanged only on a real change
        /// and never records an original value, so it does not mark the item as changed through the
        /// tracker.
        /// </summary>
        private bool _hasAnySpecializedLongText;
        /// <summary>
        /// Public backing fields are what the mapping layer reads and writes by their
        /// DatabaseFieldMapping. Writing one directly skips the tracked property setter, so no
        /// original value is recorded and no notification is raised.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SWITCHES")]
        public int _Switches;
        /// <summary>
        /// Backing field for DeliveryTime. Direct writes skip the script value-source marking that
        /// the property setter performs.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LIEFERZEIT")]
        public double? _DeliveryTime;

        /// <summary>
        /// Matches nameof(IsPricingItem), so code that needs the property name as a string constant
        /// gets the same text.
        /// </summary>
        public const string IsPricingItemPropertyName = "IsPricingItem";

        /// <summary>
        /// Primary key column. The ComponentID property refuses changes while tracking is on unless
        /// the item is Added.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID", IsPrimaryKey = true)]
        public Guid _ComponentID;
        /// <summary>
        /// The DatabaseFieldSize attributes give column widths, here ten characters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string _LFDNR;
        /// <summary>
        /// Parent key in the stored row. IsRoot is decided from this value, not from TreeItem, so
        /// an item counts as root only when this is null.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PAREN")]
        public Guid? _ParentID;
        /// <summary>
        /// Backing field for Posi, tracked like the other mapped columns.
        /// </summary>
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _Posi;
        /// <summary>
        /// Foreign key of the owning proposal. Its setter drops a Proposal navigation object whose
        /// ID no longer matches.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
        public Guid? _InternalProposalID;
        /// <summary>
        /// Backing field for CatalogueID. Changes made through the property by the script engine
        /// mark CatalogueIDValueSource as Script.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BGRNR")]
        [DatabaseFieldSize(25)]
        public string _CatalogueID;
        /// <summary>
        /// Backing field for TechnicalArea, copied from the element by Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SACHBER")]
        public int? _TechnicalArea;
        /// <summary>
        /// Backing field for MaterialNumber, limited to twenty characters by its size attribute.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STLMATNR")]
        [DatabaseFieldSize(20)]
        public string _MaterialNumber;
        /// <summary>
        /// Non-null marks the item as having a configurator. This decides HasConfigurator,
        /// ConfiguratorValidity and the icon choice.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_ID")]
        public Guid? _ConfiguratorVersionID;
        /// <summary>
        /// Backing field for MasterStructureItemID. Its setter has no change hook.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID")]
        public Guid? _MasterStructureItemID;
        /// <summary>
        /// Foreign key of Element. The setter clears a loaded Element that has a different
        /// InternalElementID.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid? _InternalElementID;
        /// <summary>
        /// Backing field for ElementID, which ToString puts in front of the description.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MATNR")]
        [DatabaseFieldSize(20)]
        public string _ElementID;
        /// <summary>
        /// Backing field for PricePerPiece. Script changes mark PricePerPieceValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "EPREIS")]
        public double? _PricePerPiece;
        /// <summary>
        /// Own quantity of the item. Effective and stored totals multiply it by the parent's
        /// values.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MENGE")]
        public double? _Quantity;
        /// <summary>
        /// When set, QuantityTotalEffective returns it instead of the multiplied chain.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AWMENGE")]
        public double? _DifferingQuantity;
        /// <summary>
        /// The value 1 makes the quantity-prefixed descriptions show DifferingQuantity instead of
        /// Quantity.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MENGEHERKUNFT")]
        public int? _DifferingQuantitySource;
        /// <summary>
        /// Key of the item referenced as DifferingQuantityItem. It is kept in step with that
        /// navigation property outside deserialization.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AWMENGE_LFDID")]
        public Guid? _DifferingQuantityReferenceID;
        /// <summary>
        /// Backing field for TypeOfProcurement, copied from the element by Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BESCHART")]
        public int? _TypeOfProcurement;
        /// <summary>
        /// Integer column. The property name reads as a flag, but the value is stored and compared
        /// as an int.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LANGLAUF")]
        public int? _IsLongLeadItem;
        /// <summary>
        /// OutputLevelInherited takes the highest of these along the path to the root.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AUSGLEV")]
        public int? _OutputLevel;
        /// <summary>
        /// Backing field for TechnicalData, with a 500-character column.
        /// </summary>
        [DatabaseFieldMapping(DbField = "NOTIZ")]
        [DatabaseFieldSize(500)]
        public string _TechnicalData;
        /// <summary>
        /// Backing field for Origin. Its setter has no value-source hook.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SOURCED")]
        public int? _Origin;
        /// <summary>
        /// Copied from the element in Initialize. Script changes mark WeightPerPieceValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "EGEWICHT")]
        public double? _WeightPerPiece;
        /// <summary>
        /// Backing field for TotalWeight. Nothing in this class computes it.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VGEWICHT")]
        public double? _TotalWeight;
        /// <summary>
        /// Backing field for TotalWeightPerPiece. Nothing in this class computes it.
        /// </summary>
        [DatabaseFieldMapping(DbField = "GGEWICHT")]
        public double? _TotalWeightPerPiece;
        /// <summary>
        /// Backing field for CostPerPiece. Script changes mark CostPerPieceValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KOSTEN")]
        public double? _CostPerPiece;
        /// <summary>
        /// Backing field for ItemNumber, limited to thirty characters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SSITEMNR")]
        [DatabaseFieldSize(30)]
        public string _ItemNumber;
        /// <summary>
        /// Backing field for CostGroup, copied from the element by Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MGKOSTENGRP")]
        public int? _CostGroup;
        /// <summary>
        /// Backing field for BU01. Its property records changes but has no further hook.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BU01")]
        [DatabaseFieldSize(500)]
        public string _BU01;
        /// <summary>
        /// Backing field for BU02. Its property records changes but has no further hook.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BU02")]
        [DatabaseFieldSize(500)]
        public string _BU02;
        /// <summary>
        /// Positional string read and written by GetGroupCharacteristic and SetGroupCharacteristic,
        /// where only '1' counts as true.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BOOLS")]
        [DatabaseFieldSize(100)]
        public string _GroupCharacteristics;
        /// <summary>
        /// One-character column behind AOSelectType. An empty or null value reads as None.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AOSELECT")]
        [DatabaseFieldSize(1)]
        public string _Aoselect;
        /// <summary>
        /// Stores a ConfiguratorValidityStatus as its int value. Changing it recomputes the
        /// subconfiguration validity of ancestors.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VALIDP")]
        public int? _IsValid;
        /// <summary>
        /// Backing field for PriceInfo.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PREISINFO")]
        [DatabaseFieldSize(500)]
        public string _PriceInfo;
        /// <summary>
        /// Backing field for ProductPriceGroup. Script changes mark ProductPriceGroupValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PRODPRGRP")]
        public int? _ProductPriceGroup;
        /// <summary>
        /// Copied from the element's IsExternalSupply in Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FREMDP")]
        public int? _IsExternalSupplyItem;
        /// <summary>
        /// Backing field for CurBuy, up to five characters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CURBUY")]
        [DatabaseFieldSize(5)]
        public string _CurBuy;
        /// <summary>
        /// Backing field for CurSel, up to five characters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CURSEL")]
        [DatabaseFieldSize(5)]
        public string _CurSel;
        /// <summary>
        /// Backing field for Deliver1. Script changes mark Deliver1ValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "DELIVER1")]
        public int? _Deliver1;
        /// <summary>
        /// Backing field for DeliverTyp1. Script changes mark DeliverTyp1ValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "DELIVTYP1")]
        public int? _DeliverTyp1;
        /// <summary>
        /// Backing field for Deliver2. Script changes mark Deliver2ValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "DELIVER2")]
        public int? _Deliver2;
        /// <summary>
        /// Backing field for DeliverTyp2. Script changes mark DeliverTyp2ValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "DELIVTYP2")]
        public int? _DeliverTyp2;
        /// <summary>
        /// Backing field for Department, copied from the element by Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "DEPARTMENT")]
        public int? _Department;
        /// <summary>
        /// Backing field for Incoterm. Script changes mark IncotermValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "INCOTERM")]
        public int? _Incoterm;
        /// <summary>
        /// Backing field for PricePeriod. Script changes mark PricePeriodValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PREISPERIOD")]
        public int? _PricePeriod;
        /// <summary>
        /// Backing field for IncotermSourceLocation, marked by script changes like the other
        /// incoterm fields.
        /// </summary>
        [DatabaseFieldMapping(DbField = "INCOTLOC")]
        public int? _IncotermSourceLocation;
        /// <summary>
        /// Backing field for IncotermDestination, marked by script changes like the other incoterm
        /// fields.
        /// </summary>
        [DatabaseFieldMapping(DbField = "INCOTOINC")]
        public int? _IncotermDestination;
        /// <summary>
        /// Backing field for IncotermDestinationLocation, marked by script changes like the other
        /// incoterm fields.
        /// </summary>
        [DatabaseFieldMapping(DbField = "INCOTOLOC")]
        public int? _IncotermDestinationLocation;
        /// <summary>
        /// Backing field for Posno, up to thirty characters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "POSNO")]
        [DatabaseFieldSize(30)]
        public string _Posno;
        /// <summary>
        /// One character per ConfigurationItemPropertyWithValueSource index, at most 40. Trailing
        /// None entries are trimmed away.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VALUESOURCES")]
        [DatabaseFieldSize(40)]
        public string _ValueSources;
        /// <summary>
        /// Stored total quantity, written by ChangeQuantityTotal from Quantity and the parent's
        /// stored total.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MENGEAUFTR")]
        public double? _QuantityTotal;
        /// <summary>
        /// Positional flag string of up to twenty characters. Positions the string does not reach
        /// fall back to the element's flags.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FLAGS")]
        [DatabaseFieldSize(20)]
        public string _Flags;
        /// <summary>
        /// Backing field for CalculationFactor. Script changes mark CalculationFactorValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VKFAK")]
        public double? _CalculationFactor;
        /// <summary>
        /// Backing field for IsProtectedFromDeletion. The property only records and notifies.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LOESCHSCHUTZ")]
        public int? _IsProtectedFromDeletion;
        /// <summary>
        /// Separate int column. Changing it also notifies IsPricingItemEffective, though that
        /// property reads Flags.
        /// </summary>
        [DatabaseFieldMapping(DbField = "TENDER")]
        public int? _IsPricingItem;
        /// <summary>
        /// Backing field for CalculationResults. The -1 size attribute lets the column hold long
        /// text.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CALCPO")]
        [DatabaseFieldSize(-1)]
        public string _CalculationResults;
        /// <summary>
        /// Backing field for ReferenceID.
        /// </summary>
        [DatabaseFieldMapping(DbField = "GUIDREF")]
        public Guid? _ReferenceID;
        /// <summary>
        /// Backing field for ConstructionType, copied from the element by Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CONSTRTYPE")]
        public int? _ConstructionType;
        /// <summary>
        /// The value 1 makes HasAnySpecializedDescription true.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BENIDFLAG")]
        public int? _HasSpecializedDescription;
        /// <summary>
        /// Creation timestamp column, set from outside this class.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        /// <summary>
        /// Change timestamp column, set from outside this class.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        /// <summary>
        /// Creator key, also exposed as CreatorID for the creator/modifier interface.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        /// <summary>
        /// Modifier key, also exposed as ModifierID.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        /// <summary>
        /// Backing field for IncoCountry. Script changes mark IncoCountryValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "INCOCTRY")]
        public int? _IncoCountry;
        /// <summary>
        /// Backing field for CalculationTextResults, a long text column like CalculationResults.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CALCPOTEXT")]
        [DatabaseFieldSize(-1)]
        public string _CalculationTextResults;
        /// <summary>
        /// Holds the source as the int value of its digit character. AoSelectPropertyValueSource
        /// converts in both directions.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AOSELECTSOURCE")]
        public int? _AoSelectValueSource;
        /// <summary>
        /// Backing field for BoolsValueSource.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BOOLSSOURCE")]
        [DatabaseFieldSize(100)]
        public string _BoolsValueSource;
        /// <summary>
        /// The value 1 means HasSpecializedMaterialData is true.
        /// </summary>
        [DatabaseFieldMapping(DbField = "HASMATERIALDATA")]
        public int? _HasMaterialData;
        /// <summary>
        /// Backing field for Unit, set from the element near the end of Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MEINHEIT")]
        public int? _Unit;
        /// <summary>
        /// Backing field for ElementGroup, copied from the element by Initialize.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MATART")]
        public int? _ElementGroup;
        /// <summary>
        /// Has no column mapping. It still travels through the DataMember on CreatorName and is
        /// tracked like a column.
        /// </summary>
        public string _CreatorName;
        /// <summary>
        /// Has no column mapping. It is serialized and tracked through ModifierName.
        /// </summary>
        public string _ModifierName;

        /// <summary>
        /// Backing fields for navigation objects. Only some of their setters keep a foreign-key ID
        /// in step.
        /// </summary>
        private ConfiguratorVersionItem _ConfiguratorVersionItem;
        private ComponentCustomDefinitionValues _ComponentCustomDefinitionValues;
        private Configuration _ConfigurationItemForDifferingQuantity_L;
        private ConfigurationItem _DifferingQuantityItem;
        private Proposal _Proposal;
        private ComponentVarFields _ComponentVarfields;
        private ConfigCalculationData _ConfigCalculationData;
        private GlobalAttributes _GlobalAttributes;
        private LocalAttributes _LocalAttributes;
        private ComponentDictionary _Dictionary;
        private ConfigEntries _ConfigEntries;
        private ComponentDocuments _ComponentDocuments;
        private ConfigMaterialData _ConfigMaterialData;
        private Element _Element;

        /// <summary>
        /// Yields -1 when the item is not attached to a tree node.
        /// </summary>
        public int AbsoluteIndex => TreeItem?.AbsoluteIndex ?? -1;
        /// <summary>
        /// One-based counterpart of AbsoluteIndex, so a detached item gives 0.
        /// </summary>
        public int AbsolutePosition => AbsoluteIndex + 1;

        /// <summary>
        /// Reference equality decides whether anything changes. The value is copied onto the
        /// Element present at assignment time, and an Element attached later does not receive it
        /// from here.
        /// </summary>
        [DataMember]
        public StammCalculationDataItem BaseCalculationDataItem
        {
            get => _baseCalculationDataItem;
            set
            {
                if (ReferenceEquals(_baseCalculationDataItem, value)) return;
                SendPropertyChanging(nameof(BaseCalculationDataItem));
                _baseCalculationDataItem = value;
                if (Element != null)
                {
                    Element.StammCalculationDataItem = value;
                }
                SendPropertyChanged(nameof(BaseCalculationDataItem));
            }
        }

        private CalculationDataField _calculationDataField;
        /// <summary>
        /// Created on first read and bound to this item. Clone resets it so the copy builds its
        /// own.
        /// </summary>
        public CalculationDataField CalculationDataField => _calculationDataField ?? (_calculationDataField = new CalculationDataField(this));

        public bool? CanCallProductDelete { get; set; }

        public bool? CanCallProductEdit { get; set; }

        public bool? CanCallProductInfo { get; set; }

        /// <summary>
        /// Returns a fresh list built under the tree node's SyncRoot lock, so later tree changes do
        /// not alter it. It is null, not empty, when there is no tree node.
        /// </summary>
        public IList<ConfigurationItem> Children
        {
            get
            {
                if (TreeItem == null) return null;
                lock (TreeItem.SyncRoot)
                {
                    return (TreeItem.Children).Select(x => x.Value).ToList();
                }
            }
        }
        /// <summary>
        /// Zero both for a leaf and for an item with no tree node.
        /// </summary>
        public int Count => TreeItem?.Children.Count ?? 0;

        /// <summary>
        /// Alias for the navigation property, exposed under the interface-facing name.
        /// </summary>
        public ComponentCustomDefinitionValues CustomDefinitionValues => this.ComponentCustomDefinitionValues;

        /// <summary>
        /// Null both when there are no children and when there is no tree node.
        /// </summary>
        public ConfigurationItem FirstChild => TreeItem?.Children.FirstOrDefault()?.Value;

        /// <summary>
        /// True when any calculation-data entry holds any field with a value. A missing
        /// ConfigCalculationData gives false.
        /// </summary>
        public bool HasAnySpecializedCalculationData => ConfigCalculationData?.Any(item => item.CalculationFields.Values.Any(value => value.HasValue)) ?? false;

        [Category(@"Description")]
        public bool HasAnySpecializedDescription => HasSpecializedDescription == 1;

        /// <summary>
        /// Flag kept in memory and raised only on a real change.
        /// </summary>
        public bool HasAnySpecializedLongText
        {
            get => _hasAnySpecializedLongText;
            set
            {
                if (_hasAnySpecializedLongText == value) return;
                _hasAnySpecializedLongText = value;
                SendPropertyChanged(nameof(HasAnySpecializedLongText));
            }
        }

        /// <summary>
        /// Decided by the key alone, so the configurator version object does not need to be loaded.
        /// </summary>
        public bool HasConfigurator => ConfiguratorVersionID.HasValue;

        public bool HasParent => Parent != null;

        /// <summary>
        /// Maps onto HasMaterialData as 1 or 0. Setting false therefore writes 0, not null, and a
        /// null column turns into a tracked change.
        /// </summary>
        public bool HasSpecializedMaterialData
        {
            get => HasMaterialData == 1;
            set => HasMaterialData = value ? 1 : 0;
        }

        /// <summary>
        /// These element-derived checks are false whenever Element is not loaded.
        /// </summary>
        public bool IsClassification => Element != null && Element.IsClassification;

        public bool IsDocumentSetItem => Element != null && Element.IsDocumentSetItem;

        public bool IsDocumentTemplateItem => Element != null && Element.IsDocumentTemplateItem;

        /// <summary>
        /// The element stores this as a number, and only 1 counts as a free item.
        /// </summary>
        public bool IsFreeItem => Element != null && (Element.IsFreeItem == 1);

        /// <summary>
        /// Counts as unmodified when the only tracked original value is SubstitutedDescription, so
        /// a description substitution alone does not mark the item as changed.
        /// </summary>
        public bool IsModified => ObjectChangeTrackerExtensions.State(this) != ObjectState.Unchanged && !(ChangeTracker.OriginalValues.Count == 1 && ChangeTracker.OriginalValues.First().Key == nameof(SubstitutedDescription));

        // the tracked state of the item in the loaded (checked-out) copy, as the validators compare it
        public global::System.Data.DataRowState InternalCheckoutState => ChangeTracker.State switch { ObjectState.Added => global::System.Data.DataRowState.Added, ObjectState.Modified => global::System.Data.DataRowState.Modified, ObjectState.Deleted => global::System.Data.DataRowState.Deleted, _ => global::System.Data.DataRowState.Unchanged };

        /// <summary>
        /// False without an Element, like the other element-derived checks.
        /// </summary>
        public bool IsPriced => Element != null && Element.IsPriced;
        public bool IsPriceList => Element != null && Element.IsPriceList;

        /// <summary>
        /// Uses Flag9_PricingItem with its base-data fallback rather than IsPricingItemEffective.
        /// Inherited TechnicalOk or Released makes the item not editable. Reading it with no
        /// Element throws inside Flag9_PricingItem.
        /// </summary>
        public bool IsPricingItemAndEditable => Flag9_PricingItem && (EditStateInherited == EditState.None || EditStateInherited == EditState.Editing);

        /// <summary>
        /// Set from outside. Clone resets it to false on the copy.
        /// </summary>
        [DataMember]
        public bool IsReadOnlyByConcurrentEngineering { get; set; }

        /// <summary>
        /// These configurator descriptors are plain serialized values with no column mapping and no
        /// change tracking.
        /// </summary>
        [DataMember]
        public string ConfiguratorVersion { get; set; }

        [DataMember]
        public string ConfiguratorName { get; set; }

        [DataMember]
        public string ConfiguratorDescription { get; set; }

        /// <summary>
        /// Based on ParentID rather than the tree, so it stays correct for items without a
        /// TreeItem.
        /// </summary>
        public bool IsRoot => !ParentID.HasValue;

        /// <summary>
        /// Only SetSuspendingPropertyChanged changes this. While it is true, SendPropertyChanged
        /// queues names instead of raising them.
        /// </summary>
        public bool IsSendingPropertyChangedSuspended { get; private set; }

        /// <summary>
        /// Plain marker with no notification or tracking.
        /// </summary>
        public bool IsSourceConfiguration { get; set; }

        public bool IsText => Element != null && Element.IsText;

        /// <summary>
        /// Null both for a leaf and for an item with no tree node.
        /// </summary>
        public ConfigurationItem LastChild => TreeItem?.Children.LastOrDefault()?.Value;

        /// <summary>
        /// One less than the tree node's Depth, and null when there is no node.
        /// </summary>
        public int? Level => TreeItem?.Depth - 1;

        /// <summary>
        /// Sibling navigation through the tree node, null at either end or without a node.
        /// </summary>
        public ConfigurationItem Next => TreeItem?.Next?.Value;

        public ConfigurationItem Parent => TreeItem?.Parent?.Value;

        /// <summary>
        /// Path text of the tree node, or an empty string when detached.
        /// </summary>
        public string Position => TreeItem != null ? TreeItem.PathAsString : string.Empty;

        public ConfigurationItem Previous => TreeItem?.Previous?.Value;

        /// <summary>
        /// Differing quantity replaces the whole product chain. Otherwise the quantity is
        /// multiplied by the parent's effective total, recursively. Example: quantity 2 under a
        /// parent with quantity 3 under a root with quantity 1 gives 6. A null anywhere in the
        /// chain yields null.
        /// </summary>
        public double? QuantityTotalEffective
        {
            get
            {
                // Used whenever it is set, regardless of DifferingQuantitySource. The
                // quantity-prefixed description, in contrast, checks that source.
                if (DifferingQuantity != null)
                    return DifferingQuantity;

                // The root has no parent, so its own quantity ends the recursion.
                return Parent != null ? (Quantity * Parent.QuantityTotalEffective) : Quantity;
            }
        }

        /// <summary>
        /// Set from outside. Tree navigation, quantity cascades and inherited values all depend on
        /// it and degrade to null, empty or defaults without it.
        /// </summary>
        public TreeStructureItem<ConfigurationItem> TreeItem { get; set; }

        /// <summary>
        /// Set by Clone to the source item. This is a reference to the object, not a key.
        /// </summary>
        [DataMember]
        public ConfigurationItem WasClonedFrom { get; set; }

        /// <summary>
        /// Fetches a new key from the core utils repository resolved through the provider. With
        /// doNotCreateNewID the key stays at its default for the caller to fill in.
        /// </summary>
        public ConfigurationItem(ILeegooBuilderProvider provider, bool doNotCreateNewID = false) : this()
        {
            _provider = provider;
            if (doNotCreateNewID) return;
            ComponentID = provider.RepositoryFactory.Resolve<ICoreUtilsRepository>(null, new SqlCoreStartupInfo()).GetNewGuid();
        }

        /// <summary>
        /// The proposal must be non-null. The Proposal setter already copies its ID when not
        /// deserializing, so the explicit assignment then finds the same value and changes nothing.
        /// </summary>
        public ConfigurationItem(ILeegooBuilderProvider provider, Proposal proposal) : this(provider)
        {
            Proposal = proposal;
            InternalProposalID = proposal.InternalProposalID;
        }

        /// <summary>
        /// Example: ElementID "A1" with no substitution and description "Pump" gives "A1 Pump".
        /// </summary>
        public override string ToString()
        {
            return ElementID + " " + (string.IsNullOrEmpty(SubstitutedDescription) ? Description : SubstitutedDescription);
        }

        /// <summary>
        /// Walks from this node toward the root and returns the value of the first pricing field
        /// whose statement is COL, compared case-insensitively. Locked items, and chains with no
        /// COL field, return 0 rather than null.
        /// </summary>
        public decimal? ColValue(PricingFieldIdentifier pricingFieldIdentifier)
        {
            // Locked is read first, and it needs an Element unless the lock was set manually.
            if (!Locked)
            {
                // The nearest item, starting with this one, whose field has a COL statement wins.
                // A field with another statement is skipped, not treated as a stop.
                for (var node = this; node != null; node = node.Parent)
                {
                    var pricingField = node.ToPricingField(pricingFieldIdentifier);
                    // Items whose field is missing or has no statement are skipped, so the search
                    // continues to the parent.
                    if (pricingField?.Statement != null && pricingField.Statement.Equals(@"COL", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return pricingField.Value;
                    }
                }
            }
            // A new decimal is 0, so callers get 0, not null, for both a locked item and a missing
            // COL field.
            return new decimal();
        }

        #region IConfigurationItem Implementation

        /// <summary>
        /// Uses the element's current dictionary entry, or the first entry if none is current. A
        /// component-level dictionary entry in the same language then overrides it. If no language
        /// is known, the first component entry is used.
        /// </summary>
        [Category(@"Description"), DatabaseFieldSize(typeof(ComponentDictionaryEntry),nameof(ComponentDictionaryEntry.Description))]
        public string Description
        {
            get
            {
                var description = string.Empty;
                var language = string.Empty;

                if (Element != null)
                {
                    // The element's current entry is chosen by Initialize from the requested
                    // language, so normally this follows the login language.
                    if (Element.CurrentDictionaryEntry != null)
                    {
                        description = Element.CurrentDictionaryEntry.Description;
                        language = Element.CurrentDictionaryEntry.Language;
                    }
                    else
                    {
                        // Without a current entry, the first element entry stands in, and its
                        // language drives the component override below.
                        var elementDictionaryEntry = Element.Dictionary?.FirstOrDefault();

                        if (elementDictionaryEntry != null)
                        {
                            description = elementDictionaryEntry.Description;
                            language = elementDictionaryEntry.Language;
                        }
                    }
                }

                if (Dictionary != null)
                {
                    // An empty language means no element entry was found, so any component entry
                    // wins.
                    var specializedDescription = string.IsNullOrEmpty(language) ? Dictionary.FirstOrDefault() : Dictionary.FirstOrDefault(item => item.Language.Equals(language, StringComparison.InvariantCultureIgnoreCase));
                    // A component entry for the language replaces the element text. Without one,
                    // the element text stays.
                    if (specializedDescription != null)
                    {
                        description = specializedDescription.Description;
                    }
                }

                return description;
            }
        }

        private string _substitutedDescription;
        [DataMember]
        [Category(@"Description"), DatabaseFieldSize(typeof(ComponentDictionaryEntry), nameof(ComponentDictionaryEntry.Description))]
        public string SubstitutedDescription
        {
            get => _substitutedDescription;
            set
            {
                if (_substitutedDescription == value) return;
                SendPropertyChanging(nameof(SubstitutedDescription));
                // Only this property and SubstitutedDescription2 record original values among the
                // description properties. IsModified ignores a change of this one on its own.
                ChangeTracker.RecordOriginalValue(nameof(SubstitutedDescription), _substitutedDescription);
                _substitutedDescription = value;
                SendPropertyChanged(nameof(SubstitutedDescription));
                SendPropertyChanged(nameof(SubstitutedDescriptionWithQuantity));
                SendPropertyChanged(nameof(SubstitutedDescriptionWithQuantityTotalEffective));
                SendPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Text after the first "//" is treated as a comment and cut off, along with the whitespace
        /// before it. Null or text without "//" is returned unchanged.
        /// </summary>
        [Category(@"Description")]
        public string SubstitutedDescriptionWithoutComment => !(SubstitutedDescription?.Contains("//") ?? false)
            ? SubstitutedDescription
            : SubstitutedDescription.Substring(0, SubstitutedDescription.IndexOf("//", StringComparison.Ordinal)).TrimEnd();

        /// <summary>
        /// Whole numbers print with no decimals and fractional numbers with two, in the current
        /// culture. Example: 3 gives "3" and 2.5 gives "2.50". The check uses the invariant string,
        /// so the culture's own separator does not affect the decision.
        /// </summary>
        private static string FormattedQuantity(double? quantity)
        {
            if (!quantity.HasValue) return string.Empty;

            var format = "0";
            // Example: 2.0 prints invariantly as "2" without a separator and takes the
            // whole-number format, while 2.25 prints with a point and becomes "2.25".
            if (quantity.Value.ToString(CultureInfo.InvariantCulture).Contains(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator))
                format = "0.00";
            return quantity.Value.ToString(format);
        }

        /// <summary>
        /// Text and root items show no quantity. When DifferingQuantitySource is 1, the differing
        /// quantity is shown instead of Quantity, and it may be null, which gives an empty prefix.
        /// </summary>
        [Category(@"Description")]
        public string SubstitutedDescriptionWithQuantity
        {
            get
            {
                if (IsText || IsRoot)
                {
                    return SubstitutedDescription;
                }

                // Starts from Quantity and may be replaced by DifferingQuantity just below.
                double? quantity = null;
                if (Quantity.HasValue)
                    quantity = Quantity.Value;
                // Source 1 shows the differing quantity even when it is null, which empties the
                // prefix.
                if (DifferingQuantitySource == 1)
                    quantity = DifferingQuantity;

                // Example: quantity 2 and text "Pump" give "2 Pump". A null quantity gives " Pump"
                // with a leading space.
                return FormattedQuantity(quantity) + @" " + SubstitutedDescription;
            }
        }

        /// <summary>
        /// Uses the multiplied chain total. Example: quantity 2 under a parent with 3 gives "6
        /// Pump".
        /// </summary>
        [Category(@"Description")]
        public string SubstitutedDescriptionWithQuantityTotalEffective
        {
            get
            {
                if (IsText || IsRoot)
                {
                    return SubstitutedDescription;
                }

                // Empty prefix when any quantity in the chain is null, because the total is then
                // null.
                return FormattedQuantity(QuantityTotalEffective) + @" " + SubstitutedDescription;
            }
        }

        /// <summary>
        /// The value is stored before the PropertyChanging notifications are raised, and no
        /// PropertyChanged follows.
        /// </summary>
        private string _secondLanguage;
        public string SecondLanguage
        {
            get => _secondLanguage;
            set
            {
                if (_secondLanguage == value) return;
                // Nothing is raised for the stored value, so listeners relying on PropertyChanged
                // for these three names are not told.
                _secondLanguage = value;
                SendPropertyChanging(nameof(SecondLanguage));
                SendPropertyChanging(nameof(Description2));
                SendPropertyChanging(nameof(SubstitutedDescription2));
            }
        }

        /// <summary>
        /// Same lookup as Description, but the language is SecondLanguage and the element's current
        /// entry is not used. If SecondLanguage is empty and the element has no entry for it, the
        /// first component entry is taken.
        /// </summary>
        [Category(@"Description"), DatabaseFieldSize(typeof(ComponentDictionaryEntry), nameof(ComponentDictionaryEntry.Description))]
        public string Description2
        {
            get
            {
                var description = string.Empty;
                var language = SecondLanguage;

                if (Element != null)
                {
                    // Compares the language with plain ordinal equality, while the component
                    // lookup below ignores case.
                    var elementDictionaryEntry = Element.Dictionary?.FirstOrDefault(x => x.Language == language);

                    if (elementDictionaryEntry != null)
                    {
                        description = elementDictionaryEntry.Description;
                        language = elementDictionaryEntry.Language;
                    }
                }

                if (Dictionary != null)
                {
                    // The language here is SecondLanguage or, if found, the matching element
                    // entry's language. Both are the same text apart from case.
                    var specializedDescription = string.IsNullOrEmpty(language) ? Dictionary.FirstOrDefault() : Dictionary.FirstOrDefault(item => item.Language.Equals(language, StringComparison.InvariantCultureIgnoreCase));
                    if (specializedDescription != null)
                    {
                        description = specializedDescription.Description;
                    }
                }

                return description;
            }
        }

        /// <summary>
        /// Backing field for the second-language override, tracked like the first.
        /// </summary>
        private string _substitutedDescription2;
        [DataMember]
        [Category(@"Description")]
        public string SubstitutedDescription2
        {
            get => _substitutedDescription2;
            set
            {
                if (_substitutedDescription2 == value) return;
                SendPropertyChanging(nameof(SubstitutedDescription2));
                // Records the prior text so tracked changes include this override.
                ChangeTracker.RecordOriginalValue(nameof(SubstitutedDescription2), _substitutedDescription2);
                _substitutedDescription2 = value;
                SendPropertyChanged(nameof(SubstitutedDescription2));
                SendPropertyChanged(nameof(SubstitutedDescriptionWithQuantity2));
                SendPropertyChanged(nameof(SubstitutedDescriptionWithQuantityTotalEffective2));
            }
        }

        /// <summary>
        /// Null gives null through the conditional access. Example: "Pump // note" gives "Pump".
        /// </summary>
        [Category(@"Description")]
        public string SubstitutedDescriptionWithoutComment2 => SubstitutedDescription2 != null && !SubstitutedDescription2.Contains("//")
            ? SubstitutedDescription2
            : SubstitutedDescription2?.Substring(0, SubstitutedDescription2.IndexOf("//", StringComparison.Ordinal)).TrimEnd();

        [Category(@"Description")]
        public string SubstitutedDescriptionWithQuantity2
        {
            get
            {
                if (IsText || IsRoot)
                {
                    return SubstitutedDescription2;
                }

                // Same quantity choice as SubstitutedDescriptionWithQuantity, applied to the
                // second-language text.
                double? quantity = null;
                if (Quantity.HasValue)
                    quantity = Quantity.Value;
                if (DifferingQuantitySource == 1)
                    quantity = DifferingQuantity;

                // Example: quantity 2.5 and text "Pump" give "2.50 Pump" in a culture with a point
                // separator.
                return FormattedQuantity(quantity) + @" " + SubstitutedDescription2;
            }
        }

        [Category(@"Description")]
        public string SubstitutedDescriptionWithQuantityTotalEffective2
        {
            get
            {
                if (IsText || IsRoot)
                {
                    return SubstitutedDescription2;
                }

                // Same effective-total prefix as the first-language version.
                return FormattedQuantity(QuantityTotalEffective) + @" " + SubstitutedDescription2;
            }
        }

        /// <summary>
        /// Set from outside. Plain flag with no notification.
        /// </summary>
        public bool IsHiddenByConfigurator { get; set; }

        /// <summary>
        /// Set from outside. Plain flag with no notification.
        /// </summary>
        public bool IsHiddenByPricing { get; set; }

        private VKField _vkField;
        [Category(@"Calculation")]
        public VKField VKField => _vkField ?? (_vkField = new VKField(this));

        private VKTextField _vkTextField;
        [Category(@"Calculation")]
        public VKTextField VKTextField => _vkTextField ?? (_vkTextField = new VKTextField(this));

        /// <summary>
        /// Var fields are a key/value side table keyed by VarFieldType. A missing table or a
        /// missing entry returns the caller's default.
        /// </summary>
        private string GetVarField(VarFieldType varFieldType, string elseValue)
        {
            if (ComponentVarfields == null)
            {
                return elseValue;
            }

            // The first entry with the matching type wins if there are several.
            var componentVarField = ComponentVarfields.FirstOrDefault(x => x.VarFieldType == (int)varFieldType);
            return componentVarField == null ? elseValue : componentVarField.VarFieldData;
        }

        /// <summary>
        /// An empty value never creates an entry, and null is returned in that case. Callers that
        /// remove empty entries depend on getting a non-null result only when an entry exists. When
        /// notifications are suspended, the change is queued under the enum's string name.
        /// </summary>
        private ComponentVarField SetVarField(VarFieldType varFieldType, string varFieldData)
        {
            // Unlike GetVarField, there is no null check, so the collection must exist, as
            // Initialize ensures.
            var componentVarField = ComponentVarfields.FirstOrDefault(x => x.VarFieldType == (int)varFieldType);

            if (componentVarField == null)
            {
                // Without an existing entry, empty text creates nothing and returns null. Callers
                // use a non-null result as proof that an entry exists.
                if (string.IsNullOrEmpty(varFieldData))
                {
                    return null;
                }

                // The new entry carries this item's ComponentID so it saves with this row.
                componentVarField = new ComponentVarField
                {
                    VarFieldType = (int)varFieldType,
                    ComponentID = ComponentID
                };

                ComponentVarfields.Add(componentVarField);
            }

            // Writing identical data raises nothing.
            if (componentVarField.VarFieldData != varFieldData)
            {
                componentVarField.VarFieldData = varFieldData;

                if (!IsSendingPropertyChangedSuspended)
                {
                    // The notification uses the text returned by EnumToString for the var-field
                    // type, so it may differ from the wrapper property's name. Some wrapper
                    // setters raise their own name as well.
                    var propertyName = varFieldType.EnumToString();
                    SendPropertyChanged(propertyName);
                }
                else
                {
                    // Queued under the same text that would otherwise be raised.
                    AddPendingPropertyChange(varFieldType.EnumToString());
                }
            }
            return componentVarField;
        }

        /// <summary>
        /// The collection is put into deleted-item tracking mode around the removal, so the
        /// deletion can be recorded for saving.
        /// </summary>
        private void RemoveVarField(ComponentVarField varField)
        {
            // Wraps the removal so the collection can track the deleted entry.
            ComponentVarfields.BeginTrackingDeletedItem();
            ComponentVarfields.Remove(varField);
            ComponentVarfields.EndTrackingDeletedItem();
        }

        /// <summary>
        /// Does nothing when no entry of the type exists.
        /// </summary>
        private void RemoveVarField(VarFieldType varFieldType)
        {
            var componentVarField = ComponentVarfields.FirstOrDefault(x => x.VarFieldType == (int)varFieldType);
            if (componentVarField != null)
            {
                RemoveVarField(componentVarField);
            }
        }

        /// <summary>
        /// A missing entry, or an unparsable one, reads as None.
        /// </summary>
        public EditState EditState
        {
            get
            {
                // The stored text is the enum's int value, which Enum.TryParse also accepts. The
                // default text is the None name, which parses as well.
                Enum.TryParse(GetVarField(VarFieldType.EditState, EditState.None.ToString()),out EditState editState);
                return editState;
            }
            set
            {
                // Leaving Released sets a persistent marker before the new state is written.
                if (value != EditState.Released && EditState == EditState.Released)
                {
                    // EditState is read here before the new value is written, so it still shows
                    // the old state.
                    EditStateWasReleased = true;
                }

                // Stored as the int value in text. Example: a state whose value is 3 is stored as
                // "3".
                var editStateField = SetVarField(VarFieldType.EditState, ((int)value).ToString());
                // None is stored by deleting the entry rather than saving "0", so the getter's
                // default covers it.
                if (value == EditState.None && editStateField != null)
                {
                    // Deleting the entry brings back the getter's default instead of leaving a
                    // stored zero.
                    RemoveVarField(editStateField);
                }

                // Every item in the branch inherits the edit state, so each one, and its tree
                // node, is told to refresh. During suspension this is deferred to
                // SetSuspendingPropertyChanged.
                if (!IsSendingPropertyChangedSuspended)
                {
                    // Each item of the branch is told that its inherited state changed, then the
                    // tree node that holds it is located by ComponentID and told its Value
                    // changed.
                    TreeItem?.Branch().ToList().ForEach(item =>
                    {
                        item.SendPropertyChanged(nameof(EditStateInherited));
                        TreeItem.FindInDepth(subItem => subItem.Value.ComponentID == item.ComponentID)
                            ?.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
                    });
                    TreeItem?.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
                    // Returning here skips the pending flag, which is needed only while suspended.
                    return;
                }
                // The name is queued directly because the cascade below is also deferred.
                AddPendingPropertyChange(nameof(EditState));
                _hasPendingEditStateTreeCascade = true;
            }
        }

        /// <summary>
        /// Stored as a single character whose code is the enum value. Empty or unparsable values
        /// read as None.
        /// </summary>
        public AOSelectType AOSelectType
        {
            get
            {
                // Empty or null storage means no selection.
                if (string.IsNullOrEmpty(this.Aoselect))
                {
                    return AOSelectType.None;
                }

                // The stored single character is parsed as text, so only characters Enum.TryParse
                // can read produce a value.
                if (!Enum.TryParse(this.Aoselect, out AOSelectType result))
                {
                    return AOSelectType.None;
                }

                return result;
            }

            set
            {
                if (value == AOSelectType.None)
                {
                    // None clears the column instead of storing a character.
                    this.Aoselect = null;
                }
                else
                {
                    // The enum value is cast to its character, matching the one-character database
                    // column.
                    this.Aoselect = ((char)value).ToString();
                }

                // Unlike EditState, this cascade is not deferred as a whole. While suspended, each
                // SendPropertyChanged only queues its name.
                TreeItem?.Branch().ToList().ForEach(item =>
                {
                    item.SendPropertyChanged(nameof(AoSelectInherited));
                    TreeItem.FindInDepth(subItem => subItem.Value.ComponentID == item.ComponentID)
                       ?.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
                });
                TreeItem?.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
            }
        }

        public string Band
        {
            get => GetVarField(VarFieldType.Band, string.Empty);
            set
            {
                var componentVarField = SetVarField(VarFieldType.Band, value);
                // SetVarField never creates an entry for empty text, so the removal only matters
                // when an entry already existed.
                if (value == string.Empty && componentVarField != null)
                {
                    RemoveVarField(componentVarField);
                }
                // Raised under the property's own name, in addition to any notification
                // SetVarField raised under the enum text.
                SendPropertyChanged(nameof(Band));
            }
        }

        public string AttributeInheritance
        {
            get => GetVarField(VarFieldType.AttributeInheritance, string.Empty);
            set
            {
                SetVarField(VarFieldType.AttributeInheritance, value);
                // Null or empty deletes the entry by type, so the getter falls back to an empty
                // string.
                if (string.IsNullOrEmpty(value))
                {
                    RemoveVarField(VarFieldType.AttributeInheritance);
                }
                SendPropertyChanged(nameof(AttributeInheritance));
            }
        }

        public bool ProductlinienOption
        {
            get => GetVarField(VarFieldType.ProductlinienOption, string.Empty) == "1";
            set
            {
                // Stored as "1" when true. False deletes the entry instead of storing "0".
                if (value)
                {
                    SetVarField(VarFieldType.ProductlinienOption, "1");
                }
                else
                {
                    RemoveVarField(VarFieldType.ProductlinienOption);
                }
                SendPropertyChanged(nameof(ProductlinienOption));
            }
        }

        public bool Protected
        {
            get => GetVarField(VarFieldType.Protected, string.Empty) == "1";
            set
            {
                // Same "1" or deleted storage as ProductlinienOption.
                if (value)
                {
                    SetVarField(VarFieldType.Protected, "1");
                }
                else
                {
                    RemoveVarField(VarFieldType.Protected);
                }
                SendPropertyChanged(nameof(Protected));
            }
        }

        public int? PriceFamily
        {
            // A missing entry passes null to Convert.ToInt32, which returns 0, so the value never
            // reads as null.
            get => Convert.ToInt32(GetVarField(VarFieldType.PriceFamily, null));
            set
            {
                // Null deletes the entry. The getter then reads 0.
                if (value.HasValue)
                {
                    SetVarField(VarFieldType.PriceFamily, value.ToString());
                }
                else
                {
                    RemoveVarField(VarFieldType.PriceFamily);
                }
                SendPropertyChanged(nameof(PriceFamily));
            }
        }

        public int PriceFactor
        {
            // Convert.ToInt32 turns a missing entry into 0 and throws on non-numeric text.
            get => Convert.ToInt32(GetVarField(VarFieldType.PriceFactor, null));
            set
            {
                // Zero is stored as "0" and not removed, though a missing entry also reads as 0.
                SetVarField(VarFieldType.PriceFactor, value.ToString());
                SendPropertyChanged(nameof(PriceFactor));
            }
        }

        /// <summary>
        /// When the lock is not set manually and the stored var field equals the base data, the
        /// base-data flag is returned. Otherwise the stored value wins. A null Element throws.
        /// </summary>
        public bool Locked
        {
            get
            {
                // The stored var field, "1" meaning locked. A missing entry reads as false.
                var locked = GetVarField(VarFieldType.Locked, string.Empty) == "1";
                // Element is read only when the source is not Manually, so a null Element throws
                // there.
                if (LockedValueSource == PropertyValueSource.Manually || Element.Flag11_Locked != locked)
                    return locked;

                // Reached only when the element flag equals locked. Traced: element true with no
                // stored entry makes locked false, the flags differ and false is returned, so the
                // stored value decides in every case.
                return Element.Flag11_Locked;
            }
            set
            {
                // True stores "1". False deletes the entry.
                if (value)
                {
                    SetVarField(VarFieldType.Locked, "1");
                }
                else
                {
                    RemoveVarField(VarFieldType.Locked);
                }

                // The source becomes BaseData only if it was not already manual and the new value
                // matches the element's flag. Once a value source is Manually, it stays Manually.
                var valueFromBaseData = LockedValueSource != PropertyValueSource.Manually && Element.Flag11_Locked == value;
                // Once the source is Manually, this sets Manually again, which SetValueSource
                // ignores as unchanged.
                LockedValueSource = valueFromBaseData ? PropertyValueSource.None : PropertyValueSource.Manually;

                SendPropertyChanged(nameof(Locked));
            }
        }
        
        public bool LockedInherited
        {
            get
            {
                // Walks from this item to the root and stops at the first locked one. Each step
                // reads Locked, so each item on the path needs an Element unless its lock is
                // manual.
                for (var item = this; item != null; item = item.Parent)
                {
                    if (item.Locked)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Plain list with no notification or tracking. It may be null.
        /// </summary>
        public List<string> DoNotAccumulate { get; set; }

        /// <summary>
        /// Plain list set from outside. It may be null.
        /// </summary>
        public List<string> ProductGroupAttribueNamesOfInfluencingProductGroups { get; set; }

        /// <summary>
        /// In-memory flag with no var field behind it, unlike Locked.
        /// </summary>
        public bool PricingLocked { get; set; }
        
        public bool PricingLockedInherited
        {
            get
            {
                // True as soon as this item or any ancestor has PricingLocked set.
                for (var item = this; item != null; item = item.Parent)
                {
                    if (item.PricingLocked)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string MultipleCallableFlags
        {
            get => GetVarField(VarFieldType.MultipleCallableFlags, string.Empty);
            set
            {
                // Same empty-string removal rule as Band.
                var componentVarField = SetVarField(VarFieldType.MultipleCallableFlags, value);
                if (value == string.Empty && componentVarField != null)
                {
                    RemoveVarField(componentVarField);
                }
                SendPropertyChanged(nameof(MultipleCallableFlags));
                
                // Runs after the notification and marks the source Script only when the script
                // engine is the caller.
                SetScriptValueSource(vs =>
                {
                    MultipleCallableFlagsValueSource = vs;
                });
            }
        }

        public string ScopeOfServiceIndex
        {
            get => GetVarField(VarFieldType.ScopeOfServiceIndex, string.Empty);
            set
            {
                // Same empty-string removal rule as Band.
                var componentVarField = SetVarField(VarFieldType.ScopeOfServiceIndex, value);
                if (value == string.Empty && componentVarField != null)
                {
                    RemoveVarField(componentVarField);
                }
                SendPropertyChanged(nameof(ScopeOfServiceIndex));
            }
        }

        public PricingField ToPricingField(PricingFieldIdentifier pricingFieldIdentifier)
        {
            // Maps each identifier to its F property. An identifier outside F01 to F40 throws
            // ArgumentException.
            return pricingFieldIdentifier switch
            {
                PricingFieldIdentifier.F01 => F01,
                PricingFieldIdentifier.F02 => F02,
                PricingFieldIdentifier.F03 => F03,
                PricingFieldIdentifier.F04 => F04,
                PricingFieldIdentifier.F05 => F05,
                PricingFieldIdentifier.F06 => F06,
                PricingFieldIdentifier.F07 => F07,
                PricingFieldIdentifier.F08 => F08,
                PricingFieldIdentifier.F09 => F09,
                PricingFieldIdentifier.F10 => F10,
                PricingFieldIdentifier.F11 => F11,
                PricingFieldIdentifier.F12 => F12,
                PricingFieldIdentifier.F13 => F13,
                PricingFieldIdentifier.F14 => F14,
                PricingFieldIdentifier.F15 => F15,
                PricingFieldIdentifier.F16 => F16,
                PricingFieldIdentifier.F17 => F17,
                PricingFieldIdentifier.F18 => F18,
                PricingFieldIdentifier.F19 => F19,
                PricingFieldIdentifier.F20 => F20,
                PricingFieldIdentifier.F21 => F21,
                PricingFieldIdentifier.F22 => F22,
                PricingFieldIdentifier.F23 => F23,
                PricingFieldIdentifier.F24 => F24,
                PricingFieldIdentifier.F25 => F25,
                PricingFieldIdentifier.F26 => F26,
                PricingFieldIdentifier.F27 => F27,
                PricingFieldIdentifier.F28 => F28,
                PricingFieldIdentifier.F29 => F29,
                PricingFieldIdentifier.F30 => F30,
                PricingFieldIdentifier.F31 => F31,
                PricingFieldIdentifier.F32 => F32,
                PricingFieldIdentifier.F33 => F33,
                PricingFieldIdentifier.F34 => F34,
                PricingFieldIdentifier.F35 => F35,
                PricingFieldIdentifier.F36 => F36,
                PricingFieldIdentifier.F37 => F37,
                PricingFieldIdentifier.F38 => F38,
                PricingFieldIdentifier.F39 => F39,
                PricingFieldIdentifier.F40 => F40,
                _ => throw new ArgumentException("Unknown PricingFieldEnum")
            };
        }

        /// <summary>
        /// Rebuilds the pricing expression as "statement value" plus the original rounding suffix,
        /// formatted invariantly so decimals use a point. Example: statement "COL", value 12.5 and
        /// round 2 give "COL 12.5 rnd 2". Setting a value on a field that does not exist yet
        /// returns null and so removes the field instead of creating it.
        /// </summary>
        private PricingField RebuildPricingField(PricingField pricingField, decimal? value)
        {
            if (pricingField != null)
            {
                // Keeps the rounding part of the old expression so only the number changes.
                var rnd = pricingField.HasRoundExpression ? $" rnd {pricingField.Round}" : string.Empty;
                // A null value interpolates as nothing. Example: statement "COL" becomes "COL "
                // and the field is kept.
                return new PricingField(FormattableString.Invariant($@"{pricingField.Statement} {value}{rnd}"));
            }
            return null;
        }

        /// <summary>
        /// Each FxxValue setter rebuilds the whole expression through RebuildPricingField and
        /// stores it with the matching F property, raising that property's notification.
        /// </summary>
        [Category(@"Pricing")]
        public decimal? F01Value
        {
            get => F01?.Value;
            set => F01 = RebuildPricingField(F01, value);
        }

        [Category(@"Pricing")]
        public decimal? F02Value
        {
            get => F02?.Value;
            set => F02 = RebuildPricingField(F02, value);
        }

        [Category(@"Pricing")]
        public decimal? F03Value
        {
            get => F03?.Value;
            set => F03 = RebuildPricingField(F03, value);
        }

        [Category(@"Pricing")]
        public decimal? F04Value
        {
            get => F04?.Value;
            set => F04 = RebuildPricingField(F04, value);
        }

        [Category(@"Pricing")]
        public decimal? F05Value
        {
            get => F05?.Value;
            set => F05 = RebuildPricingField(F05, value);
        }

        [Category(@"Pricing")]
        public decimal? F06Value
        {
            get => F06?.Value;
            set => F06 = RebuildPricingField(F06, value);
        }

        [Category(@"Pricing")]
        public decimal? F07Value
        {
            get => F07?.Value;
            set => F07 = RebuildPricingField(F07, value);
        }

        [Category(@"Pricing")]
        public decimal? F08Value
        {
            get => F08?.Value;
            set => F08 = RebuildPricingField(F08, value);
        }

        [Category(@"Pricing")]
        public decimal? F09Value
        {
            get => F09?.Value;
            set => F09 = RebuildPricingField(F09, value);
        }

        [Category(@"Pricing")]
        public decimal? F10Value
        {
            get => F10?.Value;
            set => F10 = RebuildPricingField(F10, value);
        }

        [Category(@"Pricing")]
        public decimal? F11Value
        {
            get => F11?.Value;
            set => F11 = RebuildPricingField(F11, value);
        }

        [Category(@"Pricing")]
        public decimal? F12Value
        {
            get => F12?.Value;
            set => F12 = RebuildPricingField(F12, value);
        }

        [Category(@"Pricing")]
        public decimal? F13Value
        {
            get => F13?.Value;
            set => F13 = RebuildPricingField(F13, value);
        }

        [Category(@"Pricing")]
        public decimal? F14Value
        {
            get => F14?.Value;
            set => F14 = RebuildPricingField(F14, value);
        }

        [Category(@"Pricing")]
        public decimal? F15Value
        {
            get => F15?.Value;
            set => F15 = RebuildPricingField(F15, value);
        }

        [Category(@"Pricing")]
        public decimal? F16Value
        {
            get => F16?.Value;
            set => F16 = RebuildPricingField(F16, value);
        }

        [Category(@"Pricing")]
        public decimal? F17Value
        {
            get => F17?.Value;
            set => F17 = RebuildPricingField(F17, value);
        }

        [Category(@"Pricing")]
        public decimal? F18Value
        {
            get => F18?.Value;
            set => F18 = RebuildPricingField(F18, value);
        }

        [Category(@"Pricing")]
        public decimal? F19Value
        {
            get => F19?.Value;
            set => F19 = RebuildPricingField(F19, value);
        }

        [Category(@"Pricing")]
        public decimal? F20Value
        {
            get => F20?.Value;
            set => F20 = RebuildPricingField(F20, value);
        }

        [Category(@"Pricing")]
        public decimal? F21Value
        {
            get => F21?.Value;
            set => F21 = RebuildPricingField(F21, value);
        }

        [Category(@"Pricing")]
        public decimal? F22Value
        {
            get => F22?.Value;
            set => F22 = RebuildPricingField(F22, value);
        }

        [Category(@"Pricing")]
        public decimal? F23Value
        {
            get => F23?.Value;
            set => F23 = RebuildPricingField(F23, value);
        }

        [Category(@"Pricing")]
        public decimal? F24Value
        {
            get => F24?.Value;
            set => F24 = RebuildPricingField(F24, value);
        }

        [Category(@"Pricing")]
        public decimal? F25Value
        {
            get => F25?.Value;
            set => F25 = RebuildPricingField(F25, value);
        }

        [Category(@"Pricing")]
        public decimal? F26Value
        {
            get => F26?.Value;
            set => F26 = RebuildPricingField(F26, value);
        }

        [Category(@"Pricing")]
        public decimal? F27Value
        {
            get => F27?.Value;
            set => F27 = RebuildPricingField(F27, value);
        }

        [Category(@"Pricing")]
        public decimal? F28Value
        {
            get => F28?.Value;
            set => F28 = RebuildPricingField(F28, value);
        }

        [Category(@"Pricing")]
        public decimal? F29Value
        {
            get => F29?.Value;
            set => F29 = RebuildPricingField(F29, value);
        }

        [Category(@"Pricing")]
        public decimal? F30Value
        {
            get => F30?.Value;
            set => F30 = RebuildPricingField(F30, value);
        }

        [Category(@"Pricing")]
        public decimal? F31Value
        {
            get => F31?.Value;
            set => F31 = RebuildPricingField(F31, value);
        }

        [Category(@"Pricing")]
        public decimal? F32Value
        {
            get => F32?.Value;
            set => F32 = RebuildPricingField(F32, value);
        }

        [Category(@"Pricing")]
        public decimal? F33Value
        {
            get => F33?.Value;
            set => F33 = RebuildPricingField(F33, value);
        }

        [Category(@"Pricing")]
        public decimal? F34Value
        {
            get => F34?.Value;
            set => F34 = RebuildPricingField(F34, value);
        }

        [Category(@"Pricing")]
        public decimal? F35Value
        {
            get => F35?.Value;
            set => F35 = RebuildPricingField(F35, value);
        }

        [Category(@"Pricing")]
        public decimal? F36Value
        {
            get => F36?.Value;
            set => F36 = RebuildPricingField(F36, value);
        }

        [Category(@"Pricing")]
        public decimal? F37Value
        {
            get => F37?.Value;
            set => F37 = RebuildPricingField(F37, value);
        }

        [Category(@"Pricing")]
        public decimal? F38Value
        {
            get => F38?.Value;
            set => F38 = RebuildPricingField(F38, value);
        }

        [Category(@"Pricing")]
        public decimal? F39Value
        {
            get => F39?.Value;
            set => F39 = RebuildPricingField(F39, value);
        }

        [Category(@"Pricing")]
        public decimal? F40Value
        {
            get => F40?.Value;
            set => F40 = RebuildPricingField(F40, value);
        }

        private PricingField GetPricingField(VarFieldType varFieldType)
        {
            // Parsed afresh on every read, so changing the returned object changes nothing until
            // it is assigned back.
            var value = GetVarField(varFieldType, string.Empty);
            if (!string.IsNullOrEmpty(value))
            {
                return new PricingField(value);
            }
            return null;
        }

        /// <summary>
        /// An empty expression deletes the var field, so the getter then returns null.
        /// </summary>
        private void SetPricingField(VarFieldType varFieldType, PricingField value, string propertyName)
        {
            // A null field or an empty expression deletes the entry.
            if (string.IsNullOrEmpty(value?.Expression))
            {
                RemoveVarField(varFieldType);
            }
            else
            {
                SetVarField(varFieldType, value.Expression);
            }
            // Raised even when the stored text did not change.
            SendPropertyChanged(propertyName);
        }

        /// <summary>
        /// Each F property stores its expression in the var field of the same number,
        /// PGStatement_F01 to PGStatement_F40.
        /// </summary>
        [Category(@"Pricing")]
        public PricingField F01
        {
            get => GetPricingField(VarFieldType.PGStatement_F01);
            set => SetPricingField(VarFieldType.PGStatement_F01, value, nameof(F01));
        }

        [Category(@"Pricing")]
        public PricingField F02
        {
            get => GetPricingField(VarFieldType.PGStatement_F02);
            set => SetPricingField(VarFieldType.PGStatement_F02, value, nameof(F02));
        }

        [Category(@"Pricing")]
        public PricingField F03
        {
            get => GetPricingField(VarFieldType.PGStatement_F03);
            set => SetPricingField(VarFieldType.PGStatement_F03, value, nameof(F03));
        }

        [Category(@"Pricing")]
        public PricingField F04
        {
            get => GetPricingField(VarFieldType.PGStatement_F04);
            set => SetPricingField(VarFieldType.PGStatement_F04, value, nameof(F04));
        }

        [Category(@"Pricing")]
        public PricingField F05
        {
            get => GetPricingField(VarFieldType.PGStatement_F05);
            set => SetPricingField(VarFieldType.PGStatement_F05, value, nameof(F05));
        }

        [Category(@"Pricing")]
        public PricingField F06
        {
            get => GetPricingField(VarFieldType.PGStatement_F06);
            set => SetPricingField(VarFieldType.PGStatement_F06, value, nameof(F06));
        }

        [Category(@"Pricing")]
        public PricingField F07
        {
            get => GetPricingField(VarFieldType.PGStatement_F07);
            set => SetPricingField(VarFieldType.PGStatement_F07, value, nameof(F07));
        }

        [Category(@"Pricing")]
        public PricingField F08
        {
            get => GetPricingField(VarFieldType.PGStatement_F08);
            set => SetPricingField(VarFieldType.PGStatement_F08, value, nameof(F08));
        }

        [Category(@"Pricing")]
        public PricingField F09
        {
            get => GetPricingField(VarFieldType.PGStatement_F09);
            set => SetPricingField(VarFieldType.PGStatement_F09, value, nameof(F09));
        }

        [Category(@"Pricing")]
        public PricingField F10
        {
            get => GetPricingField(VarFieldType.PGStatement_F10);
            set => SetPricingField(VarFieldType.PGStatement_F10, value, nameof(F10));
        }

        [Category(@"Pricing")]
        public PricingField F11
        {
            get => GetPricingField(VarFieldType.PGStatement_F11);
            set => SetPricingField(VarFieldType.PGStatement_F11, value, nameof(F11));
        }

        [Category(@"Pricing")]
        public PricingField F12
        {
            get => GetPricingField(VarFieldType.PGStatement_F12);
            set => SetPricingField(VarFieldType.PGStatement_F12, value, nameof(F12));
        }

        [Category(@"Pricing")]
        public PricingField F13
        {
            get => GetPricingField(VarFieldType.PGStatement_F13);
            set => SetPricingField(VarFieldType.PGStatement_F13, value, nameof(F13));
        }

        [Category(@"Pricing")]
        public PricingField F14
        {
            get => GetPricingField(VarFieldType.PGStatement_F14);
            set => SetPricingField(VarFieldType.PGStatement_F14, value, nameof(F14));
        }

        [Category(@"Pricing")]
        public PricingField F15
        {
            get => GetPricingField(VarFieldType.PGStatement_F15);
            set => SetPricingField(VarFieldType.PGStatement_F15, value, nameof(F15));
        }

        [Category(@"Pricing")]
        public PricingField F16
        {
            get => GetPricingField(VarFieldType.PGStatement_F16);
            set => SetPricingField(VarFieldType.PGStatement_F16, value, nameof(F16));
        }

        [Category(@"Pricing")]
        public PricingField F17
        {
            get => GetPricingField(VarFieldType.PGStatement_F17);
            set => SetPricingField(VarFieldType.PGStatement_F17, value, nameof(F17));
        }

        [Category(@"Pricing")]
        public PricingField F18
        {
            get => GetPricingField(VarFieldType.PGStatement_F18);
            set => SetPricingField(VarFieldType.PGStatement_F18, value, nameof(F18));
        }

        [Category(@"Pricing")]
        public PricingField F19
        {
            get => GetPricingField(VarFieldType.PGStatement_F19);
            set => SetPricingField(VarFieldType.PGStatement_F19, value, nameof(F19));
        }

        [Category(@"Pricing")]
        public PricingField F20
        {
            get => GetPricingField(VarFieldType.PGStatement_F20);
            set => SetPricingField(VarFieldType.PGStatement_F20, value, nameof(F20));
        }

        [Category(@"Pricing")]
        public PricingField F21
        {
            get => GetPricingField(VarFieldType.PGStatement_F21);
            set => SetPricingField(VarFieldType.PGStatement_F21, value, nameof(F21));
        }

        [Category(@"Pricing")]
        public PricingField F22
        {
            get => GetPricingField(VarFieldType.PGStatement_F22);
            set => SetPricingField(VarFieldType.PGStatement_F22, value, nameof(F22));
        }

        [Category(@"Pricing")]
        public PricingField F23
        {
            get => GetPricingField(VarFieldType.PGStatement_F23);
            set => SetPricingField(VarFieldType.PGStatement_F23, value, nameof(F23));
        }

        [Category(@"Pricing")]
        public PricingField F24
        {
            get => GetPricingField(VarFieldType.PGStatement_F24);
            set => SetPricingField(VarFieldType.PGStatement_F24, value, nameof(F24));
        }

        [Category(@"Pricing")]
        public PricingField F25
        {
            get => GetPricingField(VarFieldType.PGStatement_F25);
            set => SetPricingField(VarFieldType.PGStatement_F25, value, nameof(F25));
        }

        [Category(@"Pricing")]
        public PricingField F26
        {
            get => GetPricingField(VarFieldType.PGStatement_F26);
            set => SetPricingField(VarFieldType.PGStatement_F26, value, nameof(F26));
        }

        [Category(@"Pricing")]
        public PricingField F27
        {
            get => GetPricingField(VarFieldType.PGStatement_F27);
            set => SetPricingField(VarFieldType.PGStatement_F27, value, nameof(F27));
        }

        [Category(@"Pricing")]
        public PricingField F28
        {
            get => GetPricingField(VarFieldType.PGStatement_F28);
            set => SetPricingField(VarFieldType.PGStatement_F28, value, nameof(F28));
        }

        [Category(@"Pricing")]
        public PricingField F29
        {
            get => GetPricingField(VarFieldType.PGStatement_F29);
            set => SetPricingField(VarFieldType.PGStatement_F29, value, nameof(F29));
        }

        [Category(@"Pricing")]
        public PricingField F30
        {
            get => GetPricingField(VarFieldType.PGStatement_F30);
            set => SetPricingField(VarFieldType.PGStatement_F30, value, nameof(F30));
        }

        [Category(@"Pricing")]
        public PricingField F31
        {
            get => GetPricingField(VarFieldType.PGStatement_F31);
            set => SetPricingField(VarFieldType.PGStatement_F31, value, nameof(F31));
        }

        [Category(@"Pricing")]
        public PricingField F32
        {
            get => GetPricingField(VarFieldType.PGStatement_F32);
            set => SetPricingField(VarFieldType.PGStatement_F32, value, nameof(F32));
        }

        [Category(@"Pricing")]
        public PricingField F33
        {
            get => GetPricingField(VarFieldType.PGStatement_F33);
            set => SetPricingField(VarFieldType.PGStatement_F33, value, nameof(F33));
        }

        [Category(@"Pricing")]
        public PricingField F34
        {
            get => GetPricingField(VarFieldType.PGStatement_F34);
            set => SetPricingField(VarFieldType.PGStatement_F34, value, nameof(F34));
        }

        [Category(@"Pricing")]
        public PricingField F35
        {
            get => GetPricingField(VarFieldType.PGStatement_F35);
            set => SetPricingField(VarFieldType.PGStatement_F35, value, nameof(F35));
        }

        [Category(@"Pricing")]
        public PricingField F36
        {
            get => GetPricingField(VarFieldType.PGStatement_F36);
            set => SetPricingField(VarFieldType.PGStatement_F36, value, nameof(F36));
        }

        [Category(@"Pricing")]
        public PricingField F37
        {
            get => GetPricingField(VarFieldType.PGStatement_F37);
            set => SetPricingField(VarFieldType.PGStatement_F37, value, nameof(F37));
        }

        [Category(@"Pricing")]
        public PricingField F38
        {
            get => GetPricingField(VarFieldType.PGStatement_F38);
            set => SetPricingField(VarFieldType.PGStatement_F38, value, nameof(F38));
        }

        [Category(@"Pricing")]
        public PricingField F39
        {
            get => GetPricingField(VarFieldType.PGStatement_F39);
            set => SetPricingField(VarFieldType.PGStatement_F39, value, nameof(F39));
        }

        [Category(@"Pricing")]
        public PricingField F40
        {
            get => GetPricingField(VarFieldType.PGStatement_F40);
            set => SetPricingField(VarFieldType.PGStatement_F40, value, nameof(F40));
        }

        /// <summary>
        /// Set by the EditState setter when leaving Released. True stores "1" and false deletes the
        /// entry.
        /// </summary>
        public bool EditStateWasReleased
        {
            get => GetVarField(VarFieldType.EditStateWasReleased, string.Empty) == "1";
            set
            {
                if (value)
                {
                    SetVarField(VarFieldType.EditStateWasReleased, "1");
                }
                else
                {
                    RemoveVarField(VarFieldType.EditStateWasReleased);
                }
                SendPropertyChanged(nameof(EditStateWasReleased));
            }
        }

        /// <summary>
        /// Serialized as a field. The property creates it on first access.
        /// </summary>
        [DataMember]
        private CustomScriptFields _customScriptFields;
        /// <summary>
        /// Created on first read. Clone leaves the copy sharing the source's instance, since the
        /// field is not reset.
        /// </summary>
        public CustomScriptFields CustomScriptFields => _customScriptFields ?? (_customScriptFields = new CustomScriptFields());

        /// <summary>
        /// The nearest ancestor, including this item, with a state other than None decides. If none
        /// has one, the result is None.
        /// </summary>
        public EditState EditStateInherited
        {
            get 
            {
                for (var node = this; node != null; node = node.Parent)
                {
                    // Each step reads that node's var field. The first non-None value ends the
                    // walk.
                    var editState = node.EditState;
                    if (editState != EditState.None)
                    {
                        return editState;
                    }
                }
                return EditState.None;
            }
        }

        /// <summary>
        /// True when some descendant has its own Editing, TechnicalOk or Released state that
        /// differs from this item's inherited state. This drives the "!" indicator.
        /// </summary>
        private bool CheckDeeperEditStates()
        {
            var usedEditState = EditStateInherited;
            // Example: a parent in Released with a child in Editing differs from the parent's
            // inherited Released, so the parent shows "!". The node itself never matches, because
            // its own non-None state equals its inherited one.
            return TreeItem?.FindInDepth(treeStructureItem => 
            (treeStructureItem.Value.EditState == EditState.Editing || treeStructureItem.Value.EditState == EditState.TechnicalOk || treeStructureItem.Value.EditState == EditState.Released) && treeStructureItem.Value.EditState != usedEditState) != null;
        }

        /// <summary>
        /// Recomputed on each read by searching the whole subtree.
        /// </summary>
        public string EditStateIndication => CheckDeeperEditStates() ? "!" : string.Empty;

        /// <summary>
        /// True when the nearest explicit state is Released or TechnicalOk.
        /// </summary>
        public bool IsEditStateReleasedOrTechnicalOkInherited
        {
            get
            {
                var editStateInherited = EditStateInherited;
                return editStateInherited == EditState.Released || editStateInherited == EditState.TechnicalOk;
            }
        }

        /// <summary>
        /// True only when the nearest explicit state is Released.
        /// </summary>
        public bool IsEditStateReleasedInherited => EditStateInherited == EditState.Released;

        
        /// <summary>
        /// Records where a property's value came from, as one character per property in the
        /// ValueSources string. A Manually source is never overwritten by Logic or Script, so a
        /// user's edit survives later rule or script runs. Setting the same source again does
        /// nothing, so no change is recorded.
        /// </summary>
        internal void SetValueSource(ConfigurationItemPropertyWithValueSource propertyWithValueSource, PropertyValueSource valueSource)
        {
            // Reads the current character first so an unchanged source leaves ValueSources
            // untouched.
            var oldValueSource = GetValueSource(propertyWithValueSource);
            if (oldValueSource == valueSource) return;

            // A manual source may still be replaced by BaseData, None or another non-rule source.
            if (oldValueSource == PropertyValueSource.Manually)
            {
                if (valueSource == PropertyValueSource.Logic || 
                    valueSource == PropertyValueSource.Script)
                    return;
           }

            // Handle edge case for PricingItem: it can be that Flag9_PricingItem is materialized in Flags, but not ValueSource; see BK-2020
            if (propertyWithValueSource == ConfigurationItemPropertyWithValueSource.PricingItem && oldValueSource == PropertyValueSource.None)
            {
                // The flag is written into Flags before the value source is set, because once a
                // source exists IsPricingItemEffective reads Flags alone. Without an Element, base
                // data cannot be consulted, so the raw Flags bit is kept as it stands.
                MaterializePricingItemFlag(Element == null ? IsPricingItemIgnoreBaseData : IsPricingItemEffective);
            }
            
            // The enum value is the character position. An index of 40 or more is past the padded
            // string and throws unless the stored text is longer.
            var index = (int)propertyWithValueSource;
            var valueSourceString = string.Empty;

            // A null column is treated as empty before padding.
            if (ValueSources != null)
                valueSourceString = ValueSources;

            // The string is padded to the 40 characters the column holds, so any property index
            // below 40 can be written. For example, index 5 on an empty string becomes five
            // spaces, the source character, then more spaces, and the trailing spaces are trimmed
            // again on save.
            valueSourceString = valueSourceString.PadRight(40);
            // The character array is edited in place at the single index, then turned back into a
            // string.
            var charArray = valueSourceString.ToCharArray();
            // A None source is stored as a space. Any other source is stored as the character
            // whose code equals the enum value, which GetValueSource casts back.
            charArray[index] = (char)(valueSource == PropertyValueSource.None ? ' ' : (ushort)valueSource);

            // The rebuilt string keeps every other property's character unchanged.
            valueSourceString = new string(charArray);
            // Example: only index 2 set gives two spaces followed by the source character, with
            // the trailing spaces trimmed. Setting a source back to None can shorten the string.
            ValueSources = valueSourceString.TrimEnd();
        }

        public bool IsValueSourceManually(ConfigurationItemPropertyWithValueSource propertyWithValueSource) =>
            GetValueSource(propertyWithValueSource) == PropertyValueSource.Manually;

        /// <summary>
        /// An index past the end of the string, a null string or a space at the index all read as
        /// None, so a short or missing ValueSources column means "no source recorded".
        /// </summary>
        internal PropertyValueSource GetValueSource(ConfigurationItemPropertyWithValueSource propertyWithValueSource)
        {
            var index = (int)propertyWithValueSource;

            // A null column means no sources are recorded.
            if (ValueSources == null) return PropertyValueSource.None;

            // A short string leaves later properties without a source.
            if (index >= ValueSources.Length) return PropertyValueSource.None;

            if (ValueSources[index] == ' ') return PropertyValueSource.None;

            // The character code is cast back to the enum, reversing SetValueSource.
            return (PropertyValueSource)ValueSources[index];
        }

        /// <summary>
        /// Reads the source from the ValueSources value recorded by the change tracker before the
        /// first change in this tracking session. If ValueSources has not changed, there is no
        /// original value and the result is None. Unlike GetValueSource, a space here is cast
        /// directly rather than mapped to None.
        /// </summary>
        internal PropertyValueSource GetOriginalValueSource(ConfigurationItemPropertyWithValueSource propertyWithValueSource)
        {
            var index = (int)propertyWithValueSource;

            // OriginalValues holds ValueSources only after the property changed under tracking.
            if (!ChangeTracker.OriginalValues.TryGetValue(nameof(ValueSources), out var originalValueSources))
                return PropertyValueSource.None;

            var originalOriginalValueSources = (string)originalValueSources;

            if (originalOriginalValueSources == null) return PropertyValueSource.None;

            if (index >= originalOriginalValueSources.Length) return PropertyValueSource.None;

            // No space check here, so a space comes back as the enum whose value is a space's
            // code.
            return (PropertyValueSource)originalOriginalValueSources[index];
        }

        /// <summary>
        /// These value-source properties wrap Get/SetValueSource for one index. Some also raise
        /// their own name, while others rely on the notification raised by the ValueSources setter.
        /// </summary>
        [Category(@"ValueSources")]
        public PropertyValueSource TechnicalDataValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.TechnicalData);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.TechnicalData, value);
                SendPropertyChanged(nameof(TechnicalDataValueSource));
            }
        }

        [Category(@"ValueSources")]
        public PropertyValueSource ElementGroupValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.ElementGroup);
            set
            {
                SetValueSource(ConfigurationItemPropertyWithValueSource.ElementGroup, value);
                SendPropertyChanged(nameof(ElementGroupValueSource));
            }
        }

        [Category(@"ValueSources")]
        public PropertyValueSource TypeOfProcurementValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.TypeOfProcurement);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.TypeOfProcurement,value);
                SendPropertyChanged(nameof(TypeOfProcurementValueSource));
            }
        }        

        /// <summary>
        /// This setter raises no notification under its own name, only the one from ValueSources
        /// when the string changes.
        /// </summary>
        [Category(@"ValueSources")]
        public PropertyValueSource Deliver1ValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Deliver1);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.Deliver1, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource DeliverTyp1ValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.DeliverTyp1);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.DeliverTyp1, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource Deliver2ValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Deliver2);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.Deliver2, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource DeliverTyp2ValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.DeliverTyp2);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.DeliverTyp2, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource CostGroupValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.CostGroup);
            set 
            {
                SetValueSource(ConfigurationItemPropertyWithValueSource.CostGroup,value);
                SendPropertyChanged(nameof(CostGroupValueSource));
            }
        }
        
        [Category(@"ValueSources")]
        public PropertyValueSource PricePeriodValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.PricePeriod);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.PricePeriod, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource CurBuyValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.CurBuy);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.CurBuy, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource CurSelValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.CurSel);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.CurSel,value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource IncotermValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Incoterm);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.Incoterm, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource IncotermSourceLocationValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.IncotermSourceLocation);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.IncotermSourceLocation, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource IncotermDestinationValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.IncotermDestination);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.IncotermDestination, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource IncotermDestinationLocationValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.IncotermDestinationLocation);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.IncotermDestinationLocation, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource IncoCountryValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.IncoCountry);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.IncoCountry, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource PricePerPieceValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.PricePerPiece);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.PricePerPiece, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource WeightPerPieceValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.WeightPerPiece);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.WeightPerPiece, value);
        } 
        
        [Category(@"ValueSources")]
        public PropertyValueSource PosnoValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Posno);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.Posno, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource QuantityValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Quantity);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.Quantity, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource MaterialNumberValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.MaterialNumber);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.MaterialNumber, value);
                SendPropertyChanged(nameof(MaterialNumberValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource CalculationFactorValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.CalculationFactor);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.CalculationFactor, value);
        }

        [Category(@"ValueSources")]
        public PropertyValueSource ConstructionTypeValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.ConstructionType);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.ConstructionType, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource CostPerPieceValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.CostPerPiece);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.CostPerPiece, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource AoSelectPropertyValueSource
        {
            get
            {
                // Null in the int column means no source.
                if (!AoSelectValueSource.HasValue)
                {
                    return PropertyValueSource.None;
                }

                // AoSelectValueSource holds the digit character of the source enum as an int. The
                // first digit of the int is turned back into that character. int.Parse in the
                // setter throws for sources whose character is not a digit.
                return (PropertyValueSource)AoSelectValueSource.ToString()[0];
            }

            set
            {
                // None clears the column.
                if (value == PropertyValueSource.None)
                {
                    AoSelectValueSource = null;
                }
                else
                {
                    // The enum's character is parsed as a number, so only sources whose character
                    // is a digit can be stored.
                    AoSelectValueSource = int.Parse(((char)value).ToString());
                }
                SendPropertyChanged(nameof(AoSelectPropertyValueSource));
            }
        }

        /// <summary>
        /// The first time a PricingItem source is set, SetValueSource materializes the pricing flag
        /// into Flags.
        /// </summary>
        [Category(@"ValueSources")]
        public PropertyValueSource PricingItemValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.PricingItem);
            set => SetValueSource(ConfigurationItemPropertyWithValueSource.PricingItem, value);
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource UnitValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Unit);
            set
            {
                SetValueSource(ConfigurationItemPropertyWithValueSource.Unit, value);
                SendPropertyChanged(nameof(UnitValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource TechnicalAreaValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.TechnicalArea);
            set
            {
                SetValueSource(ConfigurationItemPropertyWithValueSource.TechnicalArea, value);
                SendPropertyChanged(nameof(TechnicalAreaValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource OutputLevelValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.OutputLevel);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.OutputLevel, value);
                SendPropertyChanged(nameof(OutputLevelValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource DepartmentValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Department);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.Department, value);
                SendPropertyChanged(nameof(DepartmentValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource ProductPriceGroupValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.ProductPriceGroup);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.ProductPriceGroup, value);
                SendPropertyChanged(nameof(ProductPriceGroupValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource IsLongLeadItemValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.IsLongLeadItem);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.IsLongLeadItem, value);
                SendPropertyChanged(nameof(IsLongLeadItemValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource IsExternalSupplyItemValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.IsExternalSupplyItem);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.IsExternalSupplyItem, value);
                SendPropertyChanged(nameof(IsExternalSupplyItemValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource MultipleCallableFlagsValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.MultipleCallableFlags);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.MultipleCallableFlags, value);
                SendPropertyChanged(nameof(MultipleCallableFlagsValueSource));
            }
        }	

        [Category(@"ValueSources")]
        public PropertyValueSource CatalogueIDValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.CatalogueID);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.CatalogueID, value);
                SendPropertyChanged(nameof(CatalogueIDValueSource));
            }
        } 

        [Category(@"ValueSources")]
        public PropertyValueSource DeliveryTimeValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.DeliveryTime);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.DeliveryTime, value);
                SendPropertyChanged(nameof(DeliveryTimeValueSource));
            }
        } 


        /// <summary>
        /// The Locked setter writes this after every change. Manual sources make the Locked getter
        /// skip the element comparison.
        /// </summary>
        [Category(@"ValueSources")]
        public PropertyValueSource LockedValueSource
        {
            get => GetValueSource(ConfigurationItemPropertyWithValueSource.Locked);
            set {
                SetValueSource(ConfigurationItemPropertyWithValueSource.Locked,value);
                SendPropertyChanged(nameof(LockedValueSource));
            }
        } 

        /// <summary>
        /// Copies the element's base data onto the item and creates fresh local attributes and var
        /// fields. The var fields are replaced, so any earlier entries are dropped. A null element
        /// leaves the item untouched.
        /// </summary>
        public void Initialize(Element element, string language, bool doNotCreateNewIDsForLocalAttributes = false)
        {
            // A null element returns before any change, so the item keeps all of its current
            // values.
            if (element == null) return;

            // Setting Element also writes InternalElementID when not deserializing, so the next
            // line finds it unchanged.
            Element = element;
            InternalElementID = element.InternalElementID;
            CatalogueID = element.CatalogueID;
            ElementID = element.ElementID;
            MaterialNumber = element.MaterialNumber;
            GroupCharacteristics = element.GroupCharacteristics;
            TechnicalArea = element.TechnicalArea;
            TechnicalData = element.TechnicalData;
            ConfiguratorVersionID = element.ConfiguratorVersionID;
            CostGroup = element.CostGroup;
            DifferingQuantitySource = element.DifferingQuantitySource;
            TypeOfProcurement = element.TypeOfProcurement;
            IsLongLeadItem = element.IsLongLeadItem;
            OutputLevel = element.OutputLevel;
            ProductPriceGroup = element.ProductPriceGroup;
            IsExternalSupplyItem = element.IsExternalSupply;
            Department = element.Department;
            // Copying the element's flags means positions inside that string are now explicit on
            // the item, and the flag getters read them from Flags instead of falling back to the
            // element.
            Flags = element.Flags;
            ConstructionType = element.ConstructionType;
            WeightPerPiece = element.WeightPerPiece;
            DeliveryTime = element.DeliveryTime;
            ElementGroup = element.ElementGroup;

            // Replaces any existing local attributes, built with the provider from the
            // constructor.
            LocalAttributes = new LocalAttributes(_provider);
            // Without attribute definitions on the element, the new collection stays empty.
            if (element.AttributeDefinitionValues != null)
            {
                // create new LocalAttributes
                LocalAttributes.Fill(element.AttributeDefinitionValues,x =>
                {
                    // Each copied attribute is tied to this item's proposal and key and references
                    // this item.
                    x.InternalProposalID = InternalProposalID;
                    x.ComponentID = ComponentID;
                    x.ConfigurationItem = this;
                }, doNotCreateNewIDsForLocalAttributes);
            }

            // Element is the element assigned above, so the language lookup uses its dictionary.
            if (Element.Dictionary != null)
            {
                // SingleOrDefault throws if the element has two dictionary entries in the same
                // language.
                Element.CurrentDictionaryEntry = Element.Dictionary.Where(x => x.Language == language).SingleOrDefault();
            }

            // The new var-field collection drops every earlier edit state, lock and pricing
            // expression.
            ComponentVarfields = new ComponentVarFields();

            // Runs after the var fields are reset, so Locked compares against the element and
            // records its value source as BaseData.
            Locked = element.Flag11_Locked;

            // Unit is set after the var fields because it has no var-field dependency. Its order
            // only changes the notification order.
            Unit = element.Unit;

            // Writes into the fresh var fields, so an empty value creates no entry.
            MultipleCallableFlags = element.MultipleCallableFlags;
        }

        /// <summary>
        /// Takes the parent's stored QuantityTotal, not the effective one. Example: quantity 4
        /// under a parent total of 3 gives 12. Null in either gives null.
        /// </summary>
        public void ChangeQuantityTotal(ConfigurationItem paren)
        {
            // A root item's total equals its own quantity.
            if (paren == null)
                QuantityTotal = Quantity;
            else
                QuantityTotal = Quantity * paren.QuantityTotal;
        }

        private void AddPendingPropertyChange(string propertyName)
        {
            (_pendingPropertyNames ??= new HashSet<string>()).Add(propertyName);
        }

        /// <summary>
        /// Resuming replays the deferred work in a fixed order: the quantity cascade, then the
        /// edit-state cascade, then the queued property names, then one node refresh. The flags are
        /// cleared before each cascade runs, so a notification raised inside it is not queued
        /// again.
        /// </summary>
        public void SetSuspendingPropertyChanged(bool mustSuspend)
        {
            // The old state decides whether anything is flushed.
            var isSendingPropertyChangedSuspended = IsSendingPropertyChangedSuspended;
            // Set before flushing, so notifications raised during the replay are sent instead of
            // queued.
            IsSendingPropertyChangedSuspended = mustSuspend;
            // Only a change from suspended to active flushes. Repeated suspend calls do not nest,
            // so one resume ends the suspension.
            if (isSendingPropertyChangedSuspended && !mustSuspend)
            {
                // The quantity cascade runs first so quantity-based values are refreshed before
                // edit state and queued names.
                if (_hasPendingQuantityTreeCascade)
                {
                    _hasPendingQuantityTreeCascade = false;

                    // Without a tree node the pending cascade is dropped.
                    if (TreeItem != null)
                    {
                        SendPropertyChangedForAllPropertiesContainingQuantity(TreeItem);
                    }
                }

                // Same branch refresh as the unsuspended EditState setter.
                if (_hasPendingEditStateTreeCascade)
                {
                    _hasPendingEditStateTreeCascade = false;

                    TreeItem?.Branch().ToList().ForEach(item =>
                                                        {
                                                            item.SendPropertyChanged(nameof(EditStateInherited));
                                                            TreeItem.FindInDepth(sub => sub.Value.ComponentID == item.ComponentID)?.
                                                                     SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
                                                        });
                    TreeItem?.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
                }
                else
                {
                    _hasPendingEditStateTreeCascade = false;
                }

                // Queued names are raised once each, in the order the set enumerates them.
                if (_pendingPropertyNames?.Count > 0)
                {
                    // The set is detached before the loop, so notifications raised by the handlers
                    // start a new set instead of changing the one being read.
                    var propertyNames = _pendingPropertyNames;
                    _pendingPropertyNames = null;
                    // Raising these names cannot queue them again, because suspension is already
                    // off.
                    foreach (var propertyName in propertyNames)
                    {
                        SendPropertyChanged(propertyName);
                    }
                    // A single node refresh follows all queued names.
                    TreeItem?.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
                }
            }
        }

        /// <summary>
        /// Quantities multiply down the tree, so every item in the branch gets its quantity-based
        /// properties refreshed. While suspended, only a flag is set and the cascade runs when
        /// resuming.
        /// </summary>
        private void SendPropertyChangedForAllPropertiesContainingQuantity(TreeStructureItem<ConfigurationItem> treeItem)
        {
            // Without a tree node there is nothing to refresh or defer.
            if (treeItem == null) return;

            // While suspended, only the flag is set. Repeated changes collapse into one cascade.
            if (IsSendingPropertyChangedSuspended)
                {
                    _hasPendingQuantityTreeCascade = true;
                    return;
                }

            // Every item of the branch gets the four quantity-based notifications, then its node's
            // Value refresh.
            treeItem.Branch().ToList().ForEach(item =>
            {   
                item.SendPropertyChanged(nameof(ConfigurationItem.SubstitutedDescriptionWithQuantity));
                item.SendPropertyChanged(nameof(ConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective));
                item.SendPropertyChanged(nameof(ConfigurationItem.QuantityTotalEffective));
                item.SendPropertyChanged(nameof(ConfigurationItem.QuantityTotal));
                // Locates the node that holds the item by ComponentID within the subtree.
                treeItem.FindInDepth(subItem => subItem.Value.ComponentID == item.ComponentID)
                    ?.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
            });
            // The starting node is refreshed last.
            treeItem.SendPropertyChanged(nameof(TreeStructureItem<ConfigurationItem>.Value));
        }

        /// <summary>
        /// A configurator's validity overrides the element icon. Invalid attributes rank above not
        /// configured, and not configured ranks above valid, checked on this item and its
        /// subconfiguration. Root items without a configurator use 0. Other items use the element's
        /// icon, or -1 without an element.
        /// </summary>
        public int GetIconIndex()
        {
            if (HasConfigurator)
            {
                // Checked first in the order, so an invalid status in either source wins even if
                // the other is Valid.
                if (ConfiguratorValidity == ConfiguratorValidityStatus.InvalidAttributes || SubconfigurationValidity == ConfiguratorValidityStatus.InvalidAttributes) return 7;

                // Reached only when neither source reports invalid attributes.
                if (ConfiguratorValidity == ConfiguratorValidityStatus.NotConfigured || SubconfigurationValidity == ConfiguratorValidityStatus.NotConfigured) return 8;

				// Reached when neither source is invalid or not configured.
				if (ConfiguratorValidity == ConfiguratorValidityStatus.Valid || SubconfigurationValidity == ConfiguratorValidityStatus.Valid) return 6;
				
                // Both statuses null or another value give 1 for configurator items.
                return 1;
            }
            // A root without a configurator uses 0 before the element's icon is considered.
            if (IsRoot)
            {
                return 0;
            }

            // Items with a loaded element use its icon index. Otherwise -1.
            return Element?.IconIndex ?? -1;
        }

        /// <summary>
        /// Recomputed on every read. The validity setters raise its notification.
        /// </summary>
        public int IconIndex => GetIconIndex();
        #endregion

        /// <summary>
        /// The memberwise copy shares references, so per-instance state is reset: a fresh tracker,
        /// new lazy field wrappers, copied var field and attribute collections, and concurrency
        /// read-only cleared. Other navigation objects stay shared with the source.
        /// </summary>
        public ConfigurationItem Clone()
        {
            // The copy shares every reference field, including TreeItem and the event handler
            // lists, so tree-derived values on the clone read the source's node until TreeItem is
            // reassigned.
            ConfigurationItem clone = (ConfigurationItem)MemberwiseClone();

            // The next ChangeTracker read creates a new tracker owned by the clone.
            clone._changeTracker = null;
            // Records the source so later code can trace the copy back to it.
            clone.WasClonedFrom = this;
            // Resetting the lazy wrappers makes the clone create ones bound to itself.
            clone._vkField = null;
            clone._vkTextField = null;
            clone._calculationDataField = null;
            // The clone gets its own var-field collection built from the source's, so edits on one
            // do not add or remove entries on the other.
            clone.ComponentVarfields = new ComponentVarFields(ComponentVarfields);
            // Without local attributes on the source, the clone shares its null.
            if (LocalAttributes != null)
            {
                clone.LocalAttributes = new LocalAttributes(LocalAttributes);
            }
            clone._groupCharacteristicsField = null;
            clone._groupCharacteristicsValueSourceField = null;
            // The copy starts editable regardless of the source's flag.
            clone.IsReadOnlyByConcurrentEngineering = false;

            return clone;
        }

        public string AoSelectInherited
        {
            get
            {
                for (var item = this; item != null; item = item.Parent)
                {
                    // The nearest non-empty raw value wins, starting with this item.
                    if (!string.IsNullOrEmpty(item.Aoselect))
                    {
                        return item.Aoselect;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The highest output level on the path to the root, or 0 when none is set.
        /// </summary>
        public int OutputLevelInherited
        {
            get
            {
                var outputLevel = 0;
                for (var item = this; item != null; item = item.Parent)
                {
                    // A null level never compares greater, so it is skipped. Example: levels 2,
                    // null and 5 along the path give 5.
                    if (item.OutputLevel > outputLevel)
                    {
                        outputLevel = item.OutputLevel.Value;
                    }
                }
                return outputLevel;
            }
        }



        /// <summary>
        /// Backing field for AllSpecializedLongTextChecked.
        /// </summary>
        private bool _allSpecializedLongTextChecked;

        public bool GetGroupCharacteristic(int index)
        {
            // Only '1' is true. A null string, a short string or any other character gives false.
            return (GroupCharacteristics != null && index < GroupCharacteristics.Length && GroupCharacteristics[index] == '1');
        }

        /// <summary>
        /// Missing positions are padded with spaces, not '0'. Example: setting index 3 on "1" gives
        /// "1  1", and GetGroupCharacteristic reads the spaces as false.
        /// </summary>
        public void SetGroupCharacteristic(int index, bool value)
        {
            // Null becomes an empty string first. That is itself a tracked change when the value
            // was null.
            if (string.IsNullOrEmpty(GroupCharacteristics))
            {
                GroupCharacteristics = string.Empty;
            }

            var characteristics = GroupCharacteristics;

            // Padding with spaces makes room for the index. GetGroupCharacteristic reads those
            // spaces as false.
            if (index >= characteristics.Length)
            {
                characteristics = characteristics.PadRight(index + 1);
            }

            // The character at the index becomes '1' or '0', and the others keep their values.
            characteristics = characteristics.ReplaceAt(index, value ? '1' : '0');
            // Written through the tracked setter, which does nothing when the string is unchanged.
            GroupCharacteristics = characteristics;
        }

        public bool AllSpecializedLongTextChecked
        {
            get => _allSpecializedLongTextChecked;
            set
            {
                // Listeners are told under the name HasCheckedSpecializedLongText, not under this
                // property's own name.
                if (_allSpecializedLongTextChecked == value) return;
                _allSpecializedLongTextChecked = value;
                SendPropertyChanged("HasCheckedSpecializedLongText");
            }
        }


        [Category(@"Configurator")]
        public ConfiguratorValidityStatus? ConfiguratorValidity
        {
            get
            {
                // Items without a configurator always count as valid. Null means a configurator
                // exists but no validity has been stored.
                if (!HasConfigurator) return ConfiguratorValidityStatus.Valid;

                // The stored int is cast straight to the status enum.
                if (IsValid.HasValue) return (ConfiguratorValidityStatus)IsValid.Value;
                
                // A configurator item with no stored value gives null, which counts as neither
                // valid nor invalid elsewhere.
                return null;
            }
            // The previous validity is saved before IsValid changes, so LastConfiguratorValidity
            // holds the state before this assignment. There is no equality check, so the snapshot
            // is taken even when the value is the same.
            set
            {
                // Reads the current validity through the getter, so an item without a configurator
                // stores Valid as its previous value.
                LastConfiguratorValidity = ConfiguratorValidity;

                // Writing IsValid also recomputes the ancestors' subconfiguration validity through
                // OnIsValidChanged.
                IsValid = (int?) value;

                SendPropertyChanged(nameof(ConfiguratorValidity));

                SendPropertyChanged(nameof(IsConfiguratorInvalid));
                SendPropertyChanged(nameof(IconIndex));
                SendPropertyChanged(nameof(IsConfiguratorOrPriceListInvalid));
            }
        }

        [Category(@"Configurator")]
        public ConfiguratorValidityStatus? LastConfiguratorValidity
        {
            // Before any change is recorded, the last value falls back to the current value.
            get => _lastConfiguratorValidity ?? ConfiguratorValidity;
            set
            {
                // The equality check prevents a repeated notification for the same snapshot.
                if(_lastConfiguratorValidity == value) return;
                _lastConfiguratorValidity = value;
                SendPropertyChanged(nameof(LastConfiguratorValidity));
            }
        }

        [Category(@"Configurator")]
        public bool IsConfiguratorInvalid => ConfiguratorValidity == ConfiguratorValidityStatus.InvalidAttributes || ConfiguratorValidity == ConfiguratorValidityStatus.NotConfigured ||
                                             SubconfigurationValidity == ConfiguratorValidityStatus.InvalidAttributes || SubconfigurationValidity == ConfiguratorValidityStatus.NotConfigured;

        /// <summary>
        /// Only price lists raise the notification, since only their result depends on the child
        /// check.
        /// </summary>
        public void RefreshPriceListValidity()
        {
            if (IsPriceList)
                SendPropertyChanged(nameof(IsConfiguratorOrPriceListInvalid));
        }

        /// <summary>
        /// A price list with no children counts as invalid. With no tree node the comparison is
        /// false.
        /// </summary>
        public bool IsConfiguratorOrPriceListInvalid => IsConfiguratorInvalid || (IsPriceList && TreeItem?.HasChildren == false);

        [Category(@"Configurator")]
        [DataMember]
        public ConfiguratorValidityStatus? SubconfigurationValidity
        {
            get => _subconfigurationValidity;
            set
            {
                // Unlike ConfiguratorValidity, an unchanged value returns early, so no snapshot is
                // taken.
                if(_subconfigurationValidity == value) return;
                // Captures the value before the change through the getter.
                LastSubconfigurationValidity = SubconfigurationValidity;
                _subconfigurationValidity = value;
                SendPropertyChanged(nameof(SubconfigurationValidity));
                SendPropertyChanged(nameof(IsConfiguratorInvalid));
                SendPropertyChanged(nameof(IconIndex));
                SendPropertyChanged(nameof(IsConfiguratorOrPriceListInvalid));
            }
        }

        private ConfiguratorValidityStatus? _lastSubconfigurationValidity;
        [Category(@"Configurator")]
        public ConfiguratorValidityStatus? LastSubconfigurationValidity
        {
            // Falls back to the current value until a change records a snapshot.
            get => _lastSubconfigurationValidity ?? SubconfigurationValidity;
            set
            {
                if (_lastSubconfigurationValidity == value) return;
                _lastSubconfigurationValidity = value;
                SendPropertyChanged(nameof(LastSubconfigurationValidity));
            }
        }

        /// <summary>
        /// Only assignments made while the script engine is running mark the value source as
        /// Script. Other callers leave the source as it is.
        /// </summary>
        private void SetScriptValueSource(Action<PropertyValueSource> setOutputValueSource)
        {
            // Decided per call from the call context, so the same setter marks Script only when
            // the script engine runs it.
            if (CommonUtils.IsCalledByScriptEngine())
            {
                setOutputValueSource(PropertyValueSource.Script);
            }
        }

        /// <summary>
        /// Runs after DeliveryTime changes and marks its source Script only when the script engine
        /// made the change.
        /// </summary>
        private void OnDeliveryTimeChanged()
        {
            SetScriptValueSource(vs =>
            {
                DeliveryTimeValueSource = vs;
            });
        }

        public GroupCharacteristicsField GroupCharacteristicsField
        {
            get
            {
                // Created once per instance and kept. Clone resets it.
                if (_groupCharacteristicsField == null)
                {
                    _groupCharacteristicsField = new GroupCharacteristicsField(this);
                }
                return _groupCharacteristicsField;
            }
        }

        public GroupCharacteristicsValueSourceField GroupCharacteristicsValueSourceField
        {
            get
            {
                // Created once per instance and kept. Clone resets it.
                if (_groupCharacteristicsValueSourceField == null)
                {
                    _groupCharacteristicsValueSourceField = new GroupCharacteristicsValueSourceField(this);
                }
                return _groupCharacteristicsValueSourceField;
            }
        }

        /// <summary>
        /// An index out of range still throws once there is at least one child.
        /// </summary>
        public ConfigurationItem this[int index] => Count > 0 ? TreeItem?.Children[index].Value : null;

        #region Database Fields
        [DataMember]
        [DatabaseFieldMapping(DbField = "SWITCHES")]
        public int SwitchesInt
        {
            get => _Switches;
            set
            {
                // An unchanged value skips notification and tracking.
                if (_Switches != value)
                {
                    SendPropertyChanging(nameof(SwitchesInt));
                    // Recorded under the property name, not the column name.
                    ChangeTracker.RecordOriginalValue(nameof(SwitchesInt), _Switches);
                    _Switches = value;
                    SendPropertyChanged(nameof(SwitchesInt));
                }
            }
        }

        /// <summary>
        /// A typed view over the SWITCHES int. It writes through SwitchesInt so the change is
        /// tracked.
        /// </summary>
        [IgnoreDataMember,NotMapped]
        public ConfigurationItemSwitch Switches
        {
            // Reads the raw field, so the value includes changes written directly to _Switches.
            get => (ConfigurationItemSwitch)_Switches;
            // Writing through SwitchesInt records the original and raises its notification.
            set => SwitchesInt = (int)value;
        }

        [IgnoreDataMember,NotMapped]
        public bool IsConfiguratorEditingBlocked
        {
            get => Switches.HasFlag(ConfigurationItemSwitch.BlockConfiguratorEditing);
            set
            {
                // An unchanged state raises nothing, not even PropertyChanging.
                if (IsConfiguratorEditingBlocked == value) return;
                SendPropertyChanging(nameof(IsConfiguratorEditingBlocked));
                // Only this bit is changed. Example: with other switches set, turning the block on
                // ORs this bit in and keeps the rest.
                Switches = value ? Switches | ConfigurationItemSwitch.BlockConfiguratorEditing : Switches & ~ConfigurationItemSwitch.BlockConfiguratorEditing;
                SendPropertyChanged(nameof(IsConfiguratorEditingBlocked));
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "LIEFERZEIT")]
        public double? DeliveryTime
        {
            get => _DeliveryTime;
            set
            {
                // An unchanged value skips notification and tracking.
                if (_DeliveryTime != value)
                {
                    SendPropertyChanging(nameof(DeliveryTime));
                    ChangeTracker.RecordOriginalValue(nameof(DeliveryTime), _DeliveryTime);
                    _DeliveryTime = value;
                    SendPropertyChanged(nameof(DeliveryTime));
                    // The script value-source check runs after listeners have seen the new value.
                    OnDeliveryTimeChanged();
                }
            }
        }

        /// <summary>
        /// Flags is a positional digit string padded with '0' up to 20 characters, so a missing
        /// position reads as 0. Example: Flags "1" gives position 8 = 0. A non-digit at the
        /// position throws.
        /// </summary>
        private int GetIntFlag(int pos)
        {
            // Trim also removes leading spaces, so positions count from the first non-space
            // character.
            return Convert.ToInt32((Flags ?? "0").Trim().PadRight(20, '0').Substring(pos, 1));
        }

        /// <summary>
        /// Only values 1 to 3 are stored as themselves, and anything else is stored as '0'. The
        /// whole string is rewritten padded to 20 characters, so it also counts as explicitly set
        /// at every position from then on.
        /// </summary>
        private void SetIntFlag(int pos, int value)
        {
            // Null starts from "0", and padding fills the string to 20 digits before one position
            // is replaced.
            char[] charArray = (Flags ?? "0").Trim().PadRight(20, '0').ToArray();
            // Example: value 5 at position 0 is stored as '0', so it reads back as 0.
            charArray[pos] = value == 3 ? '3' : (value == 2 ? '2' : (value == 1 ? '1' : '0'));
            string newFlags = string.Empty;
            foreach (var c in charArray)
            {
                newFlags += c.ToString();
            }

            // Written through the tracked setter, so the whole padded string becomes the stored
            // value.
            Flags = newFlags;
        }

        /// <summary>
        /// A position counts as set only if the raw string reaches it and, for int flags, is not a
        /// space. Unset positions fall back to the element's base data.
        /// </summary>
        private bool HasIntFlag(int pos)
        {
            // A space at the position counts as unset, so the element's value is used.
            return Flags != null && Flags.Length > pos && Flags[pos] != ' ';
        }

        private bool GetBoolFlag(int pos)
        {
            // Only '1' is true. Positions past the string read as the '0' padding.
            return ((Flags ?? "0").Trim().PadRight(20, '0')[pos] == '1');
        }

        private bool HasBoolFlag(int pos)
        {
            // Any character, even a space, counts as set here. A space therefore reads as false
            // and overrides the element.
            return Flags != null && Flags.Length > pos;
        }

        private bool GetBoolFlagFromBaseDataOrConfigurationData(int pos, bool baseDataProperty)
        {
            // Example: Flags "1" is one character long, so position 8 falls back to the element's
            // flag.
            return HasBoolFlag(pos) == false ? baseDataProperty : GetBoolFlag(pos);
        }

        private int GetIntFlagFromBaseDataOrConfigurationData(int pos, int baseDataProperty)
        {
            // Unset positions, including spaces, take the element's value.
            return HasIntFlag(pos) == false ? baseDataProperty : GetIntFlag(pos);
        }

        private void SetBoolFlag(int pos, bool value)
        {
            // Example: null Flags with position 8 set true gives "00000000100000000000".
            char[] charArray = (Flags ?? "0").Trim().PadRight(20, '0').ToArray();
            charArray[pos] = value ? '1' : '0';
            string newFlags = string.Empty;
            foreach (var c in charArray)
            {
                newFlags += c.ToString();
            }
            // The rewrite makes every position explicit, so later reads stop using the element's
            // flags.
            Flags = newFlags;
        }

        public int Flag1_GPrice_Read
        {
            // Position 0. A null Element throws on read even when the position is set, because the
            // fallback argument is evaluated first.
            get => GetIntFlagFromBaseDataOrConfigurationData(0, Element.Flag1_GPrice_Read);
            set
            {
                // No equality check, so the notification is raised on every assignment.
                SetIntFlag(0, value);
                SendPropertyChanged(nameof(Flag1_GPrice_Read));
            }
        }

        /// <summary>
        /// Position 8 overrides the element's flag once Flags is at least 9 characters long.
        /// Reading with a null Element throws.
        /// </summary>
        public bool Flag9_PricingItem
        {
            get => GetBoolFlagFromBaseDataOrConfigurationData(8, Element.Flag9_PricingItem) ;
            set
            {
                // Compares with the effective flag, so assigning the base-data value to an unset
                // position writes nothing.
                if (Flag9_PricingItem != value)
                {
                    SetBoolFlag(8, value);
                    SendPropertyChanged(nameof(Flag9_PricingItem));
                }
            }
        }

        /// <summary>
        /// Reads the bit without the base-data fallback, so an unset position is false.
        /// </summary>
        public bool IsPricingItemIgnoreBaseData => GetBoolFlag(8);

        /// <summary>
        /// If no value source for PricingItem is set yet, but the Flags property differs from the BaseData,
        /// we materialize the effective Flag9_PricingItem property into the Flags field.
        ///
        /// This is important for the Server to decide on whether "consistent concept data" should be rewritten to ERP; see BK-2020
        /// </summary>
        internal void MaterializePricingItemFlag(bool value)
        {
            // Passes the item's Flags, the element's Flags (null without an element) and the value
            // to the helper, then stores its result through the tracked Flags setter.
            Flags = ConfigurationItemHelper.MergeFlagsWithPricingBit(Flags, Element?.Flags, value);
        }


        /// <summary>
        /// Use this property if to check for pricing item state
        /// </summary>
        public bool IsPricingItemEffective
        {
            get
            {
                // Once a source is recorded, only the item's own bit counts and the element is not
                // read.
                if (PricingItemValueSource != PropertyValueSource.None)
                {
                    return IsPricingItemIgnoreBaseData;
                }
                // Without a source, unset positions fall back to the element's flag.
                return Flag9_PricingItem;
            }

            // The value source is derived by comparing with the element. A value equal to base
            // data is marked BaseData, otherwise Manually. A null Element throws.
            set
            {
                // An unchanged effective value changes neither the flag nor the source.
                if (IsPricingItemEffective != value)
                {
                    // The flag is written before the source is set, so the materialization in
                    // SetValueSource sees the new value.
                    Flag9_PricingItem = value;
                    // Matching base data resets the source to None. Any other value marks it
                    // Manually.
                    PricingItemValueSource = Element.Flag9_PricingItem == value ? PropertyValueSource.None : PropertyValueSource.Manually;
                    SendPropertyChanged(nameof(IsPricingItemEffective));
                }
            }
        }

        /// <summary>Is element locked.</summary>
        public bool Flag11_Locked
        {
            // Position 10 of Flags, separate from the Locked var field and its value source.
            get => GetBoolFlagFromBaseDataOrConfigurationData(10, Element.Flag11_Locked);
            set
            {
                if (Flag11_Locked != value)
                {
                    // Written only on a real change, like Flag9_PricingItem.
                    SetBoolFlag(10, value);
                    SendPropertyChanged(nameof(Flag11_Locked));
                }
            }
        }

        private bool _missingDescriptionInLoginLanguage;
        public bool MissingDescriptionInLoginLanguage
        {
            get => _missingDescriptionInLoginLanguage;
            set
            {
                // In-memory flag raised only on change.
                if (_missingDescriptionInLoginLanguage == value) return;
                _missingDescriptionInLoginLanguage = value;
                SendPropertyChanged(nameof(MissingDescriptionInLoginLanguage));
            }
        }

        public Guid? CreatorID
        {
            // Alias for Creator that satisfies the creator/modifier interface. It reads and writes
            // the same tracked property.
            get => Creator;
            set => Creator = value;
        }

        public Guid? ModifierID
        {
            // Alias for Modifier that reads and writes the same tracked property.
            get => Modifier;
            set => Modifier = value;
        }
        #endregion Database Fields

        /// <summary>
        /// Leaves ComponentID at its default and _provider null, so Initialize then gives
        /// LocalAttributes no provider.
        /// </summary>
        public ConfigurationItem()
        {
        }

        /// <summary>
        /// Stores the repository for callers. Nothing else in this class reads it.
        /// </summary>
        public ConfigurationItem(IConfigurationRepository configurationRepository)
            : this()
        {
            
            this.configurationRepository = configurationRepository;
            
        }
        #region Reference Navigators

        /// <summary>
        /// Backing field for the ConfigurationRepository property.
        /// </summary>
        private IConfigurationRepository configurationRepository;

        public IConfigurationRepository ConfigurationRepository
        {
            get { return configurationRepository; }
            set { configurationRepository = value; }
        }
        #endregion

        /// <summary>
        /// True between the serializer's OnDeserializing and OnDeserialized callbacks. ID and
        /// navigation setters skip their cross-syncing then.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #region Database Mapped Properties
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID", IsPrimaryKey = true)]
        public Guid ComponentID
        {
            get => _ComponentID;
            // The key may only change while untracked or while the item is newly added.
            set
            {
                // No original value is recorded for the key, unlike the other mapped columns.
                if (_ComponentID != value)
                {
                    SendPropertyChanging(nameof(ComponentID));
                    // Tracking on and not Added means a stored row, whose key must not move.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ComponentID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _ComponentID = value;
                    SendPropertyChanged(nameof(ComponentID));
                }
            }
        }
        /// <summary>
        /// The mapped properties follow one pattern: skip equal values, raise PropertyChanging,
        /// record the prior value, assign, then raise PropertyChanged, which marks the tracker
        /// Modified unless the item is Added or Deleted.
        /// </summary>
        [DataMember] [DatabaseFieldMapping(DbField = "LFDNR")] [DatabaseFieldSize(10)] public string LFDNR
        {
            get => _LFDNR;
            set
            {
                if (_LFDNR != value)
                {
                    SendPropertyChanging(nameof(LFDNR));
                    ChangeTracker.RecordOriginalValue(nameof(LFDNR), _LFDNR);
                    _LFDNR = value;
                    SendPropertyChanged(nameof(LFDNR));
                }
            }
        }
        /// <summary>
        /// Changing the key does not move the item in TreeItem. IsRoot follows this value
        /// immediately.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "PAREN")]
        public Guid? ParentID
        {
            get => _ParentID;
            set
            {
                if (_ParentID != value)
                {
                    SendPropertyChanging(nameof(ParentID));
                    ChangeTracker.RecordOriginalValue(nameof(ParentID), _ParentID);
                    _ParentID = value;
                    SendPropertyChanged(nameof(ParentID));
                }
            }
        }
        /// <summary>
        /// Tracked like the other mapped columns, with no further hook.
        /// </summary>
        [DataMember] [DatabaseFieldMapping(DbField = "POSI")] public int? Posi
        {
            get => _Posi;
            set
            {
                if (_Posi != value)
                {
                    SendPropertyChanging(nameof(Posi));
                    ChangeTracker.RecordOriginalValue(nameof(Posi), _Posi);
                    _Posi = value;
                    SendPropertyChanged(nameof(Posi));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
        public Guid? InternalProposalID
        {
            get => _InternalProposalID;
            set
            {
                if (_InternalProposalID != value)
                {
                    SendPropertyChanging(nameof(InternalProposalID));
                    // The prior value is recorded before the navigation check, which may re-enter
                    // this setter.
                    ChangeTracker.RecordOriginalValue(nameof(InternalProposalID), _InternalProposalID);
                    // While deserializing, the stored navigation object is not cleared when the ID
                    // differs, because the properties may arrive in any order.
                    if (!IsDeserializing)
                    {
                        // Clearing Proposal re-enters this setter with null through the Proposal
                        // setter, so listeners briefly see null before the new ID is stored.
                        if (Proposal != null && Proposal.InternalProposalID != value)
                        {
                            Proposal = null;
                        }
                    }
                    _InternalProposalID = value;
                    SendPropertyChanged(nameof(InternalProposalID));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "BGRNR")]
        [DatabaseFieldSize(25)]
        public string CatalogueID
        {
            get => _CatalogueID;
            set
            {
                if (_CatalogueID != value)
                {
                    SendPropertyChanging(nameof(CatalogueID));
                    ChangeTracker.RecordOriginalValue(nameof(CatalogueID), _CatalogueID);
                    _CatalogueID = value;
                    SendPropertyChanged(nameof(CatalogueID));
                    // The value-source hook runs after listeners have seen the new value.
                    OnCatalogueIDChanged();
                }
            }
        }

        /// <summary>
        /// Marks CatalogueIDValueSource as Script only when the script engine made the change.
        /// </summary>
        private void OnCatalogueIDChanged()
        {
            SetScriptValueSource(vs =>
            {
                CatalogueIDValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "SACHBER")] public int? TechnicalArea
        {
            get => _TechnicalArea;
            set
            {
                if (_TechnicalArea != value)
                {
                    SendPropertyChanging(nameof(TechnicalArea));
                    ChangeTracker.RecordOriginalValue(nameof(TechnicalArea), _TechnicalArea);
                    _TechnicalArea = value;
                    SendPropertyChanged(nameof(TechnicalArea));
                    // The value-source hook runs after the change notification.
                    OnTechnicalAreaChanged();
                }
            }
        }

        private void OnTechnicalAreaChanged()
        {
            SetScriptValueSource(vs =>
            {
                TechnicalAreaValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STLMATNR")]
        [DatabaseFieldSize(20)]
        public string MaterialNumber
        {
            get => _MaterialNumber;
            set
            {
                if (_MaterialNumber != value)
                {
                    SendPropertyChanging(nameof(MaterialNumber));
                    ChangeTracker.RecordOriginalValue(nameof(MaterialNumber), _MaterialNumber);
                    _MaterialNumber = value;
                    SendPropertyChanged(nameof(MaterialNumber));
                    // The value-source hook runs after the change notification.
                    OnMaterialNumberChanged();
                }
            }
        }

        private void OnMaterialNumberChanged()
        {
            SetScriptValueSource(vs =>
            {
                MaterialNumberValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_ID")]
        public Guid? ConfiguratorVersionID
        {
            get => _ConfiguratorVersionID;
            set
            {
                if (_ConfiguratorVersionID != value)
                {
                    SendPropertyChanging(nameof(ConfiguratorVersionID));
                    ChangeTracker.RecordOriginalValue(nameof(ConfiguratorVersionID), _ConfiguratorVersionID);
                    // While deserializing, the loaded version item is kept even if the ID differs,
                    // since members arrive in any order.
                    if (!IsDeserializing)
                    {
                        // A version item whose ID does not match is dropped. Its setter then
                        // re-enters here with null before the new ID is stored.
                        if (ConfiguratorVersionItem != null && ConfiguratorVersionItem.ConfiguratorVersionID != value)
                        {
                            ConfiguratorVersionItem = null;
                        }
                    }
                    _ConfiguratorVersionID = value;
                    SendPropertyChanged(nameof(ConfiguratorVersionID));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID")] public Guid? MasterStructureItemID
        {
            get => _MasterStructureItemID;
            set
            {
                // Tracked like other columns, with no navigation syncing.
                if (_MasterStructureItemID != value)
                {
                    SendPropertyChanging(nameof(MasterStructureItemID));
                    ChangeTracker.RecordOriginalValue(nameof(MasterStructureItemID), _MasterStructureItemID);
                    _MasterStructureItemID = value;
                    SendPropertyChanged(nameof(MasterStructureItemID));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid? InternalElementID
        {
            get => _InternalElementID;
            set
            {
                if (_InternalElementID != value)
                {
                    SendPropertyChanging(nameof(InternalElementID));
                    ChangeTracker.RecordOriginalValue(nameof(InternalElementID), _InternalElementID);
                    // While deserializing, a loaded Element is kept even if its ID differs.
                    if (!IsDeserializing)
                    {
                        // Clearing Element re-enters this setter with null through the Element
                        // setter before the outer assignment completes.
                        if (Element != null && Element.InternalElementID != value)
                        {
                            Element = null;
                        }
                    }
                    _InternalElementID = value;
                    SendPropertyChanged(nameof(InternalElementID));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "MATNR")]
        [DatabaseFieldSize(20)]
        public string ElementID
        {
            get => _ElementID;
            set
            {
                if (_ElementID != value)
                {
                    SendPropertyChanging(nameof(ElementID));
                    ChangeTracker.RecordOriginalValue(nameof(ElementID), _ElementID);
                    _ElementID = value;
                    SendPropertyChanged(nameof(ElementID));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "EPREIS")] public double? PricePerPiece
        {
            get => _PricePerPiece;
            set
            {
                if (_PricePerPiece != value)
                {
                    SendPropertyChanging(nameof(PricePerPiece));
                    ChangeTracker.RecordOriginalValue(nameof(PricePerPiece), _PricePerPiece);
                    _PricePerPiece = value;
                    SendPropertyChanged(nameof(PricePerPiece));
                    // The value-source hook runs after the change notification.
                    OnPricePerPieceChanged();
                }
            }
        }

        private void OnPricePerPieceChanged()
        {
            SetScriptValueSource(vs =>
            {
                PricePerPieceValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "MENGE")] public double? Quantity
        {
            get => _Quantity;
            set
            {
                if (_Quantity != value)
                {
                    SendPropertyChanging(nameof(Quantity));
                    ChangeTracker.RecordOriginalValue(nameof(Quantity), _Quantity);
                    _Quantity = value;
                    SendPropertyChanged(nameof(Quantity));
                    // Totals and the branch cascade follow, then the value-source marking.
                    OnQuantityChanged();
                }
            }
        }

        /// <summary>
        /// The tree totals are recomputed first, so the notifications that follow carry the new
        /// values.
        /// </summary>
        private void OnQuantityChanged()
        {
            // Recomputes the stored totals through the tree node before any notification, so
            // listeners read fresh values.
            TreeItem?.ChangeQuantityTotal();
            if (TreeItem != null)
            {
                SendPropertyChangedForAllPropertiesContainingQuantity(TreeItem);
            }
            SetScriptValueSource(vs =>
            {
                QuantityValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "AWMENGE")] public double? DifferingQuantity
        {
            get => _DifferingQuantity;
            set
            {
                if (_DifferingQuantity != value)
                {
                    SendPropertyChanging(nameof(DifferingQuantity));
                    ChangeTracker.RecordOriginalValue(nameof(DifferingQuantity), _DifferingQuantity);
                    _DifferingQuantity = value;
                    SendPropertyChanged(nameof(DifferingQuantity));
                    // Only the quantity cascade follows. No value source is recorded for this
                    // column.
                    OnDifferingQuantityChanged();
                }
            }
        }

        private void OnDifferingQuantityChanged()
        {
            // Without a tree node nothing is refreshed.
            if (TreeItem != null)
            {
                SendPropertyChangedForAllPropertiesContainingQuantity(TreeItem);
            }
        }

        [DataMember] [DatabaseFieldMapping(DbField = "MENGEHERKUNFT")] public int? DifferingQuantitySource
        {
            get => _DifferingQuantitySource;
            set
            {
                // Changing the source does not raise the quantity-description notifications
                // itself.
                if (_DifferingQuantitySource != value)
                {
                    SendPropertyChanging(nameof(DifferingQuantitySource));
                    ChangeTracker.RecordOriginalValue(nameof(DifferingQuantitySource), _DifferingQuantitySource);
                    _DifferingQuantitySource = value;
                    SendPropertyChanged(nameof(DifferingQuantitySource));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "AWMENGE_LFDID")]
        public Guid? DifferingQuantityReferenceID
        {
            get => _DifferingQuantityReferenceID;
            set
            {
                if (_DifferingQuantityReferenceID != value)
                {
                    SendPropertyChanging(nameof(DifferingQuantityReferenceID));
                    ChangeTracker.RecordOriginalValue(nameof(DifferingQuantityReferenceID), _DifferingQuantityReferenceID);
                    // During deserialization the referenced item is kept.
                    if (!IsDeserializing)
                    {
                        // Clearing the item re-enters this setter with null through the
                        // DifferingQuantityItem setter.
                        if (DifferingQuantityItem != null && DifferingQuantityItem.ComponentID != value)
                        {
                            DifferingQuantityItem = null;
                        }
                    }
                    _DifferingQuantityReferenceID = value;
                    SendPropertyChanged(nameof(DifferingQuantityReferenceID));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "BESCHART")] public int? TypeOfProcurement
        {
            get => _TypeOfProcurement;
            set
            {
                if (_TypeOfProcurement != value)
                {
                    SendPropertyChanging(nameof(TypeOfProcurement));
                    ChangeTracker.RecordOriginalValue(nameof(TypeOfProcurement), _TypeOfProcurement);
                    _TypeOfProcurement = value;
                    SendPropertyChanged(nameof(TypeOfProcurement));
                    // The value-source hook runs after the change notification.
                    OnTypeOfProcurementChanged();
                }
            }
        }

        private void OnTypeOfProcurementChanged()
        {
            SetScriptValueSource(vs =>
            {
                TypeOfProcurementValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "LANGLAUF")] public int? IsLongLeadItem
        {
            get => _IsLongLeadItem;
            set
            {
                if (_IsLongLeadItem != value)
                {
                    SendPropertyChanging(nameof(IsLongLeadItem));
                    ChangeTracker.RecordOriginalValue(nameof(IsLongLeadItem), _IsLongLeadItem);
                    _IsLongLeadItem = value;
                    SendPropertyChanged(nameof(IsLongLeadItem));
                    // The value-source hook runs after the change notification.
                    OnIsLongLeadItemChanged();
                }
            }
        }

        private void OnIsLongLeadItemChanged()
        {
            SetScriptValueSource(vs =>
            {
                IsLongLeadItemValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "AUSGLEV")] public int? OutputLevel
        {
            get => _OutputLevel;
            set
            {
                if (_OutputLevel != value)
                {
                    SendPropertyChanging(nameof(OutputLevel));
                    ChangeTracker.RecordOriginalValue(nameof(OutputLevel), _OutputLevel);
                    _OutputLevel = value;
                    SendPropertyChanged(nameof(OutputLevel));
                    // The value-source hook runs after the change notification.
                    // OutputLevelInherited is not notified.
                    OnOutputLevelChanged();
                }
            }
        }

        private void OnOutputLevelChanged()
        {
            SetScriptValueSource(vs =>
            {
                OutputLevelValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NOTIZ")]
        [DatabaseFieldSize(500)]
        public string TechnicalData
        {
            get => _TechnicalData;
            set
            {
                if (_TechnicalData != value)
                {
                    SendPropertyChanging(nameof(TechnicalData));
                    ChangeTracker.RecordOriginalValue(nameof(TechnicalData), _TechnicalData);
                    _TechnicalData = value;
                    SendPropertyChanged(nameof(TechnicalData));
                    // The value-source hook runs after the change notification.
                    OnTechnicalDataChanged();
                }
            }
        }

        private void OnTechnicalDataChanged()
        {
            SetScriptValueSource(vs =>
            {
                TechnicalDataValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "SOURCED")] public int? Origin
        {
            get => _Origin;
            set
            {
                // Tracked like the other columns, with no value-source hook.
                if (_Origin != value)
                {
                    SendPropertyChanging(nameof(Origin));
                    ChangeTracker.RecordOriginalValue(nameof(Origin), _Origin);
                    _Origin = value;
                    SendPropertyChanged(nameof(Origin));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "EGEWICHT")] public double? WeightPerPiece
        {
            get => _WeightPerPiece;
            set
            {
                if (_WeightPerPiece != value)
                {
                    SendPropertyChanging(nameof(WeightPerPiece));
                    ChangeTracker.RecordOriginalValue(nameof(WeightPerPiece), _WeightPerPiece);
                    _WeightPerPiece = value;
                    SendPropertyChanged(nameof(WeightPerPiece));
                    // The value-source hook runs after the change notification.
                    OnWeightPerPieceChanged();
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "VGEWICHT")] public double? TotalWeight
        {
            get => _TotalWeight;
            set
            {
                // No hook follows, so no value source is recorded.
                if (_TotalWeight != value)
                {
                    SendPropertyChanging(nameof(TotalWeight));
                    ChangeTracker.RecordOriginalValue(nameof(TotalWeight), _TotalWeight);
                    _TotalWeight = value;
                    SendPropertyChanged(nameof(TotalWeight));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "GGEWICHT")] public double? TotalWeightPerPiece
        {
            get => _TotalWeightPerPiece;
            set
            {
                // No hook follows, so no value source is recorded.
                if (_TotalWeightPerPiece != value)
                {
                    SendPropertyChanging(nameof(TotalWeightPerPiece));
                    ChangeTracker.RecordOriginalValue(nameof(TotalWeightPerPiece), _TotalWeightPerPiece);
                    _TotalWeightPerPiece = value;
                    SendPropertyChanged(nameof(TotalWeightPerPiece));
                }
            }
        }

        private void OnWeightPerPieceChanged()
        {
            SetScriptValueSource(vs =>
            {
                WeightPerPieceValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "KOSTEN")] public double? CostPerPiece
        {
            get => _CostPerPiece;
            set
            {
                if (_CostPerPiece != value)
                {
                    SendPropertyChanging(nameof(CostPerPiece));
                    ChangeTracker.RecordOriginalValue(nameof(CostPerPiece), _CostPerPiece);
                    _CostPerPiece = value;
                    SendPropertyChanged(nameof(CostPerPiece));
                    // The value-source hook runs after the change notification.
                    OnCostPerPieceChanged();
                }
            }
        }

        private void OnCostPerPieceChanged()
        {
            SetScriptValueSource(vs =>
            {
                CostPerPieceValueSource = vs;
            });
        }

        [DataMember] 
        [DatabaseFieldMapping(DbField = "SSITEMNR")]
        [DatabaseFieldSize(30)]
        public string ItemNumber
        {
            get => _ItemNumber;
            set
            {
                // Tracked with no further hook.
                if (_ItemNumber != value)
                {
                    SendPropertyChanging(nameof(ItemNumber));
                    ChangeTracker.RecordOriginalValue(nameof(ItemNumber), _ItemNumber);
                    _ItemNumber = value;
                    SendPropertyChanged(nameof(ItemNumber));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "MGKOSTENGRP")] 
        public int? CostGroup
        {
            get => _CostGroup;
            set
            {
                if (_CostGroup != value)
                {
                    SendPropertyChanging(nameof(CostGroup));
                    ChangeTracker.RecordOriginalValue(nameof(CostGroup), _CostGroup);
                    _CostGroup = value;
                    SendPropertyChanged(nameof(CostGroup));
                    // The value-source hook runs after the change notification.
                    OnCostGroupChanged();
                }
            }
        }

        private void OnCostGroupChanged()
        {
            SetScriptValueSource(vs =>
            {
                CostGroupValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "BU01")]
        [DatabaseFieldSize(500)]
        public string BU01
        {
            get => _BU01;
            set
            {
                if (_BU01 != value)
                {
                    SendPropertyChanging(nameof(BU01));
                    ChangeTracker.RecordOriginalValue(nameof(BU01), _BU01);
                    _BU01 = value;
                    SendPropertyChanged(nameof(BU01));
                }
            }
        }
      
        [DataMember]
        [DatabaseFieldMapping(DbField = "BU02")]
        [DatabaseFieldSize(500)]
        public string BU02
        {
            get => _BU02;
            set
            {
                if (_BU02 != value)
                {
                    SendPropertyChanging(nameof(BU02));
                    ChangeTracker.RecordOriginalValue(nameof(BU02), _BU02);
                    _BU02 = value;
                    SendPropertyChanged(nameof(BU02));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "BOOLS")]
        [DatabaseFieldSize(100)]
        public string GroupCharacteristics
        {
            get => _GroupCharacteristics;
            set
            {
                // SetGroupCharacteristic always writes through here, so each bit change is tracked
                // as a change of the whole string.
                if (_GroupCharacteristics != value)
                {
                    SendPropertyChanging(nameof(GroupCharacteristics));
                    ChangeTracker.RecordOriginalValue(nameof(GroupCharacteristics), _GroupCharacteristics);
                    _GroupCharacteristics = value;
                    SendPropertyChanged(nameof(GroupCharacteristics));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "AOSELECT")]
        [DatabaseFieldSize(1)]
        public string Aoselect
        {
            get => _Aoselect;
            set
            {
                if (_Aoselect != value)
                {
                    SendPropertyChanging(nameof(Aoselect));
                    ChangeTracker.RecordOriginalValue(nameof(Aoselect), _Aoselect);
                    _Aoselect = value;
                    SendPropertyChanged(nameof(Aoselect));
                    // The hook records the source in the separate AoSelectValueSource column, not
                    // in ValueSources.
                    OnAoselectChanged();
                }
            }
        }

        private void OnAoselectChanged()
        {
            // Same script-engine check as SetScriptValueSource, written out directly for the
            // int-backed source.
            if (CommonUtils.IsCalledByScriptEngine())
            {
                AoSelectPropertyValueSource = PropertyValueSource.Script;
            }
        }

        [DataMember] [DatabaseFieldMapping(DbField = "VALIDP")] public int? IsValid
        {
            get => _IsValid;
            set
            {
                if (_IsValid != value)
                {
                    SendPropertyChanging(nameof(IsValid));
                    ChangeTracker.RecordOriginalValue(nameof(IsValid), _IsValid);
                    _IsValid = value;
                    SendPropertyChanged(nameof(IsValid));
                    // Validity changes travel up the tree through the hook below.
                    OnIsValidChanged();
                }
            }
        }

        /// <summary>
        /// Validity of this item feeds the subconfiguration validity of its ancestors.
        /// </summary>
        private void OnIsValidChanged()
        {
            var treeItem = TreeItem;
            // Detached items have no ancestors to update.
            if (treeItem != null)
            {
                // The helper receives the node of this item and updates the ancestors'
                // subconfiguration validity from it.
                ConfigurationItemHelper.SetSubconfigurationValidityOfParents(treeItem);
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PREISINFO")]
        [DatabaseFieldSize(500)]
        public string PriceInfo
        {
            get => _PriceInfo;
            set
            {
                if (_PriceInfo != value)
                {
                    SendPropertyChanging(nameof(PriceInfo));
                    ChangeTracker.RecordOriginalValue(nameof(PriceInfo), _PriceInfo);
                    _PriceInfo = value;
                    SendPropertyChanged(nameof(PriceInfo));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "PRODPRGRP")] public int? ProductPriceGroup
        {
            get => _ProductPriceGroup;
            set
            {
                if (_ProductPriceGroup != value)
                {
                    SendPropertyChanging(nameof(ProductPriceGroup));
                    ChangeTracker.RecordOriginalValue(nameof(ProductPriceGroup), _ProductPriceGroup);
                    _ProductPriceGroup = value;
                    SendPropertyChanged(nameof(ProductPriceGroup));
                    // The value-source hook runs after the change notification.
                    OnProductPriceGroupChanged();
                }
            }
        }

        private void OnProductPriceGroupChanged()
        {
            SetScriptValueSource(vs =>
            {
                ProductPriceGroupValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "FREMDP")] public int? IsExternalSupplyItem
        {
            get => _IsExternalSupplyItem;
            set
            {
                if (_IsExternalSupplyItem != value)
                {
                    SendPropertyChanging(nameof(IsExternalSupplyItem));
                    ChangeTracker.RecordOriginalValue(nameof(IsExternalSupplyItem), _IsExternalSupplyItem);
                    _IsExternalSupplyItem = value;
                    SendPropertyChanged(nameof(IsExternalSupplyItem));
                    // The value-source hook runs after the change notification.
                    OnIsExternalSupplyItemChanged();
                }
            }
        }

        private void OnIsExternalSupplyItemChanged()
        {
            SetScriptValueSource(vs =>
            {
                IsExternalSupplyItemValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CURBUY")]
        [DatabaseFieldSize(5)]
        public string CurBuy
        {
            get => _CurBuy;
            set
            {
                if (_CurBuy != value)
                {
                    SendPropertyChanging(nameof(CurBuy));
                    ChangeTracker.RecordOriginalValue(nameof(CurBuy), _CurBuy);
                    _CurBuy = value;
                    SendPropertyChanged(nameof(CurBuy));
                    // The value-source hook runs after the change notification.
                    OnCurBuyChanged();
                }
            }
        }

        private void OnCurBuyChanged()
        {
            SetScriptValueSource(vs =>
            {
                CurBuyValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CURSEL")]
        [DatabaseFieldSize(5)]
        public string CurSel
        {
            get => _CurSel;
            set
            {
                if (_CurSel != value)
                {
                    SendPropertyChanging(nameof(CurSel));
                    ChangeTracker.RecordOriginalValue(nameof(CurSel), _CurSel);
                    _CurSel = value;
                    SendPropertyChanged(nameof(CurSel));
                    // The value-source hook runs after the change notification.
                    OnCurSelChanged();
                }
            }
        }

        private void OnCurSelChanged()
        {
            SetScriptValueSource(vs =>
            {
                CurSelValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "DELIVER1")] public int? Deliver1
        {
            get => _Deliver1;
            set
            {
                if (_Deliver1 != value)
                {
                    SendPropertyChanging(nameof(Deliver1));
                    ChangeTracker.RecordOriginalValue(nameof(Deliver1), _Deliver1);
                    _Deliver1 = value;
                    SendPropertyChanged(nameof(Deliver1));
                    // The value-source hook runs after the change notification.
                    OnDeliver1Changed();
                }
            }
        }

        private void OnDeliver1Changed()
        {
            SetScriptValueSource(vs =>
            {
                Deliver1ValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "DELIVTYP1")] public int? DeliverTyp1
        {
            get => _DeliverTyp1;
            set
            {
                if (_DeliverTyp1 != value)
                {
                    SendPropertyChanging(nameof(DeliverTyp1));
                    ChangeTracker.RecordOriginalValue(nameof(DeliverTyp1), _DeliverTyp1);
                    _DeliverTyp1 = value;
                    SendPropertyChanged(nameof(DeliverTyp1));
                    // The value-source hook runs after the change notification.
                    OnDeliverTyp1Changed();
                }
            }
        }

        private void OnDeliverTyp1Changed()
        {
            SetScriptValueSource(vs =>
            {
                DeliverTyp1ValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "DELIVER2")] public int? Deliver2
        {
            get => _Deliver2;
            set
            {
                if (_Deliver2 != value)
                {
                    SendPropertyChanging(nameof(Deliver2));
                    ChangeTracker.RecordOriginalValue(nameof(Deliver2), _Deliver2);
                    _Deliver2 = value;
                    SendPropertyChanged(nameof(Deliver2));
                    // The value-source hook runs after the change notification.
                    OnDeliver2Changed();
                }
            }
        }

        private void OnDeliver2Changed()
        {
            SetScriptValueSource(vs =>
            {
                Deliver2ValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "DELIVTYP2")] public int? DeliverTyp2
        {
            get => _DeliverTyp2;
            set
            {
                if (_DeliverTyp2 != value)
                {
                    SendPropertyChanging(nameof(DeliverTyp2));
                    ChangeTracker.RecordOriginalValue(nameof(DeliverTyp2), _DeliverTyp2);
                    _DeliverTyp2 = value;
                    SendPropertyChanged(nameof(DeliverTyp2));
                    // The value-source hook runs after the change notification.
                    OnDeliverTyp2Changed();
                }
            }
        }

        private void OnDeliverTyp2Changed()
        {
            SetScriptValueSource(vs =>
            {
                DeliverTyp2ValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "DEPARTMENT")] public int? Department
        {
            get => _Department;
            set
            {
                if (_Department != value)
                {
                    SendPropertyChanging(nameof(Department));
                    ChangeTracker.RecordOriginalValue(nameof(Department), _Department);
                    _Department = value; 
                    SendPropertyChanged(nameof(Department));
                    // The value-source hook runs after the change notification.
                    OnDepartmentChanged();
                }
            }
        }

        private void OnDepartmentChanged()
        {
            SetScriptValueSource(vs =>
            {
                DepartmentValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "INCOTERM")] public int? Incoterm
        {
            get => _Incoterm;
            set
            {
                if (_Incoterm != value)
                {
                    SendPropertyChanging(nameof(Incoterm));
                    ChangeTracker.RecordOriginalValue(nameof(Incoterm), _Incoterm);
                    _Incoterm = value;
                    SendPropertyChanged(nameof(Incoterm));
                    // The value-source hook runs after the change notification.
                    OnIncotermChanged();
                }
            }
        }

        private void OnIncotermChanged()
        {
            SetScriptValueSource(vs =>
            {
                IncotermValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "PREISPERIOD")] public int? PricePeriod
        {
            get => _PricePeriod;
            set
            {
                if (_PricePeriod != value)
                {
                    SendPropertyChanging(nameof(PricePeriod));
                    ChangeTracker.RecordOriginalValue(nameof(PricePeriod), _PricePeriod);
                    _PricePeriod = value;
                    SendPropertyChanged(nameof(PricePeriod));
                    // The value-source hook runs after the change notification.
                    OnPricePeriodChanged();
                }
            }
        }

        private void OnPricePeriodChanged()
        {
            SetScriptValueSource(vs =>
            {
                PricePeriodValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "INCOTLOC")] public int? IncotermSourceLocation
        {
            get => _IncotermSourceLocation;
            set
            {
                if (_IncotermSourceLocation != value)
                {
                    SendPropertyChanging(nameof(IncotermSourceLocation));
                    ChangeTracker.RecordOriginalValue(nameof(IncotermSourceLocation), _IncotermSourceLocation);
                    _IncotermSourceLocation = value;
                    SendPropertyChanged(nameof(IncotermSourceLocation));
                    // The value-source hook runs after the change notification.
                    OnIncotermSourceLocationChanged();
                }
            }
        }

        private void OnIncotermSourceLocationChanged()
        {
            SetScriptValueSource(vs =>
            {
                IncotermSourceLocationValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "INCOTOINC")] public int? IncotermDestination
        {
            get => _IncotermDestination;
            set
            {
                if (_IncotermDestination != value)
                {
                    SendPropertyChanging(nameof(IncotermDestination));
                    ChangeTracker.RecordOriginalValue(nameof(IncotermDestination), _IncotermDestination);
                    _IncotermDestination = value;
                    SendPropertyChanged(nameof(IncotermDestination));
                    // The value-source hook runs after the change notification.
                    OnIncotermDestinationChanged();
                }
            }
        }

        private void OnIncotermDestinationChanged()
        {
            SetScriptValueSource(vs =>
            {
                IncotermDestinationValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "INCOTOLOC")] public int? IncotermDestinationLocation
        {
            get => _IncotermDestinationLocation;
            set
            {
                if (_IncotermDestinationLocation != value)
                {
                    SendPropertyChanging(nameof(IncotermDestinationLocation));
                    ChangeTracker.RecordOriginalValue(nameof(IncotermDestinationLocation), _IncotermDestinationLocation);
                    _IncotermDestinationLocation = value;
                    SendPropertyChanged(nameof(IncotermDestinationLocation));
                    // The value-source hook runs after the change notification.
                    OnIncotermDestinationLocationChanged();
                }
            }
        }

        private void OnIncotermDestinationLocationChanged()
        {
            SetScriptValueSource(vs =>
            {
                IncotermDestinationLocationValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSNO")]
        [DatabaseFieldSize(30)]
        public string Posno
        {
            get => _Posno;
            set
            {
                if (_Posno != value)
                {
                    SendPropertyChanging(nameof(Posno));
                    ChangeTracker.RecordOriginalValue(nameof(Posno), _Posno);
                    _Posno = value;
                    SendPropertyChanged(nameof(Posno));
                    // The value-source hook runs after the change notification.
                    OnPosnoChanged();
                }
            }
        }

        private void OnPosnoChanged()
        {
            SetScriptValueSource(vs =>
            {
                PosnoValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "VALUESOURCES")]
        [DatabaseFieldSize(40)]
        public string ValueSources
        {
            get => _ValueSources;
            set
            {
                if (_ValueSources != value)
                {
                    SendPropertyChanging(nameof(ValueSources));
                    // The recorded prior string is what GetOriginalValueSource reads to recover
                    // sources from before the change.
                    ChangeTracker.RecordOriginalValue(nameof(ValueSources), _ValueSources);
                    _ValueSources = value;
                    SendPropertyChanged(nameof(ValueSources));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "MENGEAUFTR")] public double? QuantityTotal
        {
            get => _QuantityTotal;
            set
            {
                if (_QuantityTotal != value)
                {
                    SendPropertyChanging(nameof(QuantityTotal));
                    ChangeTracker.RecordOriginalValue(nameof(QuantityTotal), _QuantityTotal);
                    // Written by ChangeQuantityTotal or from outside. No cascade is triggered from
                    // here.
                    _QuantityTotal = value;
                    SendPropertyChanged(nameof(QuantityTotal));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "FLAGS")]
        [DatabaseFieldSize(20)]
        public string Flags
        {
            get => _Flags;
            set
            {
                if (_Flags != value)
                {
                    SendPropertyChanging(nameof(Flags));
                    // Flag setters rewrite the whole string, so this records the full prior flags
                    // once per tracking session.
                    ChangeTracker.RecordOriginalValue(nameof(Flags), _Flags);
                    _Flags = value;
                    SendPropertyChanged(nameof(Flags));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "VKFAK")]
        public double? CalculationFactor
        {
            get => _CalculationFactor;
            set
            {
                if (_CalculationFactor != value)
                {
                    SendPropertyChanging(nameof(CalculationFactor));
                    ChangeTracker.RecordOriginalValue(nameof(CalculationFactor), _CalculationFactor);
                    _CalculationFactor = value;
                    SendPropertyChanged(nameof(CalculationFactor));
                    // The value-source hook runs after the change notification.
                    OnCalculationFactorChanged();
                }
            }
        }

        private void OnCalculationFactorChanged()
        {
            SetScriptValueSource(vs =>
            {
                CalculationFactorValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "LOESCHSCHUTZ")] public int? IsProtectedFromDeletion
        {
            get => _IsProtectedFromDeletion;
            set
            {
                if (_IsProtectedFromDeletion != value)
                {
                    SendPropertyChanging(nameof(IsProtectedFromDeletion));
                    ChangeTracker.RecordOriginalValue(nameof(IsProtectedFromDeletion), _IsProtectedFromDeletion);
                    _IsProtectedFromDeletion = value;
                    // Tracked with no further hook.
                    SendPropertyChanged(nameof(IsProtectedFromDeletion));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "TENDER")]
        public int? IsPricingItem
        {
            get => _IsPricingItem;
            set
            {
                if (_IsPricingItem != value)
                {
                    SendPropertyChanging(nameof(IsPricingItem));
                    ChangeTracker.RecordOriginalValue(nameof(IsPricingItem), _IsPricingItem);
                    _IsPricingItem = value;
                    SendPropertyChanged(nameof(IsPricingItem));
                    // Listeners bound to IsPricingItemEffective are told as well, even though that
                    // value is read from Flags.
                    SendPropertyChanged(nameof(IsPricingItemEffective));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CALCPO")]
        [DatabaseFieldSize(-1)]
        public string CalculationResults
        {
            get => _CalculationResults;
            set
            {
                if (_CalculationResults != value)
                {
                    SendPropertyChanging(nameof(CalculationResults));
                    ChangeTracker.RecordOriginalValue(nameof(CalculationResults), _CalculationResults);
                    _CalculationResults = value;
                    // Tracked with no further hook.
                    SendPropertyChanged(nameof(CalculationResults));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "GUIDREF")]
        public Guid? ReferenceID
        {
            get => _ReferenceID;
            set
            {
                if (_ReferenceID != value)
                {
                    SendPropertyChanging(nameof(ReferenceID));
                    ChangeTracker.RecordOriginalValue(nameof(ReferenceID), _ReferenceID);
                    _ReferenceID = value;
                    // Tracked with no further hook.
                    SendPropertyChanged(nameof(ReferenceID));
                }
            }
        }

        [DataMember] [DatabaseFieldMapping(DbField = "CONSTRTYPE")] public int? ConstructionType
        {
            get => _ConstructionType;
            set
            {
                if (_ConstructionType != value)
                {
                    SendPropertyChanging(nameof(ConstructionType));
                    ChangeTracker.RecordOriginalValue(nameof(ConstructionType), _ConstructionType);
                    _ConstructionType = value;
                    SendPropertyChanged(nameof(ConstructionType));
                    // The value-source hook runs after the change notification.
                    OnConstructionTypeChanged();
                }
            }
        }

        private void OnConstructionTypeChanged()
        {
            SetScriptValueSource(vs =>
            {
                ConstructionTypeValueSource = vs;
            });
        }

        [DataMember] [DatabaseFieldMapping(DbField = "BENIDFLAG")] public int? HasSpecializedDescription
        {
            get => _HasSpecializedDescription;
            set
            {
                if (_HasSpecializedDescription != value)
                {
                    SendPropertyChanging(nameof(HasSpecializedDescription));
                    ChangeTracker.RecordOriginalValue(nameof(HasSpecializedDescription), _HasSpecializedDescription);
                    _HasSpecializedDescription = value;
                    // HasAnySpecializedDescription reads this, but it is not notified from here.
                    SendPropertyChanged(nameof(HasSpecializedDescription));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get => _CreateDate;
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging(nameof(CreateDate));
                    ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
                    _CreateDate = value;
                    // Set by whatever stamps creation. Tracked like other columns.
                    SendPropertyChanged(nameof(CreateDate));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging(nameof(ModifyDate));
                    ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
                    _ModifyDate = value;
                    // Tracked like other columns.
                    SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get => _Creator;
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging(nameof(Creator));
                    ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
                    _Creator = value;
                    // Tracked like other columns. CreatorID reads and writes through here.
                    SendPropertyChanged(nameof(Creator));
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get => _Modifier;
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging(nameof(Modifier));
                    ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
                    _Modifier = value;
                    // Tracked like other columns. ModifierID reads and writes through here.
                    SendPropertyChanged(nameof(Modifier));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "INCOCTRY")] public int? IncoCountry
        {
            get => _IncoCountry;
            set
            {
                if (_IncoCountry != value)
                {
                    SendPropertyChanging(nameof(IncoCountry));
                    ChangeTracker.RecordOriginalValue(nameof(IncoCountry), _IncoCountry);
                    _IncoCountry = value;
                    SendPropertyChanged(nameof(IncoCountry));
                    // The value-source hook runs after the change notification.
                    OnIncoCountryChanged();
                }
            }
        }

        private void OnIncoCountryChanged()
        {
            SetScriptValueSource(vs =>
            {
                IncoCountryValueSource = vs;
            });
        }

        [DataMember] 
        [DatabaseFieldMapping(DbField = "CALCPOTEXT")]
        [DatabaseFieldSize(-1)]
        public string CalculationTextResults
        {
            get => _CalculationTextResults;
            set
            {
                if (_CalculationTextResults != value)
                {
                    SendPropertyChanging(nameof(CalculationTextResults));
                    ChangeTracker.RecordOriginalValue(nameof(CalculationTextResults), _CalculationTextResults);
                    _CalculationTextResults = value;
                    // Tracked with no further hook.
                    SendPropertyChanged(nameof(CalculationTextResults));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "AOSELECTSOURCE")] public int? AoSelectValueSource
        {
            get => _AoSelectValueSource;
            set
            {
                if (_AoSelectValueSource != value)
                {
                    SendPropertyChanging(nameof(AoSelectValueSource));
                    ChangeTracker.RecordOriginalValue(nameof(AoSelectValueSource), _AoSelectValueSource);
                    _AoSelectValueSource = value;
                    // AoSelectPropertyValueSource converts this int to and from the source enum.
                    SendPropertyChanged(nameof(AoSelectValueSource));
                }
            }
        }
        [DataMember] 
        [DatabaseFieldMapping(DbField = "BOOLSSOURCE")]
        [DatabaseFieldSize(100)]
        public string BoolsValueSource
        {
            get => _BoolsValueSource;
            set
            {
                if (_BoolsValueSource != value)
                {
                    SendPropertyChanging(nameof(BoolsValueSource));
                    ChangeTracker.RecordOriginalValue(nameof(BoolsValueSource), _BoolsValueSource);
                    _BoolsValueSource = value;
                    // Tracked with no further hook.
                    SendPropertyChanged(nameof(BoolsValueSource));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "HASMATERIALDATA")] public int? HasMaterialData
        {
            get => _HasMaterialData;
            set
            {
                if (_HasMaterialData != value)
                {
                    SendPropertyChanging(nameof(HasMaterialData));
                    ChangeTracker.RecordOriginalValue(nameof(HasMaterialData), _HasMaterialData);
                    _HasMaterialData = value;
                    // HasSpecializedMaterialData reads this as a bool.
                    SendPropertyChanged(nameof(HasMaterialData));
                }
            }
        }
        [DataMember] [DatabaseFieldMapping(DbField = "MEINHEIT")] public int? Unit
        {
            get => _Unit;
            set
            {
                if (_Unit != value)
                {
                    SendPropertyChanging(nameof(Unit));
                    ChangeTracker.RecordOriginalValue(nameof(Unit), _Unit);
                    _Unit = value;
                    SendPropertyChanged(nameof(Unit));
                    // The value-source hook runs after the change notification.
                    OnUnitChanged();
                }
            }
        }

        private void OnUnitChanged()
        {
            SetScriptValueSource(vs =>
            {
                UnitValueSource = vs;
            });
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "MATART")] 
        public int? ElementGroup
        {
            get => _ElementGroup;
            set
            {
                if (_ElementGroup != value)
                {
                    SendPropertyChanging(nameof(ElementGroup));
                    ChangeTracker.RecordOriginalValue(nameof(ElementGroup), _ElementGroup);
                    _ElementGroup = value;
                    SendPropertyChanged(nameof(ElementGroup));
                    // The value-source hook runs after the change notification.
                    OnElementGroupChanged();
                }
            }
        }

        private void OnElementGroupChanged()
        {
            SetScriptValueSource(vs =>
            {
                ElementGroupValueSource = vs;
            });
        }

        [DataMember] public string CreatorName
        {
            get => _CreatorName;
            set
            {
                // Tracked and serialized, but not stored in a column.
                if (_CreatorName != value)
                {
                    SendPropertyChanging(nameof(CreatorName));
                    ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged(nameof(CreatorName));
                }
            }
        }
        [DataMember] public string ModifierName
        {
            get => _ModifierName;
            set
            {
                // Tracked and serialized, but not stored in a column.
                if (_ModifierName != value)
                {
                    SendPropertyChanging(nameof(ModifierName));
                    ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged(nameof(ModifierName));
                }
            }
        }
        
        #endregion Database Mapped Properties

        #region Navigation Properties

        public virtual ConfiguratorVersionItem ConfiguratorVersionItem
        {
            get
            {
                return _ConfiguratorVersionItem;
            }
            set
            {
                // Assigning the navigation object keeps the foreign key in sync. Going back to the
                // value it had when tracking started removes the recorded original, so the item no
                // longer shows as changed.
                if (!ReferenceEquals(_ConfiguratorVersionItem, value))
                {
                    // Reference equality has already excluded re-assigning the same object.
                    SendPropertyChanging(nameof(ConfiguratorVersionItem));
                    // The prior object is kept so the tracker can record it as the original.
                    var previousValue = _ConfiguratorVersionItem;
                    // Assigned before the ID so the ID setter's mismatch check sees the new item
                    // and keeps it.
                    _ConfiguratorVersionItem = value;
                    // During deserialization the key and the tracker are left alone.
                    if (!IsDeserializing)
                    {
                        if (ConfiguratorVersionItem != null)
                        {
                            // Keeps the key column in step with the assigned object.
                            ConfiguratorVersionID = _ConfiguratorVersionItem.ConfiguratorVersionID;
                        }
                        else
                        {
                            ConfiguratorVersionID = null;
                        }
                        // Only a tracked item records related-end originals and starts tracking
                        // the new object.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // The stored original is compared by reference with the newly assigned
                            // object.
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(ConfiguratorVersionItem))
                                && (ChangeTracker.OriginalValues[nameof(ConfiguratorVersionItem)] == ConfiguratorVersionItem))
                            {
                                // The original related end was actually reverted back to the value it had when 
                                // tracking started, so remove it from the original values.
                                ChangeTracker.OriginalValues.Remove(nameof(ConfiguratorVersionItem));
                            }
                            else
                            {
                                // Record the original related end if it has been changed for the first time.
                                ChangeTracker.RecordOriginalValue(nameof(ConfiguratorVersionItem), previousValue);
                            }

                            // track the ConfiguratorVersionItem if not tracked
                            if (ConfiguratorVersionItem != null && !ConfiguratorVersionItem.ChangeTracker.ChangeTrackingEnabled)
                                ConfiguratorVersionItem.StartTracking();
                                
                        }
                    }
                    // Raised even while notifications are suspended, and without changing the
                    // tracked state.
                    SendNavigationPropertyChanged(nameof(ConfiguratorVersionItem));
                }
            }
        }
        
        [DataMember]
        public virtual ComponentCustomDefinitionValues ComponentCustomDefinitionValues
        {
                get
                {
                    return _ComponentCustomDefinitionValues;
                }
                set
                {
                    // Plain navigation: no key syncing and no tracking, only notifications.
                    if (!ReferenceEquals(_ComponentCustomDefinitionValues, value))
                    {
                        SendPropertyChanging(nameof(ComponentCustomDefinitionValues));
                        _ComponentCustomDefinitionValues = value;			
                        SendNavigationPropertyChanged(nameof(ComponentCustomDefinitionValues));
                    }
                }
            }
        

        public virtual Configuration ConfigurationItemForDifferingQuantity_L
        {
                get
                {
                    return _ConfigurationItemForDifferingQuantity_L;
                }
                set
                {
                    // Plain navigation: no key syncing and no tracking, only notifications.
                    if (!ReferenceEquals(_ConfigurationItemForDifferingQuantity_L, value))
                    {
                        SendPropertyChanging(nameof(ConfigurationItemForDifferingQuantity_L));
                        _ConfigurationItemForDifferingQuantity_L = value;			
                        SendNavigationPropertyChanged(nameof(ConfigurationItemForDifferingQuantity_L));
                    }
                }
            }
        

        public virtual ConfigurationItem DifferingQuantityItem
        {
                get
                {
                    return _DifferingQuantityItem;
                }
                set
                {
                    if (!ReferenceEquals(_DifferingQuantityItem, value))
                    {
                        SendPropertyChanging(nameof(DifferingQuantityItem));
                        var previousValue = _DifferingQuantityItem;
                        _DifferingQuantityItem = value;
                        // During deserialization the key and the tracker are left alone.
                        if (!IsDeserializing)
                        {
                            if (DifferingQuantityItem != null)
                            {
                                // Setting the item also sets DifferingQuantityReferenceID. The
                                // item is assigned first, so the ID setter does not clear it
                                // again.
                                DifferingQuantityReferenceID = _DifferingQuantityItem.ComponentID;
                            }
                            else
                            {
                                DifferingQuantityReferenceID = null;
                            }
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                if (ChangeTracker.OriginalValues.ContainsKey(nameof(DifferingQuantityItem))
                                    && (ChangeTracker.OriginalValues[nameof(DifferingQuantityItem)] == DifferingQuantityItem))
                                {
                                    // The original related end was actually reverted back to the value it had when 
                                    // tracking started, so remove it from the original values.
                                    ChangeTracker.OriginalValues.Remove(nameof(DifferingQuantityItem));
                                }
                                else
                                {
                                    // Record the original related end if it has been changed for the first time.
                                    ChangeTracker.RecordOriginalValue(nameof(DifferingQuantityItem), previousValue);
                                }

                                // track the DifferingQuantityItem if not tracked
                                if (DifferingQuantityItem != null && !DifferingQuantityItem.ChangeTracker.ChangeTrackingEnabled)
                                    DifferingQuantityItem.StartTracking();
                                
                            }
                        }
                        // Raised regardless of suspension.
                        SendNavigationPropertyChanged(nameof(DifferingQuantityItem));
                    }
                }
            }
        

        public virtual Proposal Proposal
        {
                get
                {
                    return _Proposal;
                }
                set
                {
                    if (!ReferenceEquals(_Proposal, value))
                    {
                        SendPropertyChanging(nameof(Proposal));
                        var previousValue = _Proposal;
                        _Proposal = value;
                        // During deserialization the key and the tracker are left alone.
                        if (!IsDeserializing)
                        {
                            if (Proposal != null)
                            {
                                // Keeps InternalProposalID in step. The proposal is assigned
                                // first, so that setter's mismatch check passes.
                                InternalProposalID = _Proposal.InternalProposalID;
                            }
                            else
                            {
                                InternalProposalID = null;
                            }
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                if (ChangeTracker.OriginalValues.ContainsKey(nameof(Proposal))
                                    && (ChangeTracker.OriginalValues[nameof(Proposal)] == Proposal))
                                {
                                    // The original related end was actually reverted back to the value it had when 
                                    // tracking started, so remove it from the original values.
                                    ChangeTracker.OriginalValues.Remove(nameof(Proposal));
                                }
                                else
                                {
                                    // Record the original related end if it has been changed for the first time.
                                    ChangeTracker.RecordOriginalValue(nameof(Proposal), previousValue);
                                }

                                // track the Proposal if not tracked
                                if (Proposal != null && !Proposal.ChangeTracker.ChangeTrackingEnabled)
                                    Proposal.StartTracking();
                                
                            }
                        }
                        // Raised regardless of suspension.
                        SendNavigationPropertyChanged(nameof(Proposal));
                    }
                }
            }
        

        public virtual ComponentVarFields ComponentVarfields
        {
                get
                {
                    return _ComponentVarfields;
                }
                set
                {
                    // Has no DataMember, so the var fields, and with them edit state, locks and
                    // pricing expressions, are left out of DataContract serialization.
                    if (!ReferenceEquals(_ComponentVarfields, value))
                    {
                        SendPropertyChanging(nameof(ComponentVarfields));
                        _ComponentVarfields = value;			
                        SendNavigationPropertyChanged(nameof(ComponentVarfields));
                    }
                }
            }
        
        [DataMember]
        public virtual ConfigCalculationData ConfigCalculationData
        {
                get
                {
                    return _ConfigCalculationData;
                }
                set
                {
                    // Serialized through its DataMember. HasAnySpecializedCalculationData reads
                    // it.
                    if (!ReferenceEquals(_ConfigCalculationData, value))
                    {
                        SendPropertyChanging(nameof(ConfigCalculationData));
                        _ConfigCalculationData = value;			
                        SendNavigationPropertyChanged(nameof(ConfigCalculationData));
                    }
                }
            }
        

        public virtual GlobalAttributes GlobalAttributes
        {
                get
                {
                    return _GlobalAttributes;
                }
                set
                {
                    // Plain navigation: no key syncing and no tracking, only notifications.
                    if (!ReferenceEquals(_GlobalAttributes, value))
                    {
                        SendPropertyChanging(nameof(GlobalAttributes));
                        _GlobalAttributes = value;			
                        SendNavigationPropertyChanged(nameof(GlobalAttributes));
                    }
                }
            }
        

        public virtual LocalAttributes LocalAttributes
        {
                get
                {
                    return _LocalAttributes;
                }
                set
                {
                    // Not serialized. Initialize replaces it, and Clone copies it into a new
                    // collection.
                    if (!ReferenceEquals(_LocalAttributes, value))
                    {
                        SendPropertyChanging(nameof(LocalAttributes));
                        _LocalAttributes = value;			
                        SendNavigationPropertyChanged(nameof(LocalAttributes));
                    }
                }
            }
        

        public virtual ComponentDictionary Dictionary
        {
                get
                {
                    return _Dictionary;
                }
                set
                {
                    // Not serialized. Description and Description2 take component overrides from
                    // it.
                    if (!ReferenceEquals(_Dictionary, value))
                    {
                        SendPropertyChanging(nameof(Dictionary));
                        _Dictionary = value;			
                        SendNavigationPropertyChanged(nameof(Dictionary));
                    }
                }
            }
        

        public virtual ConfigEntries ConfigEntries
        {
                get
                {
                    return _ConfigEntries;
                }
                set
                {
                    // Plain navigation: no key syncing and no tracking, only notifications.
                    if (!ReferenceEquals(_ConfigEntries, value))
                    {
                        SendPropertyChanging(nameof(ConfigEntries));
                        _ConfigEntries = value;			
                        SendNavigationPropertyChanged(nameof(ConfigEntries));
                    }
                }
            }
        

        public virtual ComponentDocuments ComponentDocuments
        {
                get
                {
                    return _ComponentDocuments;
                }
                set
                {
                    // Plain navigation: no key syncing and no tracking, only notifications.
                    if (!ReferenceEquals(_ComponentDocuments, value))
                    {
                        SendPropertyChanging(nameof(ComponentDocuments));
                        _ComponentDocuments = value;			
                        SendNavigationPropertyChanged(nameof(ComponentDocuments));
                    }
                }
            }
        

        public virtual ConfigMaterialData ConfigMaterialData
        {
                get
                {
                    return _ConfigMaterialData;
                }
                set
                {
                    // Plain navigation: no key syncing and no tracking, only notifications.
                    if (!ReferenceEquals(_ConfigMaterialData, value))
                    {
                        SendPropertyChanging(nameof(ConfigMaterialData));
                        _ConfigMaterialData = value;			
                        SendNavigationPropertyChanged(nameof(ConfigMaterialData));
                    }
                }
            }
        
        [DataMember]
        public virtual Element Element
        {
                get
                {
                    return _Element;
                }
                set
                {
                    // Many base-data fallbacks read this, and several of them throw while it is
                    // null.
                    if (!ReferenceEquals(_Element, value))
                    {
                        SendPropertyChanging(nameof(Element));
                        var previousValue = _Element;
                        // Assigned before InternalElementID so that setter's mismatch check keeps
                        // the new element.
                        _Element = value;
                        if (!IsDeserializing)
                        {
                            // Keeps InternalElementID in step. A null element clears the key.
                            if (Element != null)
                            {
                                InternalElementID = _Element.InternalElementID;
                            }
                            else
                            {
                                InternalElementID = null;
                            }
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                if (ChangeTracker.OriginalValues.ContainsKey(nameof(Element))
                                    && (ChangeTracker.OriginalValues[nameof(Element)] == Element))
                                {
                                    // The original related end was actually reverted back to the value it had when 
                                    // tracking started, so remove it from the original values.
                                    ChangeTracker.OriginalValues.Remove(nameof(Element));
                                }
                                else
                                {
                                    // Record the original related end if it has been changed for the first time.
                                    ChangeTracker.RecordOriginalValue(nameof(Element), previousValue);
                                }

                                // track the Element if not tracked
                                if (Element != null && !Element.ChangeTracker.ChangeTrackingEnabled)
                                    Element.StartTracking();
                                
                            }
                        }
                        SendNavigationPropertyChanged(nameof(Element));
                    }
                }
            }

        #endregion Navigation Properties

        #region SpecialElements

        /// <summary>
        /// Explicit accessors forward to the private event, which the Send methods raise.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion SpecialElements

        #region ChangeTracking

        #region INotifyPropertyChanged

        /// <summary>
        /// Private backing event. Clone's memberwise copy leaves the copy with the same handlers.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Any property change marks the tracker Modified unless the item is Added or Deleted. This
        /// also happens while suspended, when the notification itself is only queued.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Any property notification, including those for derived values, marks the tracker
            // Modified unless the item is Added or Deleted.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Raised immediately only when there is a listener and notifications are not
            // suspended.
            if ((_propertyChanged != null)
                && !IsSendingPropertyChangedSuspended)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            else
            {
                // With no listener and no suspension, the notification is dropped. While
                // suspended, it is queued whether or not a listener exists.
                if (IsSendingPropertyChangedSuspended)
                {
                    AddPendingPropertyChange(propertyName);
                }
            }
        }

        /// <summary>
        /// Navigation notifications ignore suspension and never change the tracked state.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            // Raised immediately, even while other notifications are suspended.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged

        #region INotifyPropertyChanging

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        /// <summary>
        /// Private backing event for PropertyChanging.
        /// </summary>
        private event PropertyChangingEventHandler _propertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            // Raised immediately with no suspension check, so PropertyChanging still fires while
            // PropertyChanged is queued.
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanging

        #region ObjectChangeTracker

        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// The Order value makes DataContract write the tracker after the other members.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access with this item as owner, so reading ChangeTracker never
                // returns null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging +=
                        HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the state-changing subscription from the old tracker to the new one.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -=
                        HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging +=
                        HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// Subscribed to every tracker this item owns, but takes no action.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Original values that are tracked entities are dropped before serializing. This keeps
        /// related object graphs out of the payload.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // No tracker yet means no original values to strip.
            if (_changeTracker != null)
            {
                List<string> removeKeys = new List<string>();
                // Keys are collected first, because removing entries while enumerating the
                // dictionary would throw.
                foreach (var item in ChangeTracker.OriginalValues)
                    if (item.Value is IObjectWithChangeTracker)
                        removeKeys.Add(item.Key);
                // Removing them changes this item's own tracker, so the stripped originals are
                // gone after serialization too.
                removeKeys.ForEach(x =>
                    {
                        ChangeTracker.OriginalValues.Remove(x);
                    });
            }
        }

        #endregion ObjectChangeTracker

        #region Deserialization

        /// <summary>
        /// Set before members are assigned, so the setters skip navigation and key syncing.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Assumes the tracker was deserialized with the item, because _changeTracker is used
        /// directly. Tracking is switched back on afterwards.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The deserialized tracker is given this item as its owner again.
            _changeTracker.Owner = this;
            // Cleared before tracking is turned back on, so later assignments sync navigation
            // again.
            IsDeserializing = false;
            // Tracking is on after deserialization whatever state the tracker arrived in.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion Deserialization
        #endregion ChangeTracking

        #region Performance

        /// <summary>
        /// Nesting depth of BeginUpdate calls.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Tracking state saved by the outermost BeginUpdate and restored by the matching
        /// EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Nested calls share one counter. Only the outermost call saves the tracking state and
        /// stops tracking, and only the matching final EndUpdate restores it. An extra EndUpdate
        /// makes the counter negative.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Only the first call, when the counter goes from 0 to 1, saves the state and stops
            // tracking.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Restores the saved tracking state only when the counter returns to zero.
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while at least one BeginUpdate has no matching EndUpdate, and also when the counter
        /// has gone negative.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }

        #endregion
    }


}
