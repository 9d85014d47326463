/*
 * Defines a search filter over element rows that the data layer turns into SQL. Filter properties
 * carry either a FilterQueryClause attribute that maps them straight to a column and comparison,
 * or a CustomFilterQueryClause attribute. That attribute's MethodGetWhere string names a method of
 * this class returning a CustomWhereClause: SQL text plus parameter name and value arrays that
 * line up by index. Those methods read the current property values when called, refer to the main
 * table through the _main alias and write placeholders with DataProvider.SqlParameterSymbol. Some
 * setters keep related properties in step: the Own* business field and department forward to their
 * regular counterparts, and MainProductGroup and ProductGroupID clear each other. Clone and Assign
 * copy filter state between instances, and GetQueryFilterWhereClause wraps a stored query
 * statement, loaded through a repository, with the Own* restrictions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    /// <summary>
    /// Under DataContract only members marked DataMember are serialized, so the ReadOnly flags
    /// without that attribute, CaseSensitive, DirectSelectElements and IsDisabledAwareUserRights
    /// arrive with default values on the receiving side.
    /// </summary>
    [DataContract]
    public class FilterElement : FilterElementByElementID, IAwareUserRightsFilterElement
    {
        /// <summary>
        /// The DataContract serializer does not run constructors, so this default ordering is
        /// applied only to instances created with new; a deserialized instance has whatever OrderBy
        /// the serialized data carries.
        /// </summary>
        public FilterElement()
        {
            // MATNR is also the column ElementID filters on, so results come back sorted by the
            // same key the user can search with.
            OrderBy = "MATNR";
        }

        /// <summary>
        /// The serializer calls this after it has filled an instance; the body is empty, so no
        /// state is recomputed or checked at that point.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
        }

        #region Additional Members

        // IAwareUserRightsFilterElement

        public bool IsDisabledAwareUserRights { get; set; }

        #endregion

        #region Own Properties

        // Own

        [IgnoreDataMember, CustomFilterQueryClause(UseNullValue = false, MethodGetWhere = "GetOwnEmptyWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool OwnEmpty { get; set; }
        /// <summary>
        /// Clause for OwnEmpty, which is marked IgnoreDataMember and therefore never serialized.
        /// MethodGetWhere refers to this method by the plain string "GetOwnEmptyWhereClause", and
        /// every other custom clause method below is referenced the same way, so renaming one means
        /// changing its attribute string as well. With OwnEmpty false the method returns null, so
        /// OwnEmpty adds no condition.
        /// </summary>
        public CustomWhereClause GetOwnEmptyWhereClause()
        {
            CustomWhereClause result = null;
            if (OwnEmpty)
            {
                // The key is compared with a GUID created on the spot, which no stored row is
                // expected to carry, so the filter yields no rows; each call creates a different
                // value but the same SQL text.
                result = new CustomWhereClause
                {
                    WhereClause = $"_main.STAMM_BASE_ID = {DataProvider.SqlParameterSymbol}STAMM_BASE_ID",
                    ParamsName = new[] { "STAMM_BASE_ID" },
                    ParamsValue = new object[] { Guid.NewGuid() }
                };
            }

            return result;
        }

        /// <summary>
        /// DataMember sits on the private field, so the serializer reads and writes
        /// _ownBusinessField directly and the setter's forwarding to BusinessField does not run on
        /// deserialization; BusinessField has its own DataMember and is restored separately.
        /// </summary>
        [DataMember]
        private int? _ownBusinessField;
        /// <summary>
        /// Setting this also assigns BusinessField, whose FilterQueryClause turns the value into an
        /// equality on BUSIFIELD. Assigning BusinessField alone leaves this field unchanged, so the
        /// two can differ, and GetQueryFilterWhereClause reads this property, not BusinessField.
        /// </summary>
        public int? OwnBusinessField
        {
            set
            {
                _ownBusinessField = value;
                // The value is forwarded unchanged after the notification, so assigning null here
                // clears BusinessField as well.
                RaisePropertyChanged(nameof(OwnBusinessField));

                // Set value to overrided element
                BusinessField = value;
            }
            get { return _ownBusinessField; }
        }

        [DataMember]
        private int? _ownDepartment;
        /// <summary>
        /// Mirrors OwnBusinessField: every assignment, null included, is copied into Department,
        /// whose attribute maps to DEPARTMENT, while GetQueryFilterWhereClause reads this property
        /// itself. Its field is likewise serialized directly, bypassing the forwarding.
        /// </summary>
        public int? OwnDepartment
        {
            set
            {
                _ownDepartment = value;
                RaisePropertyChanged(nameof(OwnDepartment));

                // Set value to overrided element
                Department = value;
            }
            get { return _ownDepartment; }
        }

        [DataMember]
        private int? _ownBusinessFieldOfProductGroup;
        /// <summary>
        /// Unlike the two Own* properties above, this setter forwards to nothing. It acts only
        /// through GetProductGroupIDWhereClause and GetQueryFilterWhereClause, both of which keep
        /// elements whose product group has a BUSIFIELD equal to this value.
        /// </summary>
        public int? OwnBusinessFieldOfProductGroup
        {
            set
            {
                _ownBusinessFieldOfProductGroup = value;
                RaisePropertyChanged(nameof(OwnBusinessFieldOfProductGroup));
            }
            get { return _ownBusinessFieldOfProductGroup; }
        }

        #endregion

        #region Supperclass Overrides - FilterElement

        private Guid? _internalClassificationID;
        /// <summary>
        /// Maps by attribute to an equality test on STAMM_CLASSIFICATION_ID. DbTable is empty here,
        /// as on most direct mappings in this class; only BusinessField names _main.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "STAMM_CLASSIFICATION_ID", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? InternalClassificationID
        {
            set
            {
                _internalClassificationID = value;
                RaisePropertyChanged(nameof(InternalClassificationID));
            }
            get { return _internalClassificationID; }
        }
        private bool _internalClassificationIDReadOnly;
        /// <summary>
        /// This flag has neither a filter attribute nor DataMember, so it reaches neither SQL nor
        /// serialized form. The same is true of the other ReadOnly flags except
        /// IsHiddenInNavigatorReadOnly and WithGeneralLockReadOnly, and within this class only
        /// WithGeneralLockReadOnly is read, by Clone.
        /// </summary>
        public bool InternalClassificationIDReadOnly
        {
            set
            {
                _internalClassificationIDReadOnly = value;
                RaisePropertyChanged(nameof(InternalClassificationIDReadOnly));
            }

            get { return _internalClassificationIDReadOnly; }
        }

        private Guid? _masterStructureID;
        /// <summary>
        /// Filtered through GetMasterStructureIDWhereClause rather than a column mapping, because
        /// the match needs a subquery over the STAMM_BAUKASTEN tables.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetMasterStructureIDWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public Guid? MasterStructureID
        {
            set
            {
                _masterStructureID = value;
                RaisePropertyChanged(nameof(MasterStructureID));
            }
            get { return _masterStructureID; }
        }
        private bool _masterStructureIDReadOnly;
        public bool MasterStructureIDReadOnly
        {
            set
            {
                _masterStructureIDReadOnly = value;
                RaisePropertyChanged(nameof(MasterStructureIDReadOnly));
            }

            get { return _masterStructureIDReadOnly; }
        }
        /// <summary>
        /// The subquery joins STAMM_BAUKASTEN (p) with STAMM_BAUKASTENKP (kp) on
        /// STAMM_BAUKASTENKP_ID and keeps rows whose kp id equals the parameter.
        /// _main.STAMM_BASE_ID must then be one of the p.stamm_base_id values found.
        /// </summary>
        public CustomWhereClause GetMasterStructureIDWhereClause()
        {
            CustomWhereClause result = null;
            // Both null and Guid.Empty are treated as no selection and give null, so only a real
            // id is bound.
            if (MasterStructureID != null && MasterStructureID != Guid.Empty)
            {
                // The embedded \r\n and spaces only lay out the SQL text. The single name in
                // ParamsName must match the placeholder written after SqlParameterSymbol, and
                // ParamsValue must list the values in the same order; every clause method in this
                // class keeps that pairing.
                result = new CustomWhereClause
                {
                    WhereClause =
                        $"_main.STAMM_BASE_ID in (SELECT p.stamm_base_id FROM STAMM_BAUKASTEN p, STAMM_BAUKASTENKP kp \r\n" +
                        $"                where kp.STAMM_BAUKASTENKP_ID=p.STAMM_BAUKASTENKP_ID and kp.STAMM_BAUKASTENKP_ID={DataProvider.SqlParameterSymbol}STAMM_BAUKASTENKP_ID)",
                    ParamsName = new[] { "STAMM_BAUKASTENKP_ID" },
                    ParamsValue = new object[] { MasterStructureID },
                };
            }

            return result;
        }

        private int? _mainProductGroup;
        /// <summary>
        /// Maps through GetMainProductGroupIDWhereClause to all product groups whose PRODGRPMAIN
        /// equals this value, instead of to one group.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetMainProductGroupIDWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public int? MainProductGroup
        {
            set
            {
                // The field is stored before ProductGroupID is cleared. Clearing passes null, and
                // ProductGroupID's setter touches MainProductGroup only for a non-null value, so
                // the two setters cannot call each other in a loop. Example: MainProductGroup = 4
                // ends with MainProductGroup 4 and ProductGroupID null.
                _mainProductGroup = value;

                // Сброс выбора ID для выбора группы.
                if (value != null)
                    ProductGroupID = null;

                // The notification is raised after ProductGroupID has already been cleared, so it
                // fires once both values are consistent.
                RaisePropertyChanged(nameof(MainProductGroup));
            }
            get { return _mainProductGroup; }
        }
        /// <summary>
        /// Null gives no condition. Otherwise _main.STAMM_PRODGRP_ID must be one of the
        /// STAMM_PRODGRP ids whose PRODGRPMAIN equals the value; for example, 4 keeps elements in
        /// any group with PRODGRPMAIN 4. The unwrapped Value is bound, so the parameter is a plain
        /// int.
        /// </summary>
        public CustomWhereClause GetMainProductGroupIDWhereClause()
        {
            if (MainProductGroup == null) return null;

            return new CustomWhereClause
            {
                WhereClause = $"_main.STAMM_PRODGRP_ID IN (SELECT STAMM_PRODGRP_ID FROM STAMM_PRODGRP WHERE PRODGRPMAIN = {DataProvider.SqlParameterSymbol}PRODGRPMAIN)",
                ParamsName = new[] { "PRODGRPMAIN" },
                ParamsValue = new object[] { MainProductGroup.Value }
            };
        }

        private Guid? _productGroupID;
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetProductGroupIDWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public Guid? ProductGroupID
        {
            set
            {
                // Mirror image of MainProductGroup's setter: a non-null id clears
                // MainProductGroup, whose setter then sees null and leaves this field alone.
                // Assigning null here clears only this field.
                _productGroupID = value;

                // Сброс выбора группы для выбора ID.
                if (value != null)
                    MainProductGroup = null;

                RaisePropertyChanged(nameof(ProductGroupID));
            }
            get { return _productGroupID; }
        }
        /// <summary>
        /// Combines the chosen group id with OwnBusinessFieldOfProductGroup. If only the business
        /// field is set, a BUSIFIELD subquery is built with one parameter. If both are set, that
        /// subquery is ANDed with an equality on STAMM_PRODGRP_ID and two parameters are bound. If
        /// only the id is set, the equality stands alone. With neither, the result is null.
        /// Example: business field 3 and no id give ParamsName {BUSIFIELD} and ParamsValue {3}.
        /// </summary>
        public CustomWhereClause GetProductGroupIDWhereClause()
        {
            CustomWhereClause result = null;

            // Entered when either input is present. A ProductGroupID equal to Guid.Empty with no
            // business field passes this test but matches no branch below, so null is still
            // returned.
            if (ProductGroupID != null || OwnBusinessFieldOfProductGroup != null)
            {
                // A null id is turned into Guid.Empty so each check below needs only one
                // comparison.
                var productGroupID = ProductGroupID == null ? Guid.Empty : ProductGroupID.Value;

                // The business field branch is checked first; in it the id only extends the
                // clause, it never replaces it.
                if (OwnBusinessFieldOfProductGroup != null)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"_main.STAMM_PRODGRP_ID in (SELECT STAMM_PRODGRP_ID FROM STAMM_PRODGRP WHERE BUSIFIELD = {DataProvider.SqlParameterSymbol}BUSIFIELD)"
                    };

                    // Names and values are filled only once the SQL text is final, so both arrays
                    // grow together with the appended equality: index 0 is BUSIFIELD and index 1
                    // is STAMM_PRODGRP_ID.
                    if (productGroupID != Guid.Empty)
                    {
                        result.WhereClause += $" and _main.STAMM_PRODGRP_ID = {DataProvider.SqlParameterSymbol}STAMM_PRODGRP_ID";
                        result.ParamsName = new[] { "BUSIFIELD", "STAMM_PRODGRP_ID" };
                        result.ParamsValue = new object[] { OwnBusinessFieldOfProductGroup, ProductGroupID };
                    }
                    else
                    {
                        result.ParamsName = new[] { "BUSIFIELD" };
                        result.ParamsValue = new object[] { OwnBusinessFieldOfProductGroup };
                    }
                }
                else if (productGroupID != Guid.Empty)
                {
                    // Id only: a plain equality on the main table's product group column, with no
                    // subquery.
                    result = new CustomWhereClause()
                    {
                        WhereClause = $"_main.STAMM_PRODGRP_ID = {DataProvider.SqlParameterSymbol}STAMM_PRODGRP_ID",
                        ParamsName = new[] { "STAMM_PRODGRP_ID" },
                        ParamsValue = new object[] { ProductGroupID }
                    };
                }
            }

            return result;
        }

        private bool? _hasScriptId;
        /// <summary>
        /// Filters on whether SCRIPTID is null, not on its content; see GetHasScriptIdWhereClause.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetHasScriptIdWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? HasScriptId
        {
            set
            {
                _hasScriptId = value;
                RaisePropertyChanged(nameof(HasScriptId));
            }
            get { return _hasScriptId; }
        }
        /// <summary>
        /// Null gives no clause, true gives NOT (SCRIPTID IS NULL) and false gives SCRIPTID IS
        /// NULL, both built by FilterBaseFormatter.UnaryOperatorToSql. No value is bound, so the
        /// arrays are empty rather than null. GetWithMethodsWhereClause builds the same two clauses
        /// for WithMethods.
        /// </summary>
        public CustomWhereClause GetHasScriptIdWhereClause()
        {
            CustomWhereClause result = null;
            if (HasScriptId != null)
            {
                if (HasScriptId == true)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.IsNull, "SCRIPTID"))}",
                        ParamsName = new string[0],
                        ParamsValue = new object[0]
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause =
                            $"{FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.IsNull, "SCRIPTID")}",
                        ParamsName = new string[0],
                        ParamsValue = new object[0]
                    };
                }

            }

            return result;
        }

        private string _elementID;
        /// <summary>
        /// Overrides the base property with its own backing field and a Like comparison on MATNR,
        /// the default sort column set in the constructor.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "MATNR", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]        
        public override string ElementID
        {
            set
            {
                _elementID = value;
                RaisePropertyChanged(nameof(ElementID));
            }
            get { return _elementID; }
        }

        private string _elementType;
        /// <summary>
        /// Equality on TYPFLAG. IsPriceList also tests TYPFLAG, against "6", and both attributes
        /// declare LogicalOperatorType.And.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "TYPFLAG", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public string ElementType
        {
            set
            {
                _elementType = value;
                RaisePropertyChanged(nameof(ElementType));
            }
            get { return _elementType; }
        }
        private bool _elementTypeReadOnly;
        public bool ElementTypeReadOnly
        {
            set
            {
                _elementTypeReadOnly = value;
                RaisePropertyChanged(nameof(ElementTypeReadOnly));
            }

            get { return _elementTypeReadOnly; }
        }

        private int? _elementGroup;
        /// <summary>
        /// Equality on MATART.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "MATART", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? ElementGroup
        {
            set
            {
                _elementGroup = value;
                RaisePropertyChanged(nameof(ElementGroup));
            }
            get { return _elementGroup; }
        }
        private bool _elementGroupReadOnly;
        public bool ElementGroupReadOnly
        {
            set
            {
                _elementGroupReadOnly = value;
                RaisePropertyChanged(nameof(ElementGroupReadOnly));
            }

            get { return _elementGroupReadOnly; }
        }

        private string _catalogueID;
        /// <summary>
        /// Like comparison on BGRNR, the second text column here besides MATNR and STLMATNR that
        /// uses Like instead of Equal.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "BGRNR", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string CatalogueID
        {
            set
            {
                _catalogueID = value;
                RaisePropertyChanged(nameof(CatalogueID));
            }
            get { return _catalogueID; }
        }

        private int? _businessField;
        /// <summary>
        /// The only direct mapping in this class whose DbTable names _main. The OwnBusinessField
        /// setter also writes this property, so a later OwnBusinessField assignment overwrites a
        /// value set here.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "BUSIFIELD", DbTable = "_main", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? BusinessField
        {
            set
            {
                _businessField = value;
                RaisePropertyChanged(nameof(BusinessField));
            }
            get { return _businessField; }
        }

        private bool _businessFieldReadOnly;
        public bool BusinessFieldReadOnly
        {
            set
            {
                _businessFieldReadOnly = value;
                RaisePropertyChanged(nameof(BusinessFieldReadOnly));
            }

            get { return _businessFieldReadOnly; }
        }

        private int? _costGroup;
        /// <summary>
        /// This and the int? properties after it up to TechnicalArea each map through
        /// FilterQueryClause to one equality: MGKOSTENGRP here, then PRICEFAMILY, PRODPRGRP,
        /// BESCHART, DEPARTMENT and SACHBER.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "MGKOSTENGRP", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? CostGroup
        {
            set
            {
                _costGroup = value;
                RaisePropertyChanged(nameof(CostGroup));
            }
            get { return _costGroup; }
        }
        private bool _costGroupReadOnly;
        public bool CostGroupReadOnly
        {
            set
            {
                _costGroupReadOnly = value;
                RaisePropertyChanged(nameof(CostGroupReadOnly));
            }

            get { return _costGroupReadOnly; }
        }

        private int? _priceFamily;
        [DataMember, FilterQueryClause(DbField = "PRICEFAMILY", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? PriceFamily
        {
            set
            {
                _priceFamily = value;
                RaisePropertyChanged(nameof(PriceFamily));
            }
            get { return _priceFamily; }
        }
        private bool _priceFamilyReadOnly;
        public bool PriceFamilyReadOnly
        {
            set
            {
                _priceFamilyReadOnly = value;
                RaisePropertyChanged(nameof(PriceFamilyReadOnly));
            }

            get { return _priceFamilyReadOnly; }
        }

        private int? _productPriceGroup;
        [DataMember, FilterQueryClause(DbField = "PRODPRGRP", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? ProductPriceGroup
        {
            set
            {
                _productPriceGroup = value;
                RaisePropertyChanged(nameof(ProductPriceGroup));
            }
            get { return _productPriceGroup; }
        }
        private bool _productPriceGroupReadOnly;
        public bool ProductPriceGroupReadOnly
        {
            set
            {
                _productPriceGroupReadOnly = value;
                RaisePropertyChanged(nameof(ProductPriceGroupReadOnly));
            }

            get { return _productPriceGroupReadOnly; }
        }

        private int? _typeOfProcurement;
        [DataMember, FilterQueryClause(DbField = "BESCHART", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? TypeOfProcurement
        {
            set
            {
                _typeOfProcurement = value;
                RaisePropertyChanged(nameof(TypeOfProcurement));
            }
            get { return _typeOfProcurement; }
        }
        private bool _typeOfProcurementReadOnly;
        public bool TypeOfProcurementReadOnly
        {
            set
            {
                _typeOfProcurementReadOnly = value;
                RaisePropertyChanged(nameof(TypeOfProcurementReadOnly));
            }

            get { return _typeOfProcurementReadOnly; }
        }

        private int? _department;
        /// <summary>
        /// Also written by the OwnDepartment setter, so whichever of the two is assigned last
        /// decides the DEPARTMENT value.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "DEPARTMENT", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? Department
        {
            set
            {
                _department = value;
                RaisePropertyChanged(nameof(Department));
            }
            get { return _department; }
        }
        private bool _departmentReadOnly;
        public bool DepartmentReadOnly
        {
            set
            {
                _departmentReadOnly = value;
                RaisePropertyChanged(nameof(DepartmentReadOnly));
            }

            get { return _departmentReadOnly; }
        }

        private int? _technicalArea;
        [DataMember, FilterQueryClause(DbField = "SACHBER", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? TechnicalArea
        {
            set
            {
                _technicalArea = value;
                RaisePropertyChanged(nameof(TechnicalArea));
            }
            get { return _technicalArea; }
        }
        private bool _technicalAreaReadOnly;
        public bool TechnicalAreaReadOnly
        {
            set
            {
                _technicalAreaReadOnly = value;
                RaisePropertyChanged(nameof(TechnicalAreaReadOnly));
            }

            get { return _technicalAreaReadOnly; }
        }

        private bool? _isPricedItem;
        /// <summary>
        /// Tri-state filter on GEPREIST through GetIsPricedItemWhereClause; null leaves the column
        /// unfiltered.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsPricedItemWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsPricedItem
        {
            set
            {
                _isPricedItem = value;
                RaisePropertyChanged(nameof(IsPricedItem));
            }
            get { return _isPricedItem; }
        }

        private bool _isHiddenInNavigatorReadOnly;
        /// <summary>
        /// Unlike most ReadOnly flags this one is a DataMember and survives serialization; nothing
        /// in this class reads it.
        /// </summary>
        [DataMember]
        public bool IsHiddenInNavigatorReadOnly
        {
            set
            {
                _isHiddenInNavigatorReadOnly = value;
                RaisePropertyChanged(nameof(IsHiddenInNavigatorReadOnly));
            }

            get { return _isHiddenInNavigatorReadOnly; }
        }
        private bool? _isHiddenInNavigator;
        /// <summary>
        /// Maps to HIDEINNAVIGATOR through GetIsHiddenInNavigatorWhereClause, whose false case also
        /// accepts NULL in that column.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsHiddenInNavigatorWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsHiddenInNavigator
        {
            set
            {
                _isHiddenInNavigator = value;
                RaisePropertyChanged(nameof(IsHiddenInNavigator));
            }
            get { return _isHiddenInNavigator; }
        }

        private bool? _isServiceElement;
        /// <summary>
        /// Tri-state filter on the SERVICEELEMENT column through GetIsServiceElementWhereClause.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsServiceElementWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsServiceElement
        {
            set
            {
                _isServiceElement = value;
                RaisePropertyChanged(nameof(IsServiceElement));
            }
            get { return _isServiceElement; }
        }

        private bool? _isExternalSupply;
        /// <summary>
        /// Tri-state filter on the FREMDP column through GetIsExternalSupplyWhereClause.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsExternalSupplyWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsExternalSupply
        {
            set
            {
                _isExternalSupply = value;
                RaisePropertyChanged(nameof(IsExternalSupply));
            }
            get { return _isExternalSupply; }
        }

        private bool? _locked;
        /// <summary>
        /// Read from one character inside the FLAGS column, not from a column of its own; see
        /// GetLockedWhereClause.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetLockedWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? Locked
        {
            set
            {
                _locked = value;
                RaisePropertyChanged(nameof(Locked));
            }
            get { return _locked; }
        }

        private bool _withGeneralLockReadOnly;
        /// <summary>
        /// Serialized as a DataMember and read by Clone, which copies WithGeneralLock only while
        /// this flag is true.
        /// </summary>
        [DataMember]
        public bool WithGeneralLockReadOnly
        {
            set
            {
                _withGeneralLockReadOnly = value;
                RaisePropertyChanged(nameof(WithGeneralLockReadOnly));
            }

            get { return _withGeneralLockReadOnly; }
        }
        private bool? _withGeneralLock;
        /// <summary>
        /// Another FLAGS character, selected in GetWithGeneralLockWhereClause with the start
        /// argument 2-1.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetWithGeneralLockWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? WithGeneralLock
        {
            set
            {
                _withGeneralLock = value;
                RaisePropertyChanged(nameof(WithGeneralLock));
            }
            get { return _withGeneralLock; }
        }

        private bool? _subDescription;
        /// <summary>
        /// Another FLAGS character, selected with the start argument 3-1.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetSubDescriptionWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? SubDescription
        {
            set
            {
                _subDescription = value;
                RaisePropertyChanged(nameof(SubDescription));
            }
            get { return _subDescription; }
        }

        private bool? _configurableProducts;
        /// <summary>
        /// Tested by whether FO_CONFIGURATOR_ID is null, with no bound parameter.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsConfigurableWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? ConfigurableProducts
        {
            set
            {
                _configurableProducts = value;
                RaisePropertyChanged(nameof(ConfigurableProducts));
            }
            get { return _configurableProducts; }
        }

        private bool? _isPriceList;
        /// <summary>
        /// Compares TYPFLAG with the string "6" in GetIsPriceListWhereClause, negated for false.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsPriceListWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsPriceList
        {
            set
            {
                _isPriceList = value;
                RaisePropertyChanged(nameof(IsPriceList));
            }
            get { return _isPriceList; }
        }

        private bool? _withMethods;
        /// <summary>
        /// Tests the same SCRIPTID column in the same way as HasScriptId.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetWithMethodsWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? WithMethods
        {
            set
            {
                _withMethods = value;
                RaisePropertyChanged(nameof(WithMethods));
            }
            get { return _withMethods; }
        }

        private bool? _isLongLeadItem;
        /// <summary>
        /// Tri-state filter on the LANGLAUF column.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsLongLeadItemWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsLongLeadItem
        {
            set
            {
                _isLongLeadItem = value;
                RaisePropertyChanged(nameof(IsLongLeadItem));
            }
            get { return _isLongLeadItem; }
        }

        private bool? _isFixed;
        /// <summary>
        /// Tri-state filter on the FIX column.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsFixedWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsFixed
        {
            set
            {
                _isFixed = value;
                RaisePropertyChanged(nameof(IsFixed));
            }
            get { return _isFixed; }
        }

        private bool? _differingQuantitySource;
        /// <summary>
        /// Tri-state filter on the MENGEHERKUNFT column.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetDifferingQuantitySourceWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? DifferingQuantitySource
        {
            set
            {
                _differingQuantitySource = value;
                RaisePropertyChanged(nameof(DifferingQuantitySource));
            }
            get { return _differingQuantitySource; }
        }

        private bool? _isFreeItem;
        /// <summary>
        /// Tri-state filter on the FREEITEM column.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsFreeItemWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsFreeItem
        {
            set
            {
                _isFreeItem = value;
                RaisePropertyChanged(nameof(IsFreeItem));
            }
            get { return _isFreeItem; }
        }

        private bool? _quantityFixed;
        /// <summary>
        /// QuantityFixed, DescriptionFixed, LongTextFixed, DeleteProtection, PricingItem, Price0Ok
        /// and DisallowAOFlag each test their own FLAGS character, with the start arguments 4-1,
        /// 5-1, 6-1, 8-1, 9-1, 10-1 and 12-1. Together with 2-1, 3-1 and 11-1 these are all
        /// distinct, and a new flag must not reuse one of them.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetQuantityFixedWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? QuantityFixed
        {
            set
            {
                _quantityFixed = value;
                RaisePropertyChanged(nameof(QuantityFixed));
            }
            get { return _quantityFixed; }
        }

        private bool? _descriptionFixed;
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetDescriptionFixedWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? DescriptionFixed
        {
            set
            {
                _descriptionFixed = value;
                RaisePropertyChanged(nameof(DescriptionFixed));
            }
            get { return _descriptionFixed; }
        }

        private bool? _longTextFixed;
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetLongTextFixedWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? LongTextFixed
        {
            set
            {
                _longTextFixed = value;
                RaisePropertyChanged(nameof(LongTextFixed));
            }
            get { return _longTextFixed; }
        }

        private bool? _deleteProtection;
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetDeleteProtectionWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? DeleteProtection
        {
            set
            {
                _deleteProtection = value;
                RaisePropertyChanged(nameof(DeleteProtection));
            }
            get { return _deleteProtection; }
        }

        private bool? _pricingItem;
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetPricingItemWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? PricingItem
        {
            set
            {
                _pricingItem = value;
                RaisePropertyChanged(nameof(PricingItem));
            }
            get { return _pricingItem; }
        }

        private bool? _price0Ok;
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetPrice0OkWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? Price0Ok
        {
            set
            {
                _price0Ok = value;
                RaisePropertyChanged(nameof(Price0Ok));
            }
            get { return _price0Ok; }
        }

        private bool? _disallowAOFlag;
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetDisallowAOFlagWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? DisallowAOFlag
        {
            set
            {
                _disallowAOFlag = value;
                RaisePropertyChanged(nameof(DisallowAOFlag));
            }
            get { return _disallowAOFlag; }
        }

        private string _groupCharacteristics;
        /// <summary>
        /// A string of per-position characters turned into conditions on the BOOLS column by
        /// GetGroupCharacteristicsWhereClause; unlike its neighbours, the attribute sets no
        /// UseNullValue.
        /// </summary>
        [DataMember, CustomFilterQueryClause(MethodGetWhere = "GetGroupCharacteristicsWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string GroupCharacteristics
        {
            set
            {
                _groupCharacteristics = value;
                RaisePropertyChanged(nameof(GroupCharacteristics));
            }
            get { return _groupCharacteristics; }
        }

        private bool? _isRootOfConfigurator;
        /// <summary>
        /// Only true produces a condition; false and null both leave the filter unchanged.
        /// </summary>
        [DataMember, CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsRootOfConfiguratorWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool? IsRootOfConfigurator 
        { 
            set
            {
                _isRootOfConfigurator = value;
                RaisePropertyChanged(nameof(IsRootOfConfigurator));
            }
            get { return _isRootOfConfigurator; } 
        }

        private string _materialNumber;
        /// <summary>
        /// Like comparison on STLMATNR.
        /// </summary>
        [DataMember, FilterQueryClause(DbField = "STLMATNR", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string MaterialNumber
        {
            set
            {
                _materialNumber = value;
                RaisePropertyChanged(nameof(MaterialNumber));
            }
            get { return _materialNumber; }
        }

        #endregion

        #region Properties

        private string _description;
        /// <summary>
        /// Matched through STAMM_DICTIONARY together with Language by GetDescriptionWhereClause;
        /// its attribute sets Order = 1 and no LogicalOperator.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetDescriptionWhereClause", Order = 1)]
        public string Description
        {
            set
            {
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
            get { return _description; }
        }

        private string _language;
        /// <summary>
        /// Carries no filter attribute of its own; GetDescriptionWhereClause binds it as the
        /// SPRACHE parameter exactly as it is, null included.
        /// </summary>
        [DataMember]
        public string Language
        {
            set
            {
                _language = value;
                RaisePropertyChanged(nameof(Language));
            }
            get { return _language; }
        }

        private int? _textElementType;
        [DataMember]
        public int? TextElementType
        {
            set
            {
                _textElementType = value;
                RaisePropertyChanged(nameof(TextElementType));
            }
            get { return _textElementType; }
        }

        private string _textSearch;
        [DataMember]
        public string TextSearch
        {
            set
            {
                _textSearch = value;
                RaisePropertyChanged(nameof(TextSearch));
            }
            get { return _textSearch; }
        }

        private bool _caseSensitive;
        /// <summary>
        /// Not a DataMember, so it is not serialized. The setter returns early when the value does
        /// not change, so re-assigning the same value raises no notification, unlike the other
        /// setters in this class, which always notify.
        /// </summary>
        public bool CaseSensitive
        {
            set
            {
                if (value == _caseSensitive) return;
                _caseSensitive = value;
                RaisePropertyChanged(nameof(CaseSensitive));
            }

            get { return _caseSensitive; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Фильтр по описанию
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetDescriptionWhereClause()
        {
            // Keeps elements that have at least one STAMM_DICTIONARY row, joined to STAMM_BASE,
            // whose OBJTEXT contains Description in the language Language. Description is wrapped
            // in % for a substring LIKE, so "valve" is bound as "%valve%". A null Description
            // becomes "%%" by C# string concatenation, which LIKE matches against any non-null
            // text. Unlike the other clause methods, this one never returns null.
            var result = new CustomWhereClause
            {
                WhereClause = $" _main.STAMM_BASE_ID in (\r\nselect sd.STAMM_BASE_ID from STAMM_BASE sb, STAMM_DICTIONARY sd\r\nwhere sb.STAMM_BASE_ID = sd.STAMM_BASE_ID and sd.OBJTEXT like {DataProvider.SqlParameterSymbol}OBJTEXT and sd.SPRACHE = {DataProvider.SqlParameterSymbol}SPRACHE) ",
                ParamsName = new[] { "OBJTEXT", "SPRACHE" },
                ParamsValue = new object[] {"%"+Description+"%", Language},                
            };
            return result;            
        }
        
        /// <summary>
        /// Фильтр по предпочтаному состоянию
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsPricedItemWhereClause()
        {
            // Null gives no clause. True gives GEPREIST = parameter, with the boxed true value.
            // False wraps the same comparison in NOT and binds true. The false branch has no IS
            // NULL alternative, so under SQL's three-valued logic a row whose GEPREIST is NULL
            // satisfies neither branch; GetIsHiddenInNavigatorWhereClause adds such an
            // alternative.
            CustomWhereClause result = null;

            if (IsPricedItem.HasValue)
            {
                if (IsPricedItem.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"GEPREIST = {DataProvider.SqlParameterSymbol}GEPREIST",
                        ParamsName = new[] { "GEPREIST" },
                        ParamsValue = new object[] { IsPricedItem }
                    };
                }
                else
                {
                    // The false branch still binds true and negates the comparison, so the
                    // parameter name, type and value are the same in both branches.
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"GEPREIST = {DataProvider.SqlParameterSymbol}GEPREIST"),
                        ParamsName = new[] { "GEPREIST" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по показа в навигаторе
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsHiddenInNavigatorWhereClause()
        {
            // Same tri-state shape on HIDEINNAVIGATOR. In the false case, rows whose column is not
            // true or is NULL are accepted, and the OR is parenthesised so it stays together when
            // this clause is ANDed with others.
            CustomWhereClause result = null;

            if (IsHiddenInNavigator.HasValue)
            {
                if (IsHiddenInNavigator.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"HIDEINNAVIGATOR = {DataProvider.SqlParameterSymbol}HIDEINNAVIGATOR",
                        ParamsName = new[] { "HIDEINNAVIGATOR" },
                        ParamsValue = new object[] { IsHiddenInNavigator }
                    };
                }
                else
                {
                    // The IS NULL part comes from FilterBaseFormatter.UnaryOperatorToSql here,
                    // whereas the FLAGS filters below build it with DataProvider.FormatFunction.
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"HIDEINNAVIGATOR = {DataProvider.SqlParameterSymbol}HIDEINNAVIGATOR")} or " +
                            $"{FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.IsNull, "HIDEINNAVIGATOR")})",
                        ParamsName = new[] { "HIDEINNAVIGATOR" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по использованию в качестве сервиса для заказа
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsServiceElementWhereClause()
        {
            // Same shape as the GEPREIST filter on the SERVICEELEMENT column: true matches the
            // bound true value and false negates that comparison, with no IS NULL branch.
            CustomWhereClause result = null;

            if (IsServiceElement.HasValue)
            {
                if (IsServiceElement.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"SERVICEELEMENT = {DataProvider.SqlParameterSymbol}SERVICEELEMENT",
                        ParamsName = new[] { "SERVICEELEMENT" },
                        ParamsValue = new object[] { IsServiceElement }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"SERVICEELEMENT = {DataProvider.SqlParameterSymbol}SERVICEELEMENT"),
                        ParamsName = new[] { "SERVICEELEMENT" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по использованию в качестве обоснованной внешней поставки
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsExternalSupplyWhereClause()
        {
            // Same shape on the FREMDP column: true compares with the bound value and false
            // negates a comparison with true.
            CustomWhereClause result = null;

            if (IsExternalSupply.HasValue)
            {
                if (IsExternalSupply.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"FREMDP = {DataProvider.SqlParameterSymbol}FREMDP",
                        ParamsName = new[] { "FREMDP" },
                        ParamsValue = new object[] { IsExternalSupply }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"FREMDP = {DataProvider.SqlParameterSymbol}FREMDP"),
                        ParamsName = new[] { "FREMDP" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по блокировке стоимости
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetLockedWhereClause()
        {
            // Selects one character of FLAGS through DataProvider.FormatFunction with Substring,
            // the start argument 11-1 and length 1, and compares it with the bound true value. The
            // false case negates that comparison and adds FLAGS IS NULL as an alternative inside
            // parentheses.
            CustomWhereClause result = null;

            if (Locked.HasValue)
            {
                if (Locked.Value)
                {
                    // The existing comment refers to this true branch; the parameter name LOCKED
                    // must match the placeholder in the text.
                    result = new CustomWhereClause
                    {
                        // заблокирована
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "11-1", "1" })} = {DataProvider.SqlParameterSymbol}LOCKED",
                        ParamsName = new[] { "LOCKED" },
                        ParamsValue = new object[] { Locked }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "11-1", "1" })} = {DataProvider.SqlParameterSymbol}LOCKED")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "LOCKED" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "Подробное описание"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetSubDescriptionWhereClause()
        {
            // Same FLAGS shape as GetLockedWhereClause, using the start argument 3-1 and the
            // parameter SUBDESCRIPTION.
            CustomWhereClause result = null;

            if (SubDescription.HasValue)
            {
                if (SubDescription.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "3-1", "1" })} = {DataProvider.SqlParameterSymbol}SUBDESCRIPTION",
                        ParamsName = new[] { "SUBDESCRIPTION" },
                        ParamsValue = new object[] { SubDescription }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "3-1", "1" })} = {DataProvider.SqlParameterSymbol}SUBDESCRIPTION")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "SUBDESCRIPTION" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по наличию общей блокировки
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetWithGeneralLockWhereClause()
        {
            // Same FLAGS shape, using the start argument 2-1 and the parameter WITHGENERALLOCK.
            // Clone treats this property specially through WithGeneralLockReadOnly.
            CustomWhereClause result = null;

            if (WithGeneralLock.HasValue)
            {
                if (WithGeneralLock.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "2-1", "1" })} = {DataProvider.SqlParameterSymbol}WITHGENERALLOCK",
                        ParamsName = new[] { "WITHGENERALLOCK" },
                        ParamsValue = new object[] { WithGeneralLock }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "2-1", "1" })} = {DataProvider.SqlParameterSymbol}WITHGENERALLOCK")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "WITHGENERALLOCK" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "Конфигурируемое изделие"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsConfigurableWhereClause()
        {
            // True keeps rows whose FO_CONFIGURATOR_ID is set and false keeps rows where it is
            // NULL, so together the two cases cover every row. No value is bound, so both arrays
            // are empty.
            CustomWhereClause result = null;

            if (ConfigurableProducts.HasValue)
            {
                if (ConfigurableProducts.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.IsNull, "FO_CONFIGURATOR_ID")),
                        ParamsName = new string[0],
                        ParamsValue = new object[0]
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.IsNull, "FO_CONFIGURATOR_ID"),
                        ParamsName = new string[0],
                        ParamsValue = new object[0]
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "Прайс-лист"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsPriceListWhereClause()
        {
            // Both branches bind the string "6" to TYPFLAG: true keeps matching rows and false
            // negates the comparison. As with GEPREIST, there is no IS NULL alternative in the
            // false case.
            CustomWhereClause result = null;

            if (IsPriceList.HasValue)
            {
                if (IsPriceList.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"TYPFLAG = {DataProvider.SqlParameterSymbol}TYPFLAG",
                        ParamsName = new[] { "TYPFLAG" },
                        ParamsValue = new object[] { "6" }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"TYPFLAG = {DataProvider.SqlParameterSymbol}TYPFLAG"),
                        ParamsName = new[] { "TYPFLAG" },
                        ParamsValue = new object[] { "6" }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по наличию методов
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetWithMethodsWhereClause()
        {
            // Produces exactly the clauses of GetHasScriptIdWhereClause, NOT (SCRIPTID IS NULL)
            // for true and SCRIPTID IS NULL for false, with empty parameter arrays.
            CustomWhereClause result = null;

            if (WithMethods.HasValue)
            {
                if (WithMethods.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.IsNull, "SCRIPTID"))}",
                        ParamsName = new string[0],
                        ParamsValue = new object[0]
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.IsNull, "SCRIPTID")}",
                        ParamsName = new string[0],
                        ParamsValue = new object[0]
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "Групповые характеристики"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetGroupCharacteristicsWhereClause()
        {
            // Each character of GroupCharacteristics stands for the BOOLS character at the same
            // index. '1' requires that character to equal the bound true value, '0' requires it
            // not to or BOOLS to be NULL, and any other character leaves that position unchecked.
            // Example "1?0": index 0 gives a condition with BOOLS0, index 1 is skipped, index 2
            // gives the negated form with BOOLS2, and the parts are joined by AND with names
            // {BOOLS0, BOOLS2} and values {true, true}.
            CustomWhereClause result = null;

            if (!string.IsNullOrEmpty(GroupCharacteristics))
            {
                var where = String.Empty;
                List<string> lstWhereParamsName = new List<string>();
                List<object> lstWhereParamsValue = new List<object>();

                // Index i is passed as the Substring start argument and also makes the parameter
                // name BOOLSi, so each position gets its own parameter and no name can repeat.
                char[] boolFlags = GroupCharacteristics.ToCharArray();
                // The same separator is appended after every part and then cut off the end once,
                // so its length must stay in step with the trimming below.
                const string AND = " AND ";

                // Created before the loop and dropped again when no position produced a condition.
                result = new CustomWhereClause();

                // Skipped characters still advance the index, so later positions keep their place;
                // for "?1", only BOOLS1 is tested.
                for (int flagInx = 0; flagInx < boolFlags.Length; flagInx++)
                {
                    if (boolFlags[flagInx] == '1')
                    {
                        where += $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "BOOLS", flagInx.ToString(), "1" })} = {DataProvider.SqlParameterSymbol}BOOLS{flagInx}" + AND;
                        lstWhereParamsName.Add($"BOOLS{flagInx}");
                        // Both '1' and '0' bind true; the '0' case expresses the opposite by
                        // negating the comparison.
                        lstWhereParamsValue.Add(true);
                    }
                    else if (boolFlags[flagInx] == '0')
                    {
                        where += "(" 
                            + FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "BOOLS", flagInx.ToString(), "1" })} = {DataProvider.SqlParameterSymbol}BOOLS{flagInx}")
                            + " OR "
                            + $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "BOOLS" })}"
                            + ")"
                            + AND;
                        lstWhereParamsName.Add($"BOOLS{flagInx}");
                        lstWhereParamsValue.Add(true);
                    }
                }

                // A string with no '1' or '0', such as "??", builds nothing and returns null, the
                // same as an empty or null GroupCharacteristics.
                if (String.IsNullOrEmpty(where))
                {
                    result = null;
                }
                else
                {
                    // Removes the trailing " AND " by length; for "10" the text ends "...BOOLS1)
                    // AND " and becomes "...BOOLS1)".
                    result.WhereClause = where.Substring(0, where.Length - AND.Length);
                    result.ParamsName = lstWhereParamsName.ToArray();
                    result.ParamsValue = lstWhereParamsValue.ToArray();
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "Начальный продукт"
        /// </summary>
        public CustomWhereClause GetIsRootOfConfiguratorWhereClause()
        {
            // Only true builds a condition. It keeps elements listed in STAMM_BAUKASTEN rows whose
            // PAREN is null and whose STAMM_BAUKASTENKP_ID appears in FO_CONFIGURATORKP.
            // STAMM_BASE_ID is written without the _main alias here and nothing is bound.
            if (IsRootOfConfigurator != true) return null;

            return new CustomWhereClause
            {
                WhereClause = "STAMM_BASE_ID in (select STAMM_BASE_ID from STAMM_BAUKASTEN " +
                              "where PAREN is null and STAMM_BAUKASTENKP_ID in (select STAMM_BAUKASTENKP_ID from FO_CONFIGURATORKP))",
                ParamsName = new string[0],
                ParamsValue = new object[0]
            };
        }

        /// <summary>
        /// Фильтр по блокировке количества
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetQuantityFixedWhereClause()
        {
            // Same FLAGS shape as GetLockedWhereClause, using the start argument 4-1 and the
            // parameter QUANTITYFIXED.
            CustomWhereClause result = null;

            if (QuantityFixed.HasValue)
            {
                if (QuantityFixed.Value)
                {
                    result = new CustomWhereClause
                    {
                        // заблокировано
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "4-1", "1" })} = {DataProvider.SqlParameterSymbol}QUANTITYFIXED",
                        ParamsName = new[] { "QUANTITYFIXED" },
                        ParamsValue = new object[] { QuantityFixed }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "4-1", "1" })} = {DataProvider.SqlParameterSymbol}QUANTITYFIXED")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "QUANTITYFIXED" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по блокировке описания
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetDescriptionFixedWhereClause()
        {
            // Same FLAGS shape, using the start argument 5-1 and the parameter DESCRIPTIONFIXED.
            CustomWhereClause result = null;

            if (DescriptionFixed.HasValue)
            {
                if (DescriptionFixed.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "5-1", "1" })} = {DataProvider.SqlParameterSymbol}DESCRIPTIONFIXED",
                        ParamsName = new[] { "DESCRIPTIONFIXED" },
                        ParamsValue = new object[] { DescriptionFixed }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "5-1", "1" })} = {DataProvider.SqlParameterSymbol}DESCRIPTIONFIXED")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "DESCRIPTIONFIXED" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по блокировке длинного описания
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetLongTextFixedWhereClause()
        {
            // Same FLAGS shape, using the start argument 6-1 and the parameter LONGTEXTFIXED.
            CustomWhereClause result = null;

            if (LongTextFixed.HasValue)
            {
                if (LongTextFixed.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "6-1", "1" })} = {DataProvider.SqlParameterSymbol}LONGTEXTFIXED",
                        ParamsName = new[] { "LONGTEXTFIXED" },
                        ParamsValue = new object[] { LongTextFixed }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "6-1", "1" })} = {DataProvider.SqlParameterSymbol}LONGTEXTFIXED")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "LONGTEXTFIXED" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по защите от удаления
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetDeleteProtectionWhereClause()
        {
            // Same FLAGS shape, using the start argument 8-1 and the parameter DELETEPROTECTION.
            CustomWhereClause result = null;

            if (DeleteProtection.HasValue)
            {
                if (DeleteProtection.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "8-1", "1" })} = {DataProvider.SqlParameterSymbol}DELETEPROTECTION",
                        ParamsName = new[] { "DELETEPROTECTION" },
                        ParamsValue = new object[] { DeleteProtection }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "8-1", "1" })} = {DataProvider.SqlParameterSymbol}DELETEPROTECTION")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "DELETEPROTECTION" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "позиция расценки"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetPricingItemWhereClause()
        {
            // Same FLAGS shape, using the start argument 9-1 and the parameter PRICINGITEM.
            CustomWhereClause result = null;

            if (PricingItem.HasValue)
            {
                if (PricingItem.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "9-1", "1" })} = {DataProvider.SqlParameterSymbol}PRICINGITEM",
                        ParamsName = new[] { "PRICINGITEM" },
                        ParamsValue = new object[] { PricingItem }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "9-1", "1" })} = {DataProvider.SqlParameterSymbol}PRICINGITEM")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "PRICINGITEM" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "stlk/stkn 0 price ok"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetPrice0OkWhereClause()
        {
            // Same FLAGS shape, using the start argument 10-1 and the parameter PRICE0OK.
            CustomWhereClause result = null;

            if (Price0Ok.HasValue)
            {
                if (Price0Ok.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "10-1", "1" })} = {DataProvider.SqlParameterSymbol}PRICE0OK",
                        ParamsName = new[] { "PRICE0OK" },
                        ParamsValue = new object[] { Price0Ok }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "10-1", "1" })} = {DataProvider.SqlParameterSymbol}PRICE0OK")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "PRICE0OK" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "verbot AOflag"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetDisallowAOFlagWhereClause()
        {
            // Same FLAGS shape, using the start argument 12-1 and the parameter DISALLOWAOFLAG.
            CustomWhereClause result = null;

            if (DisallowAOFlag.HasValue)
            {
                if (DisallowAOFlag.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "12-1", "1" })} = {DataProvider.SqlParameterSymbol}DISALLOWAOFLAG",
                        ParamsName = new[] { "DISALLOWAOFLAG" },
                        ParamsValue = new object[] { DisallowAOFlag }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"({FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"{DataProvider.FormatFunction(FunctionOperatorType.Substring, new[] { "FLAGS", "12-1", "1" })} = {DataProvider.SqlParameterSymbol}DISALLOWAOFLAG")} OR " +
                            $"{DataProvider.FormatFunction(FunctionOperatorType.IsNull, new[] { "FLAGS" })})",
                        ParamsName = new[] { "DISALLOWAOFLAG" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "длинное производство"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsLongLeadItemWhereClause()
        {
            // Same shape as the GEPREIST filter, on the LANGLAUF column.
            CustomWhereClause result = null;

            if (IsLongLeadItem.HasValue)
            {
                if (IsLongLeadItem.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"LANGLAUF = {DataProvider.SqlParameterSymbol}LANGLAUF",
                        ParamsName = new[] { "LANGLAUF" },
                        ParamsValue = new object[] { IsLongLeadItem }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"LANGLAUF = {DataProvider.SqlParameterSymbol}LANGLAUF"),
                        ParamsName = new[] { "LANGLAUF" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "заблокированo"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsFixedWhereClause()
        {
            // Same shape as the GEPREIST filter, on the FIX column.
            CustomWhereClause result = null;

            if (IsFixed.HasValue)
            {
                if (IsFixed.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"FIX = {DataProvider.SqlParameterSymbol}FIX",
                        ParamsName = new[] { "FIX" },
                        ParamsValue = new object[] { IsFixed }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"FIX = {DataProvider.SqlParameterSymbol}FIX"),
                        ParamsName = new[] { "FIX" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "Отличающиеся количества"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetDifferingQuantitySourceWhereClause()
        {
            // Same shape as the GEPREIST filter, on the MENGEHERKUNFT column.
            CustomWhereClause result = null;

            if (DifferingQuantitySource.HasValue)
            {
                if (DifferingQuantitySource.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"MENGEHERKUNFT = {DataProvider.SqlParameterSymbol}MENGEHERKUNFT",
                        ParamsName = new[] { "MENGEHERKUNFT" },
                        ParamsValue = new object[] { DifferingQuantitySource }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"MENGEHERKUNFT = {DataProvider.SqlParameterSymbol}MENGEHERKUNFT"),
                        ParamsName = new[] { "MENGEHERKUNFT" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Фильтр по признаку "Свободные позиции"
        /// </summary>
        /// <returns></returns>
        public CustomWhereClause GetIsFreeItemWhereClause()
        {
            // Same shape as the GEPREIST filter, on the FREEITEM column.
            CustomWhereClause result = null;

            if (IsFreeItem.HasValue)
            {
                if (IsFreeItem.Value)
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = $"FREEITEM = {DataProvider.SqlParameterSymbol}FREEITEM",
                        ParamsName = new[] { "FREEITEM" },
                        ParamsValue = new object[] { IsFreeItem }
                    };
                }
                else
                {
                    result = new CustomWhereClause
                    {
                        WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, $"FREEITEM = {DataProvider.SqlParameterSymbol}FREEITEM"),
                        ParamsName = new[] { "FREEITEM" },
                        ParamsValue = new object[] { true }
                    };
                }
            }

            return result;
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// Starts from the base class copy and then sets the advanced filter members and
        /// QueryFilterID explicitly on the new instance.
        /// </summary>
        public override object Clone()
        {
            // The base result is cast with as, so it is used here as a FilterElement from this
            // point on.
            var result = base.Clone() as FilterElement;

            result.AdvancedWhere = AdvancedWhere;
            result.AdvancedFilterString = AdvancedFilterString;
            result.QueryFilterID = QueryFilterID;

            // WithGeneralLock is copied explicitly only while WithGeneralLockReadOnly is true;
            // otherwise the clone keeps whatever value the base copy gave it.
            if (WithGeneralLockReadOnly)
            {
                result.WithGeneralLock = WithGeneralLock;
            }

            return result;
        }

        /// <summary>
        /// Copies the filter state from source onto this instance. The base part is assigned first,
        /// then this class's own members are overwritten.
        /// </summary>
        public override void Assign(FilterQuery source)
        {
            // Running the base assignment first lets the explicit copies below take precedence for
            // any member that both touch.
            base.Assign(source);

            // Cast with as; the members below are read from src as a FilterElement.
            var src = source as FilterElement;

            IsDisabledAwareUserRights = src.IsDisabledAwareUserRights;

            // FilterMode, the advanced filter members and QueryFilterID are copied before the
            // filter properties.
            FilterMode = src.FilterMode;
            AdvancedFilterString = src.AdvancedFilterString;
            AdvancedWhere = src.AdvancedWhere;
            QueryFilterID = src.QueryFilterID;

            OwnEmpty = src.OwnEmpty;
            MasterStructureID = src.MasterStructureID;
            // MainProductGroup is assigned before ProductGroupID, so if the source has a non-null
            // ProductGroupID, that setter clears the MainProductGroup just copied and the group id
            // wins.
            MainProductGroup = src.MainProductGroup;
            ProductGroupID = src.ProductGroupID;
            HasScriptId = src.HasScriptId;
            IsPricedItem = src.IsPricedItem;
            IsHiddenInNavigator = src.IsHiddenInNavigator;
            IsServiceElement = src.IsServiceElement;
            IsExternalSupply = src.IsExternalSupply;
            Locked = src.Locked;
            WithGeneralLock = src.WithGeneralLock;
            SubDescription = src.SubDescription;
            ConfigurableProducts = src.ConfigurableProducts;
            IsPriceList = src.IsPriceList;
            WithMethods = src.WithMethods;
            GroupCharacteristics = src.GroupCharacteristics;
            IsRootOfConfigurator = src.IsRootOfConfigurator;
            // Description is copied last, through its setter, so it raises a notification like the
            // others.
            Description = src.Description;
        }

        /// <summary>
        /// Not a DataMember, so it is not serialized with the rest of the filter.
        /// </summary>
        public List<string> DirectSelectElements { get; set; }

        #endregion
        #region Навороченный фильтр
        /// <summary>
        /// Получение строки where для фильтра, значение которого предопределено.
        /// </summary>
        /// <returns></returns>
        public string GetQueryFilterWhereClause(ICustomQueriesRepository repCustomQueries)
        {
            // Uses a predefined query stored under QueryFilterID. Null is returned when there is
            // no id, when LoadByPrimaryKey gives no record (the ?. yields null), or when the
            // statement is empty or whitespace.
            if (QueryFilterID == null) return null;
            // The cast runs only after the null check above.
            var statement = repCustomQueries.LoadByPrimaryKey((Guid)QueryFilterID)?.Statement;
            if (string.IsNullOrWhiteSpace(statement)) return null;
            var whereStart = string.Empty;
            List<string> where = new List<string>();
            // With OwnEmpty set, the key is compared with a new GUID written into the text in
            // quotes, so no rows are expected, and the other Own* values are not checked.
            if (OwnEmpty)
            {
                where.Add(string.Format("_main.STAMM_BASE_ID = '{0}'", Guid.NewGuid()));
            }
            else
            {
                // Values here are written into the SQL text with string.Format instead of being
                // bound, and the result is a plain string with no parameter arrays. Example:
                // OwnBusinessField 3 gives "_main.BUSIFIELD = 3".
                if (OwnBusinessField != null)
                {
                    where.Add(string.Format("_main.BUSIFIELD = {0}", OwnBusinessField));
                }
                if (OwnDepartment != null)
                {
                    where.Add(string.Format("_main.DEPARTMENT = {0}", OwnDepartment));
                }
                if (OwnBusinessFieldOfProductGroup != null)
                {
                    where.Add(string.Format("_main.STAMM_PRODGRP_ID in (SELECT STAMM_PRODGRP_ID FROM STAMM_PRODGRP WHERE BUSIFIELD = {0})", OwnBusinessFieldOfProductGroup));
                }
            }
            // The parts are joined by " AND " and one more " AND" is appended so the IN test below
            // can follow; without restrictions whereStart stays empty.
            if (where.Count > 0)
            {
                whereStart = string.Join(" AND ", where.ToArray()) + " AND";
            }
            // The stored statement is pasted verbatim into an IN list, so it must select a single
            // column comparable with STAMM_BASE_ID. Example: OwnBusinessField 3 and OwnDepartment
            // 7 give "_main.BUSIFIELD = 3 AND _main.DEPARTMENT = 7 AND _main.STAMM_BASE_ID in
            // (statement)".
            return whereStart + " _main.STAMM_BASE_ID in (" + statement + ")";
        }
        #endregion
    }
}
