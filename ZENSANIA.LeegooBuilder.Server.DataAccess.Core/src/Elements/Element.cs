/*
 * Represents one master-data row of the STAMM_BASE table as a change-tracked, bindable entity.
 * Most mapped columns have a public backing field and a property whose setter raises
 * PropertyChanging, records the old value in the ObjectChangeTracker, stores the new value and
 * raises PropertyChanged, which also marks the object Modified unless it is Added or Deleted. ID
 * properties and their matching navigation objects update each other, except while IsDeserializing
 * is true. Several values are packed into other storage: boolean and small integer flags sit as
 * digit characters in the 20-character Flags string, and document template, document set and
 * multiple-callable flags sit as entries in the ElementVarfields collection. BeginUpdate and
 * EndUpdate form a nestable lock that pauses change tracking while derived notifications and
 * cascaded changes run, and the serialization callbacks strip entity-valued original values before
 * sending and switch tracking on after receiving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    [IsScriptRelevant]
    [DataContract()]
    [DatabaseTableMapping( "STAMM_BASE" )]
    public partial class Element: ILockedByUserID, IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IElement, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier
    {
        /******************************************************************************************************/
        #region Fields
      
        // fields needed for some models...
        public string _ConstructionKitName;
        /// <summary>
        /// Like _ConstructionKitName, this field carries no DatabaseFieldMapping. Its property
        /// setter raises only a navigation notification, so changing it neither records an original
        /// value nor marks the element Modified.
        /// </summary>
        public int? _TypeOfMasterStructure;
        /// <summary>
        /// Cache for the wrapper around the GroupCharacteristics string. It stays null until the
        /// GroupCharacteristicsField getter first runs, and after that the same instance is reused.
        /// </summary>
        private GroupCharacteristicsField _groupCharacteristicsField;

        /// <summary>
        /// Holds the single calculation item exposed by StammCalculationDataItem. It is not a data
        /// member, so it is not serialized with the element.
        /// </summary>
        private StammCalculationDataItem _stammCalculationDataItem;

        /// <summary>
        /// Holds the dictionary entry that was picked for the login language. It may be a new entry
        /// that is not part of Dictionary (see FillCurrentDictionaryEntry). ToString and
        /// DescriptionInLoginLanguage read it before they fall back to other sources.
        /// </summary>
        private ElementDictionaryEntry _CurrentDictionaryEntry;
        /// <summary>
        /// Acts as a pulse, not as state. RefreshData sets it to true through the property, which
        /// raises the events, and then resets the field directly to false, so the next RefreshData
        /// call again sees a change.
        /// </summary>
        private bool _RefreshDataSignal = false;
        /// <summary>
        /// Display-only values with no DatabaseFieldMapping. The setters for the image and the two
        /// price-info values go through SendPropertyChanged, so assigning them marks the element
        /// Modified even though no column changes.
        /// </summary>
        private object _productImage;
        private double? _priceInfoValue;
        private string _priceInfoText;
        private string _LockedByAnotherUserMessage;

        /// <summary>
        /// Set by the repository-taking constructor or by the ElementsRepository property. No other
        /// member in this part of the class reads it.
        /// </summary>
        private IElementsRepository elementsRepository;

        /// <summary>
        /// Primary key column. The InternalElementID property refuses to change it once the element
        /// is tracked and not in the Added state.
        /// </summary>
        [DatabaseFieldMapping( DbField = "STAMM_BASE_ID", IsPrimaryKey = true )]
        public Guid _InternalElementID;
        [DatabaseFieldMapping( DbField = "LFDNR" )]
        [DatabaseFieldSize( 10 )]
        public string _LFDNR;
        [DatabaseFieldMapping( DbField = "STAMM_PRODGRP_ID" )]
        public Guid? _ProductGroupID;
        [DatabaseFieldMapping( DbField = "MATNR" )]
        [DatabaseFieldSize( 20 )]
        public string _ElementID;
        [DatabaseFieldMapping( DbField = "BGRNR" )]
        [DatabaseFieldSize( 25 )]
        public string _CatalogueID;
        [DatabaseFieldMapping( DbField = "MATART" )]
        public int? _ElementGroup;
        [DatabaseFieldMapping( DbField = "BUSIFIELD" )]
        public int? _BusinessField;
        [DatabaseFieldMapping( DbField = "BESCHART" )]
        public int? _TypeOfProcurement;
        [DatabaseFieldMapping( DbField = "MEINHEIT" )]
        public int? _Unit;
        /// <summary>
        /// A single character (field size 1) that GetEnumElementType parses into the ElementType
        /// enum. The type flags such as IsText and IsClassification, and IconIndex, are derived
        /// from it.
        /// </summary>
        [DatabaseFieldMapping( DbField = "TYPFLAG" )]
        [DatabaseFieldSize( 1 )]
        public string _ElementType;
        [DatabaseFieldMapping( DbField = "GLIEDERP" )]
        public int? _StructureTypeOfElement;
        [DatabaseFieldMapping( DbField = "LANGLAUF" )]
        public int? _IsLongLeadItem;
        [DatabaseFieldMapping( DbField = "AUSGLEV" )]
        public int? _OutputLevel;
        [DatabaseFieldMapping( DbField = "GEPREIST" )]
        public int? _IsPricedItem;
        [DatabaseFieldMapping( DbField = "NOTIZ" )]
        [DatabaseFieldSize( 500 )]
        public string _TechnicalData;
        [DatabaseFieldMapping( DbField = "STAMM_CLASSIFICATION_ID" )]
        public Guid? _InternalClassificationID;
        [DatabaseFieldMapping( DbField = "SACHBER" )]
        public int? _TechnicalArea;
        [DatabaseFieldMapping( DbField = "STLMATNR" )]
        [DatabaseFieldSize( 20 )]
        public string _MaterialNumber;
        [DatabaseFieldMapping( DbField = "ZEICHNGNR" )]
        [DatabaseFieldSize( 30 )]
        public string _DrawingNumber;
        [DatabaseFieldMapping( DbField = "FO_CONFIGURATOR_ID" )]
        public Guid? _ConfiguratorVersionID;
        [DatabaseFieldMapping( DbField = "STAMM_BAUKASTENKP_ID" )]
        public Guid? _MasterStructureID;
        [DatabaseFieldMapping( DbField = "LIEFERZEIT" )]
        public double? _DeliveryTime;
        [DatabaseFieldMapping( DbField = "GEWICHT" )]
        public double? _WeightPerPiece;
        [DatabaseFieldMapping( DbField = "MENGEHERKUNFT" )]
        public int? _DifferingQuantitySource;
        /// <summary>
        /// Raw text of up to 100 characters for the group characteristics. Single entries are read
        /// and written through GroupCharacteristicsField rather than by editing this string
        /// directly.
        /// </summary>
        [DatabaseFieldMapping( DbField = "BOOLS" )]
        [DatabaseFieldSize( 100 )]
        public string _GroupCharacteristics;
        [DatabaseFieldMapping( DbField = "PRODPRGRP" )]
        public int? _ProductPriceGroup;
        [DatabaseFieldMapping( DbField = "PAREN" )]
        public Guid? _ParentInternalElementID;
        [DatabaseFieldMapping( DbField = "FREMDP" )]
        public int? _IsExternalSupply;
        [DatabaseFieldMapping( DbField = "STAMM_FIRMA_ID" )]
        public Guid? _DeliverID;
        [DatabaseFieldMapping( DbField = "DEPARTMENT" )]
        public int? _Department;
        [DatabaseFieldMapping( DbField = "FIX" )]
        public int? _IsFixed;
        [DatabaseFieldMapping( DbField = "STATUSLK" )]
        public Guid? _LockedByUserID;
        [DatabaseFieldMapping( DbField = "SCRIPTID" )]
        public Guid? _ScriptID;
        /// <summary>
        /// A string of digit characters, padded to 20 with '0' whenever a flag is read or written.
        /// Positions 0 and 6 hold integer flags 0 to 3, positions 1 to 5 and 7 to 11 hold boolean
        /// flags, and the remaining positions are not interpreted in this class.
        /// </summary>
        [DatabaseFieldMapping( DbField = "FLAGS" )]
        [DatabaseFieldSize( 20 )]
        public string _Flags;
        [DatabaseFieldMapping( DbField = "REFERENZTEXT" )]
        [DatabaseFieldSize( 20 )]
        public string _ReferenceTextInternalElementID;
        [DatabaseFieldMapping( DbField = "ENTRYPOINT" )]
        public int? _IsEntryPoint;
        [DatabaseFieldMapping( DbField = "HIDEINNAVIGATOR" )]
        public int? _IsHiddenInNavigator;
        [DatabaseFieldMapping( DbField = "PRICEFAMILY" )]
        public int? _PriceFamily;
        [DatabaseFieldMapping( DbField = "CELOADALWAYS" )]
        public int? _LoadAlwaysInEntryPointDialog;
        [DatabaseFieldMapping( DbField = "SERVICEELEMENT" )]
        public int? _IsServiceElement;
        [DatabaseFieldMapping( DbField = "SERVICEID" )]
        public Guid? _ServiceInternalElementID;
        [DatabaseFieldMapping( DbField = "CONSTRTYPE" )]
        public int? _ConstructionType;
        [DatabaseFieldMapping( DbField = "REC_DATE" )]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping( DbField = "CHG_DATE" )]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping( DbField = "REC_USER" )]
        public Guid? _Creator;
        [DatabaseFieldMapping( DbField = "CHG_USER" )]
        public Guid? _Modifier;
        [DatabaseFieldMapping( DbField = "FREEITEM" )]
        public int? _IsFreeItem;
        [DatabaseFieldMapping( DbField = "SUMITEM" )]
        public int? _IsSumItem;
        [DatabaseFieldMapping( DbField = "MGKOSTENGRP" )]
        public int? _CostGroup;
        /// <summary>
        /// When this field equals the element's own InternalElementID, IsMasterElement is true. The
        /// MasterElement navigation property is kept in line with this field.
        /// </summary>
        [DatabaseFieldMapping( DbField = "ALTERNATIVEREF" )]
        public Guid? _MasterElementID;
        /// <summary>
        /// The creator and modifier names have no column mapping, yet their setters still record
        /// original values and mark the element Modified like mapped columns do.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        /// <summary>
        /// Backing fields for the navigation properties. The single-object ones (for example
        /// _MasterElement and _Company) are synchronized with an ID column, while collection ones
        /// such as _SubElements are only stored and announced.
        /// </summary>
        private ConfiguratorVersionItem _ConfiguratorVersionItem;
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration _ConfigurationItem_L;
        private AttributeDefinitionValues _AttributeDefinitionValues;
        private Elements _Elements;
        private Element _MasterElement;
        private ElementCustomDefinitionValues _ElementCustomDefinitionValues;
        private ElementExternalDocuments _ElementExternalDocuments;
        private Elements _SubElements;
        private Element _SuperiorElement;
        private Elements _SupportedElement;
        private Element _ServiceinternalElement;
        private ConstructionKitHeader _ConstructionKitHeader;
        private ElementClassItem _ElementClassItem;
        private CompanyItem _Company;
        private ProductGroupItem _ProductGroupItem;
        private LBUser _LockUser;
        private CustomScriptDto _CustomScript;
        private ElementVarFields _ElementVarfields;
        private ConstructionKit _ConstructionKitItem_L;
        private StammCalculationData _StammCalculationdata;
        private ElementDictionaryEntries _Dictionary;
        private StammMaterialData _StammMaterialData;
        private ElementDocuments _ElementDocuments;

		#endregion

        /// <summary>
        /// This interface-only Creator is a separate auto property holding an ILBUser. It is not
        /// linked to the Guid? Creator column property and is excluded from both serialization and
        /// mapping.
        /// </summary>
        [global::System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute()]
        ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.ILBUser ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IElement.Creator
        {
            get; set;
        }

        [global::System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute()]
        ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.ILBUser ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IElement.Modifier
        {
            get; set;
        }

        /// <summary>
        /// Exposes Company through the IElement interface. When an ICompanyItem that is not the
        /// server CompanyItem type is assigned, the cast yields null, and the Company setter then
        /// clears DeliverID as well.
        /// </summary>
        [global::System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute()]
        ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.ICompanyItem ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IElement.Company
        {
            get
            {
                return Company;
            }
            set
            {
                // cast is needed because of differnt CompanyItem dtos between client and server
                Company = value as ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
            }
        }

        /// <summary>
        /// Returns the property name as a literal string for ILockedByUserID, so it must be edited
        /// by hand if the LockedByUserID property is ever renamed.
        /// </summary>
        public string LockedByUserIDPropertyName
        {
            get { return "LockedByUserID"; }
        }

        
        /// <summary>
        /// Enum.TryParse accepts a member name or a numeric string, so the one-character
        /// ElementType can be either form. Null, empty or unparseable text falls back to
        /// ElementType.Undefine, which makes every IsXxx type check below false.
        /// </summary>
        private ElementType GetEnumElementType()
        {
            ElementType elementType;
            if (Enum.TryParse(this.ElementType, out elementType))
            {
                return elementType;
            }
            else
            {
                return ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.Undefine;
            }
        }

        // not stored field...
        public Boolean IsText { get { return this.GetEnumElementType() == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.TextItem; } }
        /// <summary>
        /// These type checks parse ElementType again on every call and cache nothing. Bindings
        /// learn about changes to them only through the notifications raised in
        /// OnElementTypeChanged.
        /// </summary>
        public Boolean IsClassification { get { return this.GetEnumElementType() == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.Classification; } }
        /// <summary>
        /// Only an exact value of 1 counts as priced. Null, 0 or any other number gives false.
        /// </summary>
        public Boolean IsPriced { get { return (this.IsPricedItem == null) ? false : this.IsPricedItem == 1; } }
        public Boolean IsPriceList { get { return this.GetEnumElementType() == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.ItemWithSubstructure; } }
        public Boolean IsItemWithoutSubstructure { get { return this.GetEnumElementType() == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.ItemWithoutSubstructure; } }
        public Boolean IsDocumentSetItem { get { return this.GetEnumElementType() == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.DocumentSetItem; } }
        public Boolean IsDocumentTemplateItem { get { return this.GetEnumElementType() == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.DocumentTemplateItem; } }

        /// <summary>
        /// An element qualifies as a construction-kit root only when all three conditions hold: it
        /// is not priced (IsPricedItem != 1), it has no MasterStructureID, and boolean flag
        /// position 1 of Flags is not '1'.
        /// </summary>
        public Boolean CanUsedAsKitRoot { get { return !this.IsPriced && !this.IsMasterStructureRoot && !this.Flag2_WithGeneralLock; } }

        #region MVFlags not yet in DB
        /// <summary>
        /// Stored as a var field of type MultipleCallableFlags instead of a column. The getter
        /// returns an empty string when no such entry exists. The setter writes through
        /// SetVarField, which raises its own change event, then deletes the entry when the value is
        /// the empty string, and finally raises "MultipleCallableFlags".
        /// </summary>
        public string MultipleCallableFlags
        {
            get
            {
                return GetVarField(ElementVarFieldType.MultipleCallableFlags, string.Empty);
            }
            set
            {
                ElementVarField varField = SetVarField(ElementVarFieldType.MultipleCallableFlags, value);

                if (value == string.Empty)
                {
                    RemoveVarField(varField);
                }

                SendPropertyChanged("MultipleCallableFlags");
            }
        }
        #endregion
        #region Gruppenmerkmale
        /// <summary>
        /// Delegates to the indexer of the lazily created GroupCharacteristicsField, so the index
        /// range and the way it reads GroupCharacteristics are decided there.
        /// </summary>
        public bool GetGroupCharacteristic(int index)
        {
            return GroupCharacteristicsField[index];
        }

        public void SetGroupCharacteristic(int index, bool value)
        {
            GroupCharacteristicsField[index] = value;
        }

        /// <summary>
        /// Created on first access with a reference to this element and cached. A later change to
        /// GroupCharacteristics only raises a notification for this property and does not replace
        /// the cached wrapper.
        /// </summary>
        public GroupCharacteristicsField GroupCharacteristicsField
        {
            get
            {
                if (this._groupCharacteristicsField == null)
                {
                    this._groupCharacteristicsField = new GroupCharacteristicsField(this);
                }
                return this._groupCharacteristicsField;
            }
        }
        #endregion



        #region Property Helpers
        /// <summary>
        /// Nullable.Equals compares the nullable master reference with the lifted primary key. A
        /// null MasterElementID therefore gives false, and the result is true only when
        /// MasterElementID holds exactly this element's InternalElementID.
        /// </summary>
        public bool IsMasterElement
        {
            get
            {
                return Nullable.Equals(this.MasterElementID, this.InternalElementID);
            }

        }

        /// <summary>
        /// These flags test presence only: any non-null configurator version, script or master
        /// structure ID counts, without checking that the referenced row exists.
        /// </summary>
        public bool IsConfigurable { get { return this.ConfiguratorVersionID != null; } }

        public bool WithMethods { get { return this.ScriptID != null; } }

        public bool IsMasterStructureRoot { get { return this.MasterStructureID != null; } }

        /// <summary>
        /// As with IsPriced, only the stored value 1 counts. Null and all other numbers give false.
        /// </summary>
        public bool IsElementFixed { get { return (this.IsFixed == null) ? false : this.IsFixed == 1; } }

        public bool IsConcurrentEngineeringEntryPoint { get { return (this.IsEntryPoint == null) ? false : this.IsEntryPoint == 1; } }

        /// <summary>
        /// Casts the digit at Flags position 6 to the BasicPriceEditable enum. Through SetIntFlag
        /// that digit can only become 0 to 3, but a Flags string written directly could hold any
        /// digit there.
        /// </summary>
        public BasicPriceEditable GetBasicPriceEditable { get { return (BasicPriceEditable)this.BasicPriceEditable; } }
        
        /// <summary>
        /// Integer flag at position 0 of Flags. The setter writes the digit through SetIntFlag,
        /// which assigns Flags and so records and marks the change, and then raises an extra
        /// notification under this property's name.
        /// </summary>
        public int Flag1_GPrice_Read
        {
            get { return GetIntFlag( 0 ); }
            set { SetIntFlag( 0, value ); SendNavigationPropertyChanged( "Flag1_GPrice_Read" ); }
        }

        /// <summary>
        /// Boolean flag at position 1. CanUsedAsKitRoot also reads it, so setting it to true stops
        /// the element from being usable as a kit root.
        /// </summary>
        public Boolean Flag2_WithGeneralLock
        {
            get { return GetBoolFlag( 1 ); }
            set { SetBoolFlag( 1, value ); SendNavigationPropertyChanged( "Flag2_WithGeneralLock" ); }
        }

        public Boolean Flag3_SubDescription
        {
            get { return GetBoolFlag( 2 ); }
            set { SetBoolFlag( 2, value ); SendNavigationPropertyChanged( "Flag3_SubDescription" ); }
        }

        public Boolean Flag4_QuantityFixed
        {
            get { return GetBoolFlag( 3 ); }
            set { SetBoolFlag( 3, value ); SendNavigationPropertyChanged( "Flag4_QuantityFixed" ); }
        }

        public Boolean Flag5_DescriptionFixed
        {
            get { return GetBoolFlag( 4 ); }
            set { SetBoolFlag( 4, value ); SendNavigationPropertyChanged( "Flag5_DescriptionFixed" ); }
        }

        public Boolean Flag6_LongTextFixed
        {
            get { return GetBoolFlag( 5 ); }
            set { SetBoolFlag( 5, value ); SendNavigationPropertyChanged( "Flag6_LongTextFixed" ); }
        }

        public Boolean Flag8_DeleteProtection
        {
            get { return GetBoolFlag( 7 ); }
            set { SetBoolFlag( 7, value ); SendNavigationPropertyChanged( "Flag8_DeleteProtection" ); }
        }
        public Boolean Flag9_PricingItem
        {
            get { return GetBoolFlag( 8 ); }
            set { SetBoolFlag( 8, value ); SendNavigationPropertyChanged( "Flag9_PricingItem" ); }
        }
        public Boolean Flag10_Price0OK
        {
            get { return GetBoolFlag( 9 ); }
            set { SetBoolFlag( 9, value ); SendNavigationPropertyChanged( "Flag10_Price0OK" ); }
        }
        public Boolean Flag11_Locked
        {
            get { return GetBoolFlag( 10 ); }
            set { SetBoolFlag( 10, value ); SendNavigationPropertyChanged( "Flag11_Locked" ); }
        }
        public Boolean Flag12_DisallowAOFlag
        {
            get { return GetBoolFlag( 11 ); }
            set { SetBoolFlag( 11, value ); SendNavigationPropertyChanged( "Flag12_DisallowAOFlag" ); }
        }

        /// <summary>
        /// Reads one character of the padded flag string; only '1' means true. For example, Flags
        /// "0100" is padded to "01000000000000000000", so position 1 gives true and every other
        /// position gives false. A null Flags value is read as all zeros.
        /// </summary>
        private Boolean GetBoolFlag( int pos )
        {
            String chars = (this.Flags ?? "0").Trim().PadRight( 20, '0' );
            return ( ( chars[ pos ] == '1' ) ? true : false );
        }

        /// <summary>
        /// Pads the flag string to at least 20 characters, replaces one character and writes the
        /// whole string back through the Flags property. For example, with null Flags,
        /// SetBoolFlag(3, true) stores "00010000000000000000". After any write, Flags is therefore
        /// padded even if only one flag changed.
        /// </summary>
        private void SetBoolFlag( int pos, Boolean value )
        {
            Char[] chars = (this.Flags ?? "0").Trim().PadRight( 20, '0' ).ToArray();
            chars[ pos ] = (value) ? '1' : '0';

            String newString = String.Empty;
            foreach (Char character in chars)
            {
                newString += character.ToString();
            }

            this.Flags = newString;
            
        }

        /// <summary>
        /// Integer flag at position 6, read through GetBasicPriceEditable as an enum. Setting it to
        /// a value outside 1 to 3 stores '0'.
        /// </summary>
        public int BasicPriceEditable
        {
            get { return GetIntFlag( 6 ); }
            set { SetIntFlag( 6, value ); SendNavigationPropertyChanged( "BasicPriceEditable" ); }
        }

        /// <summary>
        /// Takes the single character at the position and converts it with Convert.ToInt32. For
        /// example, Flags "0000002" gives 2 at position 6, and a short or null Flags reads as 0
        /// because of the '0' padding.
        /// </summary>
        private int GetIntFlag( int pos )
        {
            string strVal = (this.Flags ?? "0").Trim().PadRight( 20, '0' ).Substring( pos, 1 );

	        return Convert.ToInt32( strVal );
        }
        /// <summary>
        /// Only the values 1, 2 and 3 are written as their digit; every other value, including
        /// negatives and numbers above 3, becomes '0'. For example, SetIntFlag(6, 5) on "0000002"
        /// stores "00000000000000000000".
        /// </summary>
        private void SetIntFlag( int pos, int value )
        {
            Char[] chars = (this.Flags ?? "0").Trim().PadRight( 20, '0' ).ToArray();

            chars[pos] = value == 3 ? '3' : value == 2 ? '2' : value == 1 ? '1' : '0';

            String newString = String.Empty;

            foreach (Char character in chars)
            {
                newString += character.ToString();
            }

            this.Flags = newString;
            
        }
        #endregion
        #region Zusammenstellung
        /// <summary>
        /// Held in memory only and not a data member. The setter uses SendPropertyChanged, so
        /// assigning a different item marks the element Modified.
        /// </summary>
        public StammCalculationDataItem StammCalculationDataItem
        {
            get { return this._stammCalculationDataItem; }
            set
            {
                if (this._stammCalculationDataItem != value)
                {
                    this.SendPropertyChanging("StammCalculationDataItem");
                    this._stammCalculationDataItem = value;
                    this.SendPropertyChanged("StammCalculationDataItem");
                }
            }
        }

        /// <summary>
        /// A plain list without change notification. Adding or removing items raises nothing and
        /// does not affect the change tracker.
        /// </summary>
        [DataMember]
        public List<StammCalculationDataItem> StammCalculationDataItems { get; set; }

        #endregion
        #region DTO Data

        // fields needed for some models...
        [DataMember]
        public string ConstructionKitName 
        {
            // Serialized with the element but not mapped to a column. The setter raises only a
            // navigation notification, so it leaves the object state unchanged.
            get { return this._ConstructionKitName; }
            set 
            {
                this._ConstructionKitName = value;
                this.SendNavigationPropertyChanged( "ConstructionKitName" );
            }
        }

        [DataMember]
        public int? TypeOfMasterStructure
        {
            get { return this._TypeOfMasterStructure; }
            set
            {
                this._TypeOfMasterStructure = value;
                this.SendNavigationPropertyChanged( "TypeOfMasterStructure" );
            }
        }
        /// <summary>
        /// Configurator details carried in the data contract as plain auto properties. They raise
        /// no notifications and are not recorded by the change tracker.
        /// </summary>
        [DataMember]
        public string ConfiguratorName { get; set; }
        [DataMember]
        public string ConfiguratorDescription { get; set; }
        [DataMember]
        public string ConfiguratorVersion { get; set; }

        /// <summary>
        /// Looks up the Dictionary entry whose Language equals the argument exactly and returns its
        /// Description, or null when Dictionary is null or has no such entry. SingleOrDefault
        /// throws if two entries share the language, whereas SetCurrentDictionaryEntry takes the
        /// first one.
        /// </summary>
        public string Description(string language)
        {
            if (this.Dictionary == null)
            {
                return null;
            }
            var entry = this.Dictionary.SingleOrDefault(x => x.Language == language);
            if (entry != null)
            {
                return entry.Description;
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region Refresh Helper Methods
        /// <summary>
        /// The assignment is wrapped in BeginUpdate and EndUpdate, so switching the displayed
        /// language entry happens while change tracking is paused and is restored afterwards.
        /// </summary>
        public ElementDictionaryEntry CurrentDictionaryEntry
        {
            get
            {
                return this._CurrentDictionaryEntry;
            }
            set
            {
                if (this._CurrentDictionaryEntry != value)
                {
                    this.BeginUpdate();
                    this.SendPropertyChanging("CurrentDictionaryEntry");
                    this._CurrentDictionaryEntry = value;
                    this.SendPropertyChanged("CurrentDictionaryEntry");
                    this.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Setting the property raises the changing and changed events only when the value differs.
        /// RefreshData relies on this by always moving it from false to true.
        /// </summary>
        public bool RefreshDataSignal
        {
            get
            {
                return this._RefreshDataSignal;
            }
            set
            {
                if (this._RefreshDataSignal != value)
                {
                    this.SendPropertyChanging("RefreshDataSignal");
                    this._RefreshDataSignal = value;
                    this.SendPropertyChanged("RefreshDataSignal");
                }
            }
        }

        /// <summary>
        /// Forces bound consumers to re-read the element by firing a RefreshDataSignal change. When
        /// useChangeTracking is false, the pulse runs inside the update lock, so tracking is paused
        /// and then restored. Because the backing field is reset to false without an event, every
        /// call produces one false-to-true notification.
        /// </summary>
        public void RefreshData(bool useChangeTracking)
        {
            if (useChangeTracking == false)
            {
                this.BeginUpdate();
            }

            this.RefreshDataSignal = true;
            this._RefreshDataSignal = false;

            if (useChangeTracking == false)
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// The first matching test wins, in this order: configurable 1, priced 3, classification 5,
        /// text 4, price list 2, document set 9, document template 10, otherwise -1. For example,
        /// an element with a ConfiguratorVersionID and IsPricedItem 1 returns 1, not 3.
        /// </summary>
        public int IconIndex
        {
            get
            {
                int retVal = -1;

                if (this.IsConfigurable == true)
                    retVal = 1;
                else if (this.IsPriced == true)
                    retVal = 3;
                else if (this.IsClassification == true)
                    retVal = 5;
                else if (this.IsText == true)
                    retVal = 4;
                else if (this.IsPriceList == true)
                    retVal = 2;
                else if (this.IsDocumentSetItem == true)
                    retVal = 9;
                else if (this.IsDocumentTemplateItem == true)
                    retVal = 10;

                return retVal;

            }
        }

        /// <summary>
        /// Returns the data of the first var field whose VarFieldType equals the enum's integer
        /// value. A null collection or a missing entry yields elseValue, which lets callers tell
        /// "absent" apart by passing null.
        /// </summary>
        private string GetVarField(ElementVarFieldType varFieldType, string elseValue)
        {
            if (this.ElementVarfields == null)
            {
                return elseValue;
            }

            ElementVarField varField = this.ElementVarfields.FirstOrDefault(x => x.VarFieldType.Equals((int)varFieldType));

            if (varField == null)
            {
                return elseValue;
            }

            return varField.VarFieldData;
        }

        /// <summary>
        /// Creates the var field collection when it is missing. A new entry is added only for
        /// non-empty data and is stamped with the current InternalElementID; for null or empty data
        /// with no existing entry, it returns null without adding anything. An existing entry is
        /// returned even when it was not modified.
        /// </summary>
        private ElementVarField SetVarField(ElementVarFieldType varFieldType, string varFieldData)
        {
            if (this.ElementVarfields == null)
            {
                this.ElementVarfields = new ElementVarFields();
            }

            ElementVarField varField = this.ElementVarfields.FirstOrDefault(x => x.VarFieldType.Equals((int)varFieldType));

            if (varField == null)
            {
                if (String.IsNullOrEmpty(varFieldData))
                {
                    return null;
                }

                varField = new ElementVarField()
                {
                    VarFieldType = (Int32)varFieldType,
                    InternalElementID = this.InternalElementID
                };

                this.ElementVarfields.Add(varField);
            }

            // The change event is raised only when the data really differs. Its name comes from
            // CommonUtils.EnumToString of the var field type, so callers raise their own property
            // name in addition.
            if (varField.VarFieldData != varFieldData)
            {
                varField.VarFieldData = varFieldData;
                string propertyChangedString = CommonUtils.EnumToString(varFieldType);
                SendPropertyChanged(propertyChangedString);
            }

            return varField;
        }

        /// <summary>
        /// The removal is bracketed by BeginTrackingDeletedItem and EndTrackingDeletedItem on the
        /// collection, so it happens inside that collection's deleted-item tracking rather than as
        /// a plain list removal.
        /// </summary>
        private void RemoveVarField(ElementVarField varField)
        {
            this.ElementVarfields.BeginTrackingDeletedItem();
            this.ElementVarfields.Remove(varField);
            this.ElementVarfields.EndTrackingDeletedItem();
        }

        /// <summary>
        /// Looks up the first var field of the given type and removes it through the entry-based
        /// overload.
        /// </summary>
        private void RemoveVarField(ElementVarFieldType varFieldType)
        {
            ElementVarField varField = this.ElementVarfields.FirstOrDefault(x => x.VarFieldType.Equals((int)varFieldType));

            RemoveVarField(varField);
        }

        /// <summary>
        /// The template reference is kept in a DocumentTemplate var field as the Guid's string
        /// form, and the getter parses it back with new Guid. Note that ElementVarfields is not a
        /// data member, so this value is not serialized with the element's data contract.
        /// </summary>
        public Guid? DocumentTemplate
        {
            get
            {
                string docTemplate = GetVarField(ElementVarFieldType.DocumentTemplate, null);

                if( docTemplate != null)
                {
                    return new Guid(docTemplate);
                }

                return null;
            }
            set
            {
                // A value is stored as Guid.ToString(). A null value or Guid.Empty is then removed
                // from the var fields, so reading back gives null rather than an empty Guid.
                ElementVarField varField = SetVarField(ElementVarFieldType.DocumentTemplate, value.HasValue ? value.Value.ToString() : null);

                if (value == null || value == Guid.Empty)
                {
                    RemoveVarField(varField);
                }

                SendPropertyChanged("DocumentTemplate");
            }
        }

        /// <summary>
        /// Same storage scheme as DocumentTemplate, but under the DocumentSet var field type.
        /// OnElementTypeChanged clears it for every element type except DocumentTemplateItem.
        /// </summary>
        public Guid? DocumentSet
        {
            get
            {
                string docTemplate = GetVarField(ElementVarFieldType.DocumentSet, null);

                if (docTemplate != null)
                {
                    return new Guid(docTemplate);
                }

                return null;
            }
            set
            {
                ElementVarField varField = SetVarField(ElementVarFieldType.DocumentSet, value.HasValue ? value.Value.ToString() : null);

                if (value == null || value == Guid.Empty)
                {
                    RemoveVarField(varField);
                }

                SendPropertyChanged("DocumentSet");
            }
        }

        #endregion

        /// <summary>
        /// Builds a display text from ElementID and a description. The description comes from
        /// CurrentDictionaryEntry if one is set, otherwise from the Dictionary entry for the
        /// current UI culture name.
        /// </summary>
        public override string ToString()
        {
            string retVal;

            if (CurrentDictionaryEntry != null)
            {
                retVal = CurrentDictionaryEntry.Description;
            }
            else
            {
                // CultureInfo.ToString returns the culture name such as "en-US", so a Dictionary
                // entry matches only if its Language text is exactly that name.
                string currentLanguage = global::System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
                retVal = Description(currentLanguage);
            }


            // For example, ElementID "A100" with description "Pump" gives "A100 (Pump)", and an
            // empty description gives just "A100". With a null ElementID and description "Pump",
            // the concatenation treats null as empty and gives " (Pump)".
            retVal = string.IsNullOrEmpty(retVal) ? ElementID : (ElementID + " (" + retVal +")");

            if (!string.IsNullOrEmpty(retVal))
            {
                return retVal;
            }
            else
            {
                // Reached only when both ElementID and the description are null or empty; it then
                // returns the default object text, the type name.
                return base.ToString();
            }
        }

        /// <summary>
        /// Picks the first Dictionary entry whose Language equals loginLanguage. If Dictionary is
        /// null or has no match, CurrentDictionaryEntry becomes null.
        /// </summary>
        public void SetCurrentDictionaryEntry(string loginLanguage)
        {
            this.CurrentDictionaryEntry = Dictionary?.FirstOrDefault(item => item.Language == loginLanguage);
        }

        /// <summary>
        /// Does nothing when Dictionary is null or empty, leaving any previous
        /// CurrentDictionaryEntry in place. Otherwise, when no entry matches the language, it
        /// installs a new empty entry for that language, which is not added to Dictionary, so
        /// DescriptionInLoginLanguage yields null instead of the fallback.
        /// </summary>
        public void FillCurrentDictionaryEntry(string loginLanguage)
        {
            if (this.Dictionary == null)
                return;

            if (this.Dictionary.Count == 0)
                return;

            this.SetCurrentDictionaryEntry(loginLanguage);

            if (this.CurrentDictionaryEntry == null)
            {
                
                this.CurrentDictionaryEntry = new ElementDictionaryEntry() { Language = loginLanguage };
            }
        }

        /// <summary>
        /// Unlike Description(language), this never searches Dictionary. It returns an empty string
        /// when no current entry is set, but can return null when the entry exists without a
        /// description.
        /// </summary>
        public string DescriptionInLoginLanguage
        {
            get
            {
                if (this.CurrentDictionaryEntry != null)
                {
                    return this.CurrentDictionaryEntry.Description;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Cuts the description at the first "//" and keeps everything before it, including
        /// trailing spaces. For example, "Pump // old model" gives "Pump ". Descriptions without
        /// "//", as well as null, are returned unchanged.
        /// </summary>
        public string DescriptionInLoginLanguageWithoutComment
        {
            get
            {
                if(this.DescriptionInLoginLanguage?.Contains("//") == true)
                {
                    return this.DescriptionInLoginLanguage.Substring(0, this.DescriptionInLoginLanguage.IndexOf("//", StringComparison.InvariantCultureIgnoreCase));
                }
                else
                {
                    return this.DescriptionInLoginLanguage;
                }
            }
        }

        /// <summary>
        /// Read-only alias that returns the same collection instance as
        /// ElementCustomDefinitionValues.
        /// </summary>
        public ElementCustomDefinitionValues CustomDefinitionValues
        {
            get
            {
                return this.ElementCustomDefinitionValues;
            }
        }
        
        public object ProductImage
        {
            get
            {
                return this._productImage;
            }
            set
            {
                this._productImage = value;
                this.SendPropertyChanged("ProductImage");
            }
        }

        public double? PriceInfoValue
        {
            get
            {
                return this._priceInfoValue;
            }
            set
            {
                this._priceInfoValue = value;
                this.SendPropertyChanged("PriceInfoValue");
            }
        }

        public string PriceInfoText
        {
            get
            {
                return this._priceInfoText;
            }
            set
            {
                this._priceInfoText = value;
                this.SendPropertyChanged("PriceInfoText");
            }
        }

        /// <summary>
        /// True whenever any lock user ID is stored. It does not compare that ID with the current
        /// user.
        /// </summary>
        public bool IsLockedByUser
        {
            get
            {
                return this.LockedByUserID != null;
            }
        }

        /// <summary>
        /// Raises only a navigation notification, so setting the message does not mark the element
        /// Modified.
        /// </summary>
        public string LockedByAnotherUserMessage
        {
            get
            {
                return this._LockedByAnotherUserMessage;
            }
            set
            {
                this._LockedByAnotherUserMessage = value;
                this.SendNavigationPropertyChanged( "LockedByAnotherUserMessage" );
            }
        }

        /// <summary>
        /// Excluded from serialization and not raising notifications. It is filled and read only by
        /// code outside this class part.
        /// </summary>
        [IgnoreDataMember()]
        public string ElementClassName { get; set; }

        public Element()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor and keeps the repository for later use. The
        /// change tracker is still created lazily on first access.
        /// </summary>
        public Element(IElementsRepository elementsRepository)
            :this()
        {
            this.elementsRepository = elementsRepository;
        }

        public IElementsRepository ElementsRepository
        {
            get { return elementsRepository; }
            set { elementsRepository = value; }
        }


        #region Primitive Properties

        /// <summary>
        /// The key check runs after SendPropertyChanging, so listeners may see a changing event for
        /// a change that then fails with InvalidOperationException. The change is allowed only when
        /// tracking is disabled or the state is Added, and no original value is recorded for the
        /// key.
        /// </summary>
        [DataMember]
	    [DatabaseFieldMapping( DbField = "STAMM_BASE_ID", IsPrimaryKey=true )]
	    public Guid InternalElementID
	    {
		    get { return _InternalElementID; }
		    set 
            {
			    if (_InternalElementID != value) 
                {
				    SendPropertyChanging( "InternalElementID" );
				    if( this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added ) 
                    {
					    throw new InvalidOperationException( "The property 'InternalElementID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state." );
				    }
				    _InternalElementID = value;
				    SendPropertyChanged( "InternalElementID" );
			    }
		    }
	    }
    	

	    /// <summary>
	    /// Typical column property: a change is ignored when the value is equal. Otherwise
	    /// PropertyChanging is raised, the old value is recorded in the change tracker before it is
	    /// overwritten, and SendPropertyChanged marks the element Modified.
	    /// </summary>
	    [DataMember]
	    [DatabaseFieldMapping( DbField = "LFDNR" )]
	    [DatabaseFieldSize( 10 )]
	    public string LFDNR
	    {
		    get { return _LFDNR; }
		    set 
            {
			    if (this._LFDNR != value) 
                {
				    this.SendPropertyChanging("LFDNR");
                    this.ChangeTracker.RecordOriginalValue("LFDNR", this._LFDNR);
                    this._LFDNR = value;
				    this.SendPropertyChanged("LFDNR");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "STAMM_PRODGRP_ID" )]
	    public Guid? ProductGroupID
	    {
		    get { return _ProductGroupID; }
		    set 
            {
			    if (_ProductGroupID != value) 
                {
				    SendPropertyChanging("ProductGroupID");
				    this.ChangeTracker.RecordOriginalValue("ProductGroupID", this._ProductGroupID);
                    // Clearing ProductGroupItem here runs its setter, which sets ProductGroupID to
                    // null in a nested call before this setter stores the new ID. For example,
                    // changing the ID from A to B while the item holds A first records A, then
                    // briefly stores null with its own notifications, and finally stores B.
                    if(!IsDeserializing && ProductGroupItem!=null && ProductGroupItem.ProductGroupID != value)
                         // if this object is being deserialized, the ProductGroupItem will not be set yet, so it would be prematurely set to null
                         // also, if ProductGroupItem is already null or has no value for ProductGroupID it can't be out of sync anyway.
                        ProductGroupItem = null;
                    this._ProductGroupID = value;
				    this.SendPropertyChanged("ProductGroupID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "MATNR" )]
	    [DatabaseFieldSize( 20 )]
	    public string ElementID
	    {
		    get { return _ElementID; }
		    set 
            {
			    if (this._ElementID != value) 
                {
				    this.SendPropertyChanging("ElementID");
                    this.ChangeTracker.RecordOriginalValue("ElementID", this._ElementID);
                    this._ElementID = value;
				    this.SendPropertyChanged("ElementID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "BGRNR" )]
	    [DatabaseFieldSize( 25 )]
	    public string CatalogueID
	    {
		    get { return _CatalogueID; }
		    set 
            {
			    if (this._CatalogueID != value) 
                {
				    this.SendPropertyChanging("CatalogueID");
                    this.ChangeTracker.RecordOriginalValue("CatalogueID", this._CatalogueID);
                    this._CatalogueID = value;
				    this.SendPropertyChanged("CatalogueID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "MATART" )]
	    public int? ElementGroup
	    {
		    get { return _ElementGroup; }
		    set 
            {
			    if (this._ElementGroup != value) 
                {
				    this.SendPropertyChanging("ElementGroup");
                    this.ChangeTracker.RecordOriginalValue("ElementGroup", this._ElementGroup);
                    this._ElementGroup = value;
				    this.SendPropertyChanged("ElementGroup");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "BUSIFIELD" )]
	    public int? BusinessField
	    {
		    get { return _BusinessField; }
		    set 
            {
			    if (this._BusinessField != value) 
                {
				    this.SendPropertyChanging("BusinessField");
                    this.ChangeTracker.RecordOriginalValue("BusinessField", this._BusinessField);
                    this._BusinessField = value;
				    this.SendPropertyChanged("BusinessField");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "BESCHART" )]
	    public int? TypeOfProcurement
	    {
		    get { return _TypeOfProcurement; }
		    set 
            {
			    if (this._TypeOfProcurement != value) 
                {
				    this.SendPropertyChanging("TypeOfProcurement");
                    this.ChangeTracker.RecordOriginalValue("TypeOfProcurement", this._TypeOfProcurement);
                    this._TypeOfProcurement = value;
				    this.SendPropertyChanged("TypeOfProcurement");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "MEINHEIT" )]
	    public int? Unit
	    {
		    get { return _Unit; }
		    set 
            {
			    if (this._Unit != value) 
                {
				    this.SendPropertyChanging("Unit");
                    this.ChangeTracker.RecordOriginalValue("Unit", this._Unit);
                    this._Unit = value;
				    this.SendPropertyChanged("Unit");
			    }
		    }
	    }

	    /// <summary>
	    /// The stored text is parsed on demand by GetEnumElementType. A real change also runs
	    /// OnElementTypeChanged, which can clear document var fields and the priced flag.
	    /// </summary>
	    [DataMember]
	    [DatabaseFieldMapping( DbField = "TYPFLAG" )]
	    [DatabaseFieldSize( 1 )]
	    public string ElementType
	    {
		    get { return _ElementType; }
		    set 
            {
			    if (this._ElementType != value) 
                {
				    this.SendPropertyChanging("ElementType");
                    this.ChangeTracker.RecordOriginalValue("ElementType", this._ElementType);
                    this._ElementType = value;
				    this.SendPropertyChanged("ElementType");
                    this.OnElementTypeChanged();
			    }
		    }
	    }

        /// <summary>
        /// Keeps data consistent with the new element type. A document set item keeps only
        /// DocumentSet, a document template item keeps only DocumentTemplate, and every other type
        /// drops both. These clearing steps run before the update lock, so their var field changes
        /// are raised normally. The whole method is skipped during deserialization, so loaded data
        /// is never altered.
        /// </summary>
        private void OnElementTypeChanged()
        {
            if (this.IsDeserializing == true)
            {
                return;
            }

            ElementType elementType = this.GetEnumElementType();

            switch (elementType)
            {
                case ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.DocumentSetItem:
                {
                    this.DocumentTemplate = null;
                    break;
                }
                case ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementType.DocumentTemplateItem:
                {
                    this.DocumentSet = null;
                    break;
                }
                default:
                {
                    this.DocumentTemplate = null;
                    this.DocumentSet = null;
                    break;
                }
            }

            // The derived type flags and IconIndex are re-announced while change tracking is
            // paused by the lock.
            this.BeginUpdate();
            this.SendNavigationPropertyChanged("IsClassification");
            this.SendNavigationPropertyChanged("IsText");
            this.SendNavigationPropertyChanged("IsPriceList");
            this.SendNavigationPropertyChanged("IconIndex");
            this.SendNavigationPropertyChanged("IsItemWithoutSubstructure");
            this.SendNavigationPropertyChanged("IsDocumentSetItem");
            this.SendNavigationPropertyChanged("IsDocumentTemplateItem");

            // Every type except ItemWithoutSubstructure is forced to IsPricedItem 0. That setter
            // runs OnIsPricedItemChanged, which takes the lock again: the count goes from 1 to 2
            // and back to 1, and tracking is restored only by the final EndUpdate here.
            this.IsPricedItem = this.IsItemWithoutSubstructure ? this.IsPricedItem : 0;

            this.EndUpdate();
        }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "GLIEDERP" )]
	    public int? StructureTypeOfElement
	    {
		    get { return _StructureTypeOfElement; }
		    set 
            {
			    if (this._StructureTypeOfElement != value) 
                {
				    this.SendPropertyChanging("StructureTypeOfElement");
                    this.ChangeTracker.RecordOriginalValue("StructureTypeOfElement", this._StructureTypeOfElement);
                    this._StructureTypeOfElement = value;
				    this.SendPropertyChanged("StructureTypeOfElement");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "LANGLAUF" )]
	    public int? IsLongLeadItem
	    {
		    get { return _IsLongLeadItem; }
		    set 
            {
			    if (this._IsLongLeadItem != value) 
                {
				    this.SendPropertyChanging("IsLongLeadItem");
                    this.ChangeTracker.RecordOriginalValue("IsLongLeadItem", this._IsLongLeadItem);
                    this._IsLongLeadItem = value;
				    this.SendPropertyChanged("IsLongLeadItem");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "AUSGLEV" )]
	    public int? OutputLevel
	    {
		    get { return _OutputLevel; }
		    set 
            {
			    if (this._OutputLevel != value) 
                {
				    this.SendPropertyChanging("OutputLevel");
                    this.ChangeTracker.RecordOriginalValue("OutputLevel", this._OutputLevel);
                    this._OutputLevel = value;
				    this.SendPropertyChanged("OutputLevel");
			    }
		    }
	    }

	    /// <summary>
	    /// Only the value 1 makes IsPriced true. OnElementTypeChanged resets it to 0 for element
	    /// types other than ItemWithoutSubstructure.
	    /// </summary>
	    [DataMember]
	    [DatabaseFieldMapping( DbField = "GEPREIST" )]
	    public int? IsPricedItem
	    {
		    get { return _IsPricedItem; }
		    set 
            {
			    if (this._IsPricedItem != value) 
                {
				    this.SendPropertyChanging("IsPricedItem");
                    this.ChangeTracker.RecordOriginalValue("IsPricedItem", this._IsPricedItem);
                    this._IsPricedItem = value;
				    this.SendPropertyChanged("IsPricedItem");
                    this.OnIsPricedItemChanged();
			    }
		    }
	    }

        /// <summary>
        /// Re-announces the properties derived from IsPricedItem inside the update lock. It is
        /// skipped during deserialization, when the whole object graph is still being filled.
        /// </summary>
        private void OnIsPricedItemChanged()
        {
            if(this.IsDeserializing == true)
            {
                return;
            }

            this.BeginUpdate();
            this.SendNavigationPropertyChanged("IsPriced");
            this.SendNavigationPropertyChanged("IconIndex");
            this.EndUpdate();
        }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "NOTIZ" )]
	    [DatabaseFieldSize( 500 )]
	    public string TechnicalData
	    {
		    get { return _TechnicalData; }
		    set 
            {
			    if (this._TechnicalData != value) 
                {
				    this.SendPropertyChanging("TechnicalData");
                    this.ChangeTracker.RecordOriginalValue("TechnicalData", this._TechnicalData);
                    this._TechnicalData = value;
				    this.SendPropertyChanged("TechnicalData");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "STAMM_CLASSIFICATION_ID" )]
	    public Guid? InternalClassificationID
	    {
		    get { return _InternalClassificationID; }
		    set 
            {
			    if (_InternalClassificationID != value) 
                {
				    SendPropertyChanging("InternalClassificationID");
				    this.ChangeTracker.RecordOriginalValue("InternalClassificationID", this._InternalClassificationID);
                    if(!IsDeserializing && ElementClassItem!=null && ElementClassItem.InternalClassificationID != value)
                         // if this object is being deserialized, the ElementClassItem will not be set yet, so it would be prematurely set to null.
                         // also, if ElementClassItem is already null or has no value for InternalClassificationID it can't be out of sync anyway.
                        ElementClassItem = null;
                    this._InternalClassificationID = value;
				    this.SendPropertyChanged("InternalClassificationID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "SACHBER" )]
	    public int? TechnicalArea
	    {
		    get { return _TechnicalArea; }
		    set 
            {
			    if (this._TechnicalArea != value) 
                {
				    this.SendPropertyChanging("TechnicalArea");
                    this.ChangeTracker.RecordOriginalValue("TechnicalArea", this._TechnicalArea);
                    this._TechnicalArea = value;
				    this.SendPropertyChanged("TechnicalArea");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "STLMATNR" )]
	    [DatabaseFieldSize( 20 )]
	    public string MaterialNumber
	    {
		    get { return _MaterialNumber; }
		    set 
            {
			    if (this._MaterialNumber != value) 
                {
				    this.SendPropertyChanging("MaterialNumber");
                    this.ChangeTracker.RecordOriginalValue("MaterialNumber", this._MaterialNumber);
                    this._MaterialNumber = value;
				    this.SendPropertyChanged("MaterialNumber");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "ZEICHNGNR" )]
	    [DatabaseFieldSize( 30 )]
	    public string DrawingNumber
	    {
		    get { return _DrawingNumber; }
		    set 
            {
			    if (this._DrawingNumber != value) 
                {
				    this.SendPropertyChanging("DrawingNumber");
                    this.ChangeTracker.RecordOriginalValue("DrawingNumber", this._DrawingNumber);
                    this._DrawingNumber = value;
				    this.SendPropertyChanged("DrawingNumber");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "FO_CONFIGURATOR_ID" )]
	    public Guid? ConfiguratorVersionID
	    {
		    get { return _ConfiguratorVersionID; }
		    set 
            {
			    if (_ConfiguratorVersionID != value) 
                {
				    SendPropertyChanging("ConfiguratorVersionID");
				    this.ChangeTracker.RecordOriginalValue("ConfiguratorVersionID", this._ConfiguratorVersionID);
                    if(!IsDeserializing && ConfiguratorVersionItem!=null && ConfiguratorVersionItem.ConfiguratorVersionID != value)
                         // if the object is being deserialized, the ConfiguratorVersionItem will not be set yet, so it would be prematurely set to null
                         // also, if ConfiguratorVersionItem is already null or has no value for ConfiguratorVersionID it can't be out of sync anyway.
                        ConfiguratorVersionItem = null;
                    this._ConfiguratorVersionID = value;
				    this.SendPropertyChanged("ConfiguratorVersionID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "STAMM_BAUKASTENKP_ID" )]
	    public Guid? MasterStructureID
	    {
		    get { return _MasterStructureID; }
		    set 
            {
			    if (_MasterStructureID != value) 
                {
				    SendPropertyChanging("MasterStructureID");
				    this.ChangeTracker.RecordOriginalValue("MasterStructureID", this._MasterStructureID);
                    if (!IsDeserializing && ConstructionKitHeader != null && ConstructionKitHeader.MasterStructureID != value)
                        // if the object is being deserialized, the ConstructionKitHeader will not be set yet, so it would be prematurely set to null
                        // also, if ConstructionKitHeader is already null or has no value for MasterStructureID it can't be out of sync anyway.
                        ConstructionKitHeader = null;
                    this._MasterStructureID = value;
				    this.SendPropertyChanged("MasterStructureID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "LIEFERZEIT" )]
	    public double? DeliveryTime
	    {
		    get { return _DeliveryTime; }
		    set 
            {
			    if (this._DeliveryTime != value) 
                {
				    this.SendPropertyChanging("DeliveryTime");
                    this.ChangeTracker.RecordOriginalValue("DeliveryTime", this._DeliveryTime);
                    this._DeliveryTime = value;
				    this.SendPropertyChanged("DeliveryTime");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "GEWICHT" )]
	    public double? WeightPerPiece
	    {
		    get { return _WeightPerPiece; }
		    set 
            {
			    if (this._WeightPerPiece != value) 
                {
				    this.SendPropertyChanging("WeightPerPiece");
                    this.ChangeTracker.RecordOriginalValue("WeightPerPiece", this._WeightPerPiece);
                    this._WeightPerPiece = value;
				    this.SendPropertyChanged("WeightPerPiece");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "MENGEHERKUNFT" )]
	    public int? DifferingQuantitySource
	    {
		    get { return _DifferingQuantitySource; }
		    set 
            {
			    if (this._DifferingQuantitySource != value) 
                {
				    this.SendPropertyChanging("DifferingQuantitySource");
                    this.ChangeTracker.RecordOriginalValue("DifferingQuantitySource", this._DifferingQuantitySource);
                    this._DifferingQuantitySource = value;
				    this.SendPropertyChanged("DifferingQuantitySource");
			    }
		    }
	    }

	    /// <summary>
	    /// Assigning new text only announces GroupCharacteristicsField again; the cached wrapper
	    /// built by that getter stays the same instance.
	    /// </summary>
	    [DataMember]
	    [DatabaseFieldMapping( DbField = "BOOLS" )]
	    [DatabaseFieldSize( 100 )]
	    public string GroupCharacteristics
	    {
		    get { return _GroupCharacteristics; }
		    set 
            {
			    if (this._GroupCharacteristics != value) 
                {
				    this.SendPropertyChanging("GroupCharacteristics");
                    this.ChangeTracker.RecordOriginalValue("GroupCharacteristics", this._GroupCharacteristics);
                    this._GroupCharacteristics = value;
				    this.SendPropertyChanged("GroupCharacteristics");
                    this.OnGroupCharacteristicsChanged();
			    }
		    }
	    }

        private void OnGroupCharacteristicsChanged()
        {
            this.SendNavigationPropertyChanged("GroupCharacteristicsField");
        }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "PRODPRGRP" )]
	    public int? ProductPriceGroup
	    {
		    get { return _ProductPriceGroup; }
		    set 
            {
			    if (this._ProductPriceGroup != value) 
                {
				    this.SendPropertyChanging("ProductPriceGroup");
                    this.ChangeTracker.RecordOriginalValue("ProductPriceGroup", this._ProductPriceGroup);
                    this._ProductPriceGroup = value;
				    this.SendPropertyChanged("ProductPriceGroup");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "PAREN" )]
	    public Guid? ParentInternalElementID
	    {
		    get { return _ParentInternalElementID; }
		    set 
            {
			    if (_ParentInternalElementID != value) 
                {
				    SendPropertyChanging("ParentInternalElementID");
				    this.ChangeTracker.RecordOriginalValue("ParentInternalElementID", this._ParentInternalElementID);
                    // Same nested clearing as for ProductGroupID: nulling SuperiorElement makes
                    // its setter set ParentInternalElementID to null first, and this setter then
                    // stores the new parent ID.
                    if(!IsDeserializing && SuperiorElement!=null && SuperiorElement.InternalElementID != value)
                         // if the object is being deserialized, the SuperiorElement will not be set yet, so it would be prematurely set to null
                         // also, if SuperiorElement is already null or has no value for InternalElementID it can't be out of sync anyway.
                        SuperiorElement = null;
                    this._ParentInternalElementID = value;
				    this.SendPropertyChanged("ParentInternalElementID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "FREMDP" )]
	    public int? IsExternalSupply
	    {
		    get { return _IsExternalSupply; }
		    set 
            {
			    if (this._IsExternalSupply != value) 
                {
				    this.SendPropertyChanging("IsExternalSupply");
                    this.ChangeTracker.RecordOriginalValue("IsExternalSupply", this._IsExternalSupply);
                    this._IsExternalSupply = value;
				    this.SendPropertyChanged("IsExternalSupply");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "STAMM_FIRMA_ID" )]
	    public Guid? DeliverID
	    {
		    get { return _DeliverID; }
		    set 
            {
			    if (_DeliverID != value) 
                {
				    SendPropertyChanging("DeliverID");
				    this.ChangeTracker.RecordOriginalValue("DeliverID", this._DeliverID);
                    // Company is compared through InternalCompanyID. Clearing Company here
                    // triggers a nested DeliverID = null before the new ID is stored.
                    if(!IsDeserializing && Company!=null && Company.InternalCompanyID != value)
                         // if the object is being deserialized, the Company will not be set yet, so it would be prematurely set to null.
                         // also, if Company is already null or has no value for InternalCompanyID it can't be out of sync anyway.
                        Company = null;
                    this._DeliverID = value;
				    this.SendPropertyChanged("DeliverID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "DEPARTMENT" )]
	    public int? Department
	    {
		    get { return _Department; }
		    set 
            {
			    if (this._Department != value) 
                {
				    this.SendPropertyChanging("Department");
                    this.ChangeTracker.RecordOriginalValue("Department", this._Department);
                    this._Department = value;
				    this.SendPropertyChanged("Department");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "FIX" )]
	    public int? IsFixed
	    {
		    get { return _IsFixed; }
		    set 
            {
			    if (this._IsFixed != value) 
                {
				    this.SendPropertyChanging("IsFixed");
                    this.ChangeTracker.RecordOriginalValue("IsFixed", this._IsFixed);
                    this._IsFixed = value;
				    this.SendPropertyChanged("IsFixed");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "STATUSLK" )]
	    public Guid? LockedByUserID
	    {
		    get { return _LockedByUserID; }
		    set 
            {
			    if (_LockedByUserID != value) 
                {
				    SendPropertyChanging("LockedByUserID");
				    this.ChangeTracker.RecordOriginalValue("LockedByUserID", this._LockedByUserID);
                    // Clearing LockUser triggers a nested LockedByUserID = null before the new
                    // user ID is stored. IsLockedByUser follows the stored ID, not the presence of
                    // LockUser.
                    if(!IsDeserializing && LockUser!=null && LockUser.UserID != value)
                         // if the object is being deserialized, the LockUser will not be set yet, so it would be prematurely set to null
                         // also, if LockUser is already null or has no value for UserID it can't be out of sync anyway.
                        LockUser = null;
                    this._LockedByUserID = value;
				    this.SendPropertyChanged("LockedByUserID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "SCRIPTID")]
	    public Guid? ScriptID
	    {
		    get { return _ScriptID; }
		    set 
            {
			    if (_ScriptID != value) 
                {
				    SendPropertyChanging("ScriptID");
				    this.ChangeTracker.RecordOriginalValue("ScriptID", this._ScriptID);
                    // The ID is matched against ScriptsKpId on the script DTO. Unlike the other
                    // navigation targets, a newly set CustomScript is never put into tracking by
                    // its setter.
                    if(!IsDeserializing && CustomScript != null && CustomScript.ScriptsKpId != value)
                         // if the object is being deserialized, the CustomScript will not be set yet, so it would be prematurely set to null
                         // also, if CustomScript is already null or has no value for ScriptsKpID it can't be out of sync anyway.
                        CustomScript = null;
                    this._ScriptID = value;
				    this.SendPropertyChanged("ScriptID");
			    }
		    }
	    }

	    /// <summary>
	    /// Holds all flags as digit characters. The Flag... properties and BasicPriceEditable read
	    /// and write through this setter, so a single flag change records the whole previous string
	    /// as the original value.
	    /// </summary>
	    [DataMember]
	    [DatabaseFieldMapping( DbField = "FLAGS" )]
	    [DatabaseFieldSize( 20 )]
	    public string Flags
	    {
		    get { return _Flags; }
		    set 
            {
			    if (_Flags != value) 
                {
				    SendPropertyChanging("Flags");
				    this.ChangeTracker.RecordOriginalValue("Flags", this._Flags);
				    this._Flags = value;
				    SendPropertyChanged("Flags");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "REFERENZTEXT" )]
	    [DatabaseFieldSize( 20 )]
	    public string ReferenceTextInternalElementID
	    {
		    get { return _ReferenceTextInternalElementID; }
		    set 
            {
			    if (this._ReferenceTextInternalElementID != value) 
                {
				    this.SendPropertyChanging("ReferenceTextInternalElementID");
                    this.ChangeTracker.RecordOriginalValue("ReferenceTextInternalElementID", this._ReferenceTextInternalElementID);
                    this._ReferenceTextInternalElementID = value;
				    this.SendPropertyChanged("ReferenceTextInternalElementID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "ENTRYPOINT" )]
	    public int? IsEntryPoint
	    {
		    get { return _IsEntryPoint; }
		    set 
            {
			    if (this._IsEntryPoint != value) 
                {
				    this.SendPropertyChanging("IsEntryPoint");
                    this.ChangeTracker.RecordOriginalValue("IsEntryPoint", this._IsEntryPoint);
                    this._IsEntryPoint = value;
				    this.SendPropertyChanged("IsEntryPoint");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "HIDEINNAVIGATOR" )]
	    public int? IsHiddenInNavigator
	    {
		    get { return _IsHiddenInNavigator; }
		    set 
            {
			    if (this._IsHiddenInNavigator != value) 
                {
				    this.SendPropertyChanging("IsHiddenInNavigator");
                    this.ChangeTracker.RecordOriginalValue("IsHiddenInNavigator", this._IsHiddenInNavigator);
                    this._IsHiddenInNavigator = value;
				    this.SendPropertyChanged("IsHiddenInNavigator");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "PRICEFAMILY" )]
	    public int? PriceFamily
	    {
		    get { return _PriceFamily; }
		    set 
            {
			    if (this._PriceFamily != value) 
                {
				    this.SendPropertyChanging("PriceFamily");
                    this.ChangeTracker.RecordOriginalValue("PriceFamily", this._PriceFamily);
                    this._PriceFamily = value;
				    this.SendPropertyChanged("PriceFamily");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "CELOADALWAYS" )]
	    public int? LoadAlwaysInEntryPointDialog
	    {
		    get { return _LoadAlwaysInEntryPointDialog; }
		    set 
            {
			    if (this._LoadAlwaysInEntryPointDialog != value) 
                {
				    this.SendPropertyChanging("LoadAlwaysInEntryPointDialog");
                    this.ChangeTracker.RecordOriginalValue("LoadAlwaysInEntryPointDialog", this._LoadAlwaysInEntryPointDialog);
                    this._LoadAlwaysInEntryPointDialog = value;
				    this.SendPropertyChanged("LoadAlwaysInEntryPointDialog");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "SERVICEELEMENT" )]
	    public int? IsServiceElement
	    {
		    get { return _IsServiceElement; }
		    set 
            {
			    if (this._IsServiceElement != value) 
                {
				    this.SendPropertyChanging("IsServiceElement");
                    this.ChangeTracker.RecordOriginalValue("IsServiceElement", this._IsServiceElement);
                    this._IsServiceElement = value;
				    this.SendPropertyChanged("IsServiceElement");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "SERVICEID" )]
	    public Guid? ServiceInternalElementID
	    {
		    get { return _ServiceInternalElementID; }
		    set 
            {
			    if (_ServiceInternalElementID != value) 
                {
				    SendPropertyChanging("ServiceInternalElementID");
				    this.ChangeTracker.RecordOriginalValue("ServiceInternalElementID", this._ServiceInternalElementID);
                    if(!IsDeserializing && ServiceinternalElement!=null && ServiceinternalElement.InternalElementID != value)
                         // if the object is being deserialized, the ServiceinternalElement will not be set yet, so it would be prematurely set to null
                         // also, if ServiceinternalElement is already null or has no value for InternalElementID it can't be out of sync anyway.
                        ServiceinternalElement = null;
                    this._ServiceInternalElementID = value;
				    this.SendPropertyChanged("ServiceInternalElementID");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "CONSTRTYPE" )]
	    public int? ConstructionType
	    {
		    get { return _ConstructionType; }
		    set 
            {
			    if (this._ConstructionType != value) 
                {
				    this.SendPropertyChanging("ConstructionType");
                    this.ChangeTracker.RecordOriginalValue("ConstructionType", this._ConstructionType);
                    this._ConstructionType = value;
				    this.SendPropertyChanged("ConstructionType");
			    }
		    }
	    }

	    /// <summary>
	    /// Audit columns are set like any other column. Nothing in this class fills them
	    /// automatically; CreatorID and ModifierID only alias Creator and Modifier.
	    /// </summary>
	    [DataMember]
	    [DatabaseFieldMapping( DbField = "REC_DATE" )]
	    public DateTime? CreateDate
	    {
		    get { return _CreateDate; }
		    set 
            {
			    if (_CreateDate != value) 
                {
				    this.SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
				    this.SendPropertyChanged("CreateDate");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "CHG_DATE" )]
	    public DateTime? ModifyDate
	    {
		    get { return _ModifyDate; }
		    set 
            {
			    if (_ModifyDate != value) 
                {
				    this.SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
				    this.SendPropertyChanged("ModifyDate");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "REC_USER" )]
	    public Guid? Creator
	    {
		    get { return _Creator; }
		    set 
            {
			    if (_Creator != value) 
                {
				    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
				    this.SendPropertyChanged("Creator");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "CHG_USER" )]
	    public Guid? Modifier
	    {
		    get { return _Modifier; }
		    set 
            {
			    if (_Modifier != value) 
                {
				    this.SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
				    this.SendPropertyChanged("Modifier");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "FREEITEM" )]
	    public int? IsFreeItem
	    {
		    get { return _IsFreeItem; }
		    set 
            {
			    if (this._IsFreeItem != value) 
                {
				    this.SendPropertyChanging("IsFreeItem");
                    this.ChangeTracker.RecordOriginalValue("IsFreeItem", this._IsFreeItem);
                    this._IsFreeItem = value;
				    this.SendPropertyChanged("IsFreeItem");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "SUMITEM" )]
	    public int? IsSumItem
	    {
		    get { return _IsSumItem; }
		    set 
            {
			    if (this._IsSumItem != value) 
                {
				    this.SendPropertyChanging("IsSumItem");
                    this.ChangeTracker.RecordOriginalValue("IsSumItem", this._IsSumItem);
                    this._IsSumItem = value;
				    this.SendPropertyChanged("IsSumItem");
			    }
		    }
	    }

	    [DataMember]
	    [DatabaseFieldMapping( DbField = "MGKOSTENGRP" )]
	    public int? CostGroup
	    {
		    get { return _CostGroup; }
		    set 
            {
			    if (this._CostGroup != value) 
                {
				    this.SendPropertyChanging("CostGroup");
                    this.ChangeTracker.RecordOriginalValue("CostGroup", this._CostGroup);
                    this._CostGroup = value;
				    this.SendPropertyChanged("CostGroup");
			    }
		    }
	    }

	    /// <summary>
	    /// Clearing MasterElement triggers a nested MasterElementID = null before the new ID is
	    /// stored. Each change then re-announces IsMasterElement.
	    /// </summary>
	    [DataMember]
	    [DatabaseFieldMapping( DbField = "ALTERNATIVEREF" )]
	    public Guid? MasterElementID
	    {
		    get { return _MasterElementID; }
		    set 
            {
			    if (_MasterElementID != value) 
                {
				    SendPropertyChanging("MasterElementID");
				    this.ChangeTracker.RecordOriginalValue("MasterElementID", this._MasterElementID);
                    if(!IsDeserializing && MasterElement!=null && MasterElement.InternalElementID != value)
                         // if the object is being deserialized, the MasterElement will not be set yet, so it would be prematurely set to null
                         // also, if MasterElement is already null or has no value for InternalElementID it can't be out of sync anyway.
                        MasterElement = null;
                    this._MasterElementID = value;
				    this.SendPropertyChanged("MasterElementID");
                    OnMasterElementIDChanged();
			    }
		    }
	    }

        private void OnMasterElementIDChanged()
        {
            this.SendNavigationPropertyChanged("IsMasterElement");
        }
    
        #region Extended Properties

	    /// <summary>
	    /// Extended values without a column mapping, still serialized and still recorded in the
	    /// change tracker like mapped columns.
	    /// </summary>
	    [DataMember]
        public string CreatorName
        {
            get
            {
                return this._CreatorName;
            }
            set
            {
                if (this._CreatorName != value) 
                {
				    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
				    this.SendPropertyChanged("CreatorName");
			    }
            }
        }

	    [DataMember]
        public string ModifierName
        {
            get
            {
                return this._ModifierName;
            }
            set
            {
                if (this._ModifierName != value) 
                {
				    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
				    this.SendPropertyChanged("ModifierName");
			    }
            }
        }

        #endregion Extended Properties
        #endregion

        #region Navigation Properties

        /// <summary>
        /// Navigation setter pattern: store the object, then, outside deserialization, copy its ID
        /// into the matching ID property, or null when the object is null. That ID setter sees the
        /// object already in sync and does not clear it again.
        /// </summary>
        public virtual ConfiguratorVersionItem ConfiguratorVersionItem
	    {
		    get { return _ConfiguratorVersionItem; }
		    set 
            {
			    if (this._ConfiguratorVersionItem != value) 
                {
				    this.SendPropertyChanging("ConfiguratorVersionItem");
				    ConfiguratorVersionItem previousValue = this._ConfiguratorVersionItem;
				    this._ConfiguratorVersionItem = value;
                    if (!IsDeserializing)
                    { 
                        if (ConfiguratorVersionItem != null)
                        {
                            this.ConfiguratorVersionID = this._ConfiguratorVersionItem.ConfiguratorVersionID;
                        }
				        else
                        {
					        this.ConfiguratorVersionID = null;
				        }
                        
                        // With tracking enabled, returning to the object that was stored as the
                        // original drops the original entry, which marks the navigation as
                        // unchanged again. Otherwise the previous object is recorded. The equality
                        // test on object-typed values compares references.
                        if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "ConfiguratorVersionItem") && this.ChangeTracker.OriginalValues["ConfiguratorVersionItem"] == this.ConfiguratorVersionItem)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "ConfiguratorVersionItem");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("ConfiguratorVersionItem", previousValue);
						    }
						    // A newly attached object that is not yet tracking is switched to
						    // tracking, so later edits to it are recorded as well.
						    if( this.ConfiguratorVersionItem != null && !this.ConfiguratorVersionItem.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.ConfiguratorVersionItem.StartTracking();
						    }
					    }
                    }
				    this.SendNavigationPropertyChanged("ConfiguratorVersionItem");
			    }
		    }
	    }

        /// <summary>
        /// Collection and loaded-only navigation properties such as this one are only stored and
        /// announced. They have no ID column to synchronize and record no original value.
        /// </summary>
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration ConfigurationItem_L
	    {
		    get { return _ConfigurationItem_L; }
		    set 
            {
			    if (this._ConfigurationItem_L != value) 
                {
				    this.SendPropertyChanging("ConfigurationItem_L");
				    this._ConfigurationItem_L = value;
				    this.SendNavigationPropertyChanged("ConfigurationItem_L");
			    }
		    }
	    }

        public virtual AttributeDefinitionValues AttributeDefinitionValues
	    {
		    get { return _AttributeDefinitionValues; }
		    set 
            {
			    if (this._AttributeDefinitionValues != value) 
                {
				    this.SendPropertyChanging("AttributeDefinitionValues");
				    this._AttributeDefinitionValues = value;
				    this.SendNavigationPropertyChanged("AttributeDefinitionValues");
			    }
		    }
	    }

        public virtual Elements Elements
	    {
		    get { return _Elements; }
		    set 
            {
			    if (this._Elements != value) 
                {
				    this.SendPropertyChanging("Elements");
				    this._Elements = value;
				    this.SendNavigationPropertyChanged("Elements");
			    }
		    }
	    }

        /// <summary>
        /// Assigning an element copies its InternalElementID into MasterElementID. Assigning this
        /// element itself therefore makes IsMasterElement true.
        /// </summary>
        public virtual Element MasterElement
	    {
		    get { return _MasterElement; }
		    set 
            {
			    if (this._MasterElement != value) 
                {
				    this.SendPropertyChanging("MasterElement");
				    Element previousValue = this._MasterElement;
				    this._MasterElement = value;
				    if (!IsDeserializing)
                    {
					    if (MasterElement != null)
                        {
						    this.MasterElementID = this._MasterElement.InternalElementID;
					    }
					    else
                        {
						    this.MasterElementID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "MasterElement") && this.ChangeTracker.OriginalValues["MasterElement"] == this.MasterElement)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "MasterElement");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("MasterElement", previousValue);
						    }
						    if( this.MasterElement != null && !this.MasterElement.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.MasterElement.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("MasterElement");
			    }
		    }
	    }

        /// <summary>
        /// One of the only two navigation properties marked DataMember (the other is Dictionary),
        /// so these values travel with the element when it is serialized.
        /// </summary>
        [DataMember]
        public virtual ElementCustomDefinitionValues ElementCustomDefinitionValues
	    {
		    get { return _ElementCustomDefinitionValues; }
		    set 
            {
			    if (this._ElementCustomDefinitionValues != value) 
                {
				    this.SendPropertyChanging("ElementCustomDefinitionValues");
				    this._ElementCustomDefinitionValues = value;
				    this.SendNavigationPropertyChanged("ElementCustomDefinitionValues");
			    }
		    }
	    }

        public virtual ElementExternalDocuments ElementExternalDocuments
	    {
		    get { return _ElementExternalDocuments; }
		    set 
            {
			    if (this._ElementExternalDocuments != value) 
                {
				    this.SendPropertyChanging("ElementExternalDocuments");
				    this._ElementExternalDocuments = value;
				    this.SendNavigationPropertyChanged("ElementExternalDocuments");
			    }
		    }
	    }

        public virtual Elements SubElements
	    {
		    get { return _SubElements; }
		    set 
            {
			    if (this._SubElements != value) 
                {
				    this.SendPropertyChanging("SubElements");
				    this._SubElements = value;
				    this.SendNavigationPropertyChanged("SubElements");
			    }
		    }
	    }

        /// <summary>
        /// The parent element's InternalElementID is copied into ParentInternalElementID. Assigning
        /// null detaches the element by clearing that ID.
        /// </summary>
        public virtual Element SuperiorElement
	    {
		    get { return _SuperiorElement; }
		    set 
            {
			    if (this._SuperiorElement != value) 
                {
				    this.SendPropertyChanging("SuperiorElement");
				    Element previousValue = this._SuperiorElement;
				    this._SuperiorElement = value;
				    if (!IsDeserializing)
                    {
					    if (SuperiorElement != null)
                        {
						    this.ParentInternalElementID = this._SuperiorElement.InternalElementID;
					    }
					    else
                        {
						    this.ParentInternalElementID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "SuperiorElement") && this.ChangeTracker.OriginalValues["SuperiorElement"] == this.SuperiorElement)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "SuperiorElement");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("SuperiorElement", previousValue);
						    }
						    if( this.SuperiorElement != null && !this.SuperiorElement.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.SuperiorElement.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("SuperiorElement");
			    }
		    }
	    }

        public virtual Elements SupportedElement
	    {
		    get { return _SupportedElement; }
		    set 
            {
			    if (this._SupportedElement != value) 
                {
				    this.SendPropertyChanging("SupportedElement");
				    this._SupportedElement = value;
				    this.SendNavigationPropertyChanged("SupportedElement");
			    }
		    }
	    }

        public virtual Element ServiceinternalElement
	    {
		    get { return _ServiceinternalElement; }
		    set 
            {
			    if (this._ServiceinternalElement != value) 
                {
				    this.SendPropertyChanging("ServiceinternalElement");
				    Element previousValue = this._ServiceinternalElement;
				    this._ServiceinternalElement = value;
				    if (!IsDeserializing)
                    {
					    if (ServiceinternalElement != null)
                        {
						    this.ServiceInternalElementID = this._ServiceinternalElement.InternalElementID;
					    }
					    else
                        {
						    this.ServiceInternalElementID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "ServiceinternalElement") && this.ChangeTracker.OriginalValues["ServiceinternalElement"] == this.ServiceinternalElement)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "ServiceinternalElement");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("ServiceinternalElement", previousValue);
						    }
						    if( this.ServiceinternalElement != null && !this.ServiceinternalElement.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.ServiceinternalElement.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("ServiceinternalElement");
			    }
		    }
	    }

        /// <summary>
        /// Links the master structure by copying the header's MasterStructureID. A non-null link
        /// makes IsMasterStructureRoot true and CanUsedAsKitRoot false.
        /// </summary>
        public virtual ConstructionKitHeader ConstructionKitHeader
	    {
		    get { return _ConstructionKitHeader; }
		    set 
            {
			    if (this._ConstructionKitHeader != value) 
                {
				    this.SendPropertyChanging("ConstructionKitHeader");
				    ConstructionKitHeader previousValue = this._ConstructionKitHeader;
				    this._ConstructionKitHeader = value;
				    if (!IsDeserializing)
                    {
					    if (ConstructionKitHeader != null)
                        {
						    this.MasterStructureID = this._ConstructionKitHeader.MasterStructureID;
					    }
					    else
                        {
						    this.MasterStructureID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "ConstructionKitHeader") && this.ChangeTracker.OriginalValues["ConstructionKitHeader"] == this.ConstructionKitHeader)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "ConstructionKitHeader");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("ConstructionKitHeader", previousValue);
						    }
						    if( this.ConstructionKitHeader != null && !this.ConstructionKitHeader.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.ConstructionKitHeader.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("ConstructionKitHeader");
			    }
		    }
	    }

        public virtual ElementClassItem ElementClassItem
	    {
		    get { return _ElementClassItem; }
		    set 
            {
			    if (this._ElementClassItem != value) 
                {
				    this.SendPropertyChanging("ElementClassItem");
				    ElementClassItem previousValue = this._ElementClassItem;
				    this._ElementClassItem = value;
				    if (!IsDeserializing)
                    {

					    if (ElementClassItem != null)
                        {
						    this.InternalClassificationID = this._ElementClassItem.InternalClassificationID;
					    }
					    else
                        {
						    this.InternalClassificationID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "ElementClassItem") && this.ChangeTracker.OriginalValues["ElementClassItem"] == this.ElementClassItem)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "ElementClassItem");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("ElementClassItem", previousValue);
						    }
						    if( this.ElementClassItem != null && !this.ElementClassItem.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.ElementClassItem.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("ElementClassItem");
			    }
		    }
	    }

        /// <summary>
        /// Assigning a company copies its InternalCompanyID into DeliverID, and null clears
        /// DeliverID. The IElement.Company interface setter also lands here.
        /// </summary>
        public virtual CompanyItem Company
	    {
		    get { return _Company; }
		    set 
            {
			    if (this._Company != value) 
                {
				    this.SendPropertyChanging("Company");
				    CompanyItem previousValue = this._Company;
				    this._Company = value;
				    if (!IsDeserializing)
                    {
					    if (Company != null)
                        {
						    this.DeliverID = this._Company.InternalCompanyID;
					    }
					    else
                        {
						    this.DeliverID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "Company") && this.ChangeTracker.OriginalValues["Company"] == this.Company)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "Company");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("Company", previousValue);
						    }
						    if( this.Company != null && !this.Company.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.Company.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("Company");
			    }
		    }
	    }

        public virtual ProductGroupItem ProductGroupItem
	    {
		    get { return _ProductGroupItem; }
		    set 
            {
			    if (this._ProductGroupItem != value) 
                {
				    this.SendPropertyChanging("ProductGroupItem");
				    ProductGroupItem previousValue = this._ProductGroupItem;
				    this._ProductGroupItem = value;
				    if (!IsDeserializing)
                    {
					    if (ProductGroupItem != null)
                        {
						    this.ProductGroupID = this._ProductGroupItem.ProductGroupID;
					    }
					    else
                        {
						    this.ProductGroupID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "ProductGroupItem") && this.ChangeTracker.OriginalValues["ProductGroupItem"] == this.ProductGroupItem)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "ProductGroupItem");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("ProductGroupItem", previousValue);
						    }
						    if( this.ProductGroupItem != null && !this.ProductGroupItem.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.ProductGroupItem.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("ProductGroupItem");
			    }
		    }
	    }

        /// <summary>
        /// Setting LockUser fills LockedByUserID from the user's UserID, and null releases the lock
        /// ID.
        /// </summary>
        public virtual LBUser LockUser
	    {
		    get { return _LockUser; }
		    set 
            {
			    if (this._LockUser != value) 
                {
				    this.SendPropertyChanging("LockUser");
				    LBUser previousValue = this._LockUser;
				    this._LockUser = value;
				    if (!IsDeserializing)
                    {
					    if (LockUser != null)
                        {
						    this.LockedByUserID = this._LockUser.UserID;
					    }
					    else
                        {
						    this.LockedByUserID = null;
					    }
					    if(this.ChangeTracker.ChangeTrackingEnabled) 
                        {
						    if(this.ChangeTracker.OriginalValues.ContainsKey( "LockUser") && this.ChangeTracker.OriginalValues["LockUser"] == this.LockUser)
                            {
							    this.ChangeTracker.OriginalValues.Remove( "LockUser");
						    }
                            else
                            {
							    this.ChangeTracker.RecordOriginalValue("LockUser", previousValue);
						    }
						    if( this.LockUser != null && !this.LockUser.ChangeTracker.ChangeTrackingEnabled) 
                            {
							    this.LockUser.StartTracking();
						    }
					    }
				    }
				    this.SendNavigationPropertyChanged("LockUser");
			    }
		    }
	    }

        /// <summary>
        /// ScriptID is taken from ScriptsKpId, so a non-null script makes WithMethods true.
        /// Original values are recorded here, but the DTO itself is never started on tracking.
        /// </summary>
        public virtual CustomScriptDto CustomScript
        {
            get { return _CustomScript; }
            set 
            {
                if (this._CustomScript != value) 
                {
                    this.SendPropertyChanging("CustomScript");
                    CustomScriptDto previousValue = this._CustomScript;
                    this._CustomScript = value;
                    if (!IsDeserializing)
                    {
                        if(CustomScript != null)
                        {
                         this.ScriptID = _CustomScript.ScriptsKpId;
                        }
                        else
                        {
                         this.ScriptID = null;
                        }
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (this.ChangeTracker.OriginalValues.ContainsKey("CustomScript") && this.ChangeTracker.OriginalValues["CustomScript"] == this.CustomScript)
                            {
                                this.ChangeTracker.OriginalValues.Remove("CustomScript");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("CustomScript", previousValue);
                            }
                        }

                    }

                    this.SendNavigationPropertyChanged("CustomScript");
                }
            }
        }

        /// <summary>
        /// Backing collection for the var-field-based properties. SetVarField creates it when it is
        /// null, so assigning null here later drops all stored var fields from memory.
        /// </summary>
        public virtual ElementVarFields ElementVarfields
	    {
		    get { return _ElementVarfields; }
		    set 
            {
			    if (this._ElementVarfields != value) 
                {
				    this.SendPropertyChanging("ElementVarfields");
				    this._ElementVarfields = value;
				    this.SendNavigationPropertyChanged("ElementVarfields");
			    }
		    }
	    }

        public virtual ConstructionKit ConstructionKitItem_L
        {
            get { return _ConstructionKitItem_L; }
            set 
            {
                if (this._ConstructionKitItem_L != value) 
                {
                    this.SendPropertyChanging("ConstructionKitItem_L");
                    this._ConstructionKitItem_L = value;
                    this.SendNavigationPropertyChanged("ConstructionKitItem_L");
                }
            }
        }

        public virtual StammCalculationData StammCalculationdata
	    {
		    get { return _StammCalculationdata; }
		    set 
            {
			    if (this._StammCalculationdata != value) 
                {
				    this.SendPropertyChanging("StammCalculationdata");
				    this._StammCalculationdata = value;
				    this.SendNavigationPropertyChanged("StammCalculationdata");
			    }
		    }
	    }

        /// <summary>
        /// Serialized with the element. Description, SetCurrentDictionaryEntry and
        /// FillCurrentDictionaryEntry search it by the exact language text.
        /// </summary>
        [DataMember]
        public virtual ElementDictionaryEntries Dictionary
	    {
		    get { return _Dictionary; }
		    set 
            {
			    if (this._Dictionary != value) 
                {
				    this.SendPropertyChanging("Dictionary");
				    this._Dictionary = value;
				    this.SendNavigationPropertyChanged("Dictionary");
			    }
		    }
	    }
	
        public virtual StammMaterialData StammMaterialData
	    {
		    get { return _StammMaterialData; }
		    set 
            {
			    if (this._StammMaterialData != value) 
                {
				    this.SendPropertyChanging("StammMaterialData");
				    this._StammMaterialData = value;
				    this.SendNavigationPropertyChanged("StammMaterialData");
			    }
		    }
	    }
	
        public virtual ElementDocuments ElementDocuments
	    {
		    get { return _ElementDocuments; }
		    set 
            {
			    if (this._ElementDocuments != value) 
                {
				    this.SendPropertyChanging("ElementDocuments");
				    this._ElementDocuments = value;
				    this.SendNavigationPropertyChanged("ElementDocuments");
			    }
		    }
	    }

        #endregion
	
        #region INotifyPropertyChanging, INotifyPropertyChanged, etc.

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Used for column values: besides raising the event, it moves an Unchanged or Modified
        /// element to Modified. Added and Deleted states are kept so that inserts and deletes are
        /// not downgraded.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted))
                this.ChangeTracker.State = ObjectState.Modified;

            if ((this.PropertyChanged != null))
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the event without touching the object state. It is used for derived values and
        /// navigation properties, which must not mark the element dirty.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if((this.PropertyChanged != null))
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Raised before every value change, including key changes that are then refused.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if((this.PropertyChanging != null))
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
        #endregion

        #region ChangeTracking
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Order 1000 places the tracker after the other data members in serialization order. The
        /// getter creates a tracker on first use, so any setter that records an original value
        /// brings one into existence.
        /// </summary>
        [DataMember(Order=1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
            // Replacing the tracker moves the state-changing subscription from the old instance to
            // the new one, so only a single tracker is ever wired to this element.
            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }

                _changeTracker = value;

                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        /// <summary>
        /// Subscribed to every tracker this element uses, but it reacts to no state change.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Before sending, original values that are themselves change-tracked objects are dropped,
        /// so only plain column originals travel with the element. Keys are collected first and
        /// removed afterwards because the dictionary cannot be changed while it is being
        /// enumerated.
        /// </summary>
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // if any navigation properties contain DTOs, we don't want the extra overhead of tracking on the client side after deserialization
            // so we remove the DTO from the orig. value collection - change tracking happens when the complete object graph is be flattened to a list to be sent back to the server
            if (_changeTracker == null)
            {
                // An element whose tracker was never created has no original values, so returning
                // early avoids creating one just to serialize it.
                return;
            }

            List<string> dtoList = new List<string>();
            foreach (KeyValuePair<string, object> kvp in ChangeTracker.OriginalValues)
            {
                if (kvp.Value is IObjectWithChangeTracker)
                {
                    dtoList.Add(kvp.Key);
                }
            }
            dtoList.ForEach(x => { ChangeTracker.OriginalValues.Remove(x); });
        }

        /// <summary>
        /// True between the deserializing and deserialized callbacks. While it is set, ID setters
        /// leave navigation objects alone and the type and priced change handlers do nothing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The tracker arrives through the ChangeTracker data member, and here its Owner is
            // pointed back at this instance. Tracking is then enabled, so edits after receipt are
            // recorded.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        #region Lock Update
        /// <summary>
        /// Nesting depth of BeginUpdate calls. Only the outermost pair saves and restores the
        /// tracking state, so inner pairs do not re-enable tracking too early.
        /// </summary>
        private int lockUpdate = 0; // count of locks
        /// <summary>
        /// The tracking state saved when the outermost BeginUpdate ran. The final EndUpdate
        /// restores this value rather than simply switching tracking on.
        /// </summary>
        private bool oldChangeTrackingEnabled = false;
        public virtual void BeginUpdate()
        {
            // The post-increment tests the old count. For example, starting at 0, the first call
            // sees 0, saves the state and stops tracking, while a nested second call sees 1 and
            // only counts.
            if (this.lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            // The pre-decrement tests the new count, so tracking comes back only when it returns
            // to 0. Each BeginUpdate needs exactly one matching EndUpdate.
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return this.lockUpdate != 0;
            }
        }
        #endregion

        #region ICreatorModifier
        /// <summary>
        /// Aliases for ICreatorModifier: they read and write the Creator and Modifier columns, so
        /// setting them records original values and marks the element Modified.
        /// </summary>
        public Guid? CreatorID
        {
            get { return this.Creator; }
            set { this.Creator = value; }
        }

        public Guid? ModifierID
        {
            get { return this.Modifier; }
            set { this.Modifier = value; }
        }
        #endregion
    }
}
