/*
 * Serves lists of system-code items by data group name from two maps the caller supplies, and also
 * builds item lists from enums and from fixed yes/no and true/false pairs. Most list properties
 * pass their own cache field to GetByGroupName or GetByGroupNameWithEmptyValue. These look the
 * group up only while that field is null, so a found list is kept and a missing group is looked up
 * again on the next access. The Dictionary* properties first read their list property and then
 * index it by code once. Enum-based lists are built on first access. Their display texts go
 * through the ITranslator when one was given, and otherwise show the raw names. Two static checks
 * ask the client service, resolved through the service locator, whether a data group has any codes
 * at all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using PrismCompatibility.ServiceLocator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses
{
    /// <summary>
    /// An instance keeps references to the two maps and fills its caches on demand, and it never
    /// clears a cache once it is set. After a group's list has been cached, replacing that map
    /// entry later has no effect on what the property returns.
    /// </summary>
    public class SysCodesDictionary
    {
        #region Variables
        /// <summary>
        /// Data group keys. The same strings index both maps. DatagrpBusifield and
        /// DatagrpProdgrpmain are also passed to GetSysCodesByDataGroup in the static existence
        /// checks. Several properties below use literal keys that have no constant here.
        /// </summary>
        public const string DatagrpWaehrung = "WAEHRUNG";
        public const string DatagrpSprachesys = "SPRACHESYS";
        public const string DatagrpTextbausteinart = "TEXTBAUSTEINART";
        public const string DatagrpProdgrp = "PRODGRP";
        public const string DatagrpFormatting = "FORMATIERUNG";
        public const string DatagrpFormatDate = "FORMATDATE";
        public const string DatagrpBusifield = "BUSIFIELD";
        public const string DatagrpProdgrpmain = "PRODGRPMAIN";
        public const string DatagrpMengeneinheit = "MENGENEINHEIT";
        public const string DatagrpMengeneinheit2 = "MENGENEINHEIT2";
        public const string DatagrpDocumentType = "DOCUMENTTYPE";
        public const string GroupEinstiegskomponenten = "EINSTIEGSKOMPONENTEN";
        public const string GESCHLECHT = "GESCHLECHT";
        public const string ANREDE = "ANREDE";
        /// <summary>
        /// CBFirma is the group copied into ListOfGroupCharacteristics, and CB_BASE is the group
        /// read by ListOfElementGroupCharacteristics.
        /// </summary>
        public const string CBFirma = "CB_FIRMA";
        public const string CB_BASE = "CB_BASE";
        public const string DataGroupUserAccessRole = "USER_ACCESSROLE";
        /// <summary>
        /// These texts serve as the translation keys and as the untranslated fallback texts in
        /// ListOfYesNo. The short forms become the ShortText of the same items.
        /// </summary>
        public const string TextYes = "Yes";
        public const string TextNo = "No";
        public const string ShortTextYes = "Y";
        public const string ShortTextNo = "N";
        /* 0000512: Additional System Code data groups for common tasks on the client side */
        public const int CodeYes = 1;
        /// <summary>
        /// The yes and true codes share the value 1, and the no and false codes share 0. A stored 1
        /// therefore matches the first item of both ListOfYesNo and ListOfTrueFalse.
        /// </summary>
        public const int CodeNo = 0;
        public const int CodeTrue = 1;
        public const int CodeFalse = 0;
        /// <summary>
        /// As with Yes/No, each of these strings is both the key passed to the translator and the
        /// text shown when no translator exists.
        /// </summary>
        public const string TextTrue = "True";
        public const string TextFalse = "False";
        public const string ShortTextTrue = "T";
        public const string ShortTextFalse = "F";
        /* 0000512: end */

        private readonly Dictionary<string, List<SysCodeItem>> _sysCodesDic;
        /// <summary>
        /// Only the WithEmptyValue properties read this map. All other lookups, including the
        /// indexer, read _sysCodesDic. Both fields hold the caller's dictionary objects rather than
        /// copies, so the lists handed out are the same list objects the caller holds.
        /// </summary>
        private readonly Dictionary<string, List<SysCodeItem>> _sysCodesDicWithEmptyValues;
        /// <summary>
        /// This is null when the three-argument constructor is used. Every generated text checks it
        /// and falls back to an enum name or a constant.
        /// </summary>
        private readonly ITranslator _translator;
        /// <summary>
        /// Only ListOfElementType reads this flag. When it is true, the Function and Variable
        /// element types are offered.
        /// </summary>
        private readonly bool _dynamicDocumentSet;

        /// <summary>
        /// Each list cache stays null until its group is found in a map, so it also tells the
        /// getter whether a lookup is still needed.
        /// </summary>
        private List<SysCodeItem> _listOfCompanyType;
        private List<SysCodeItem> _listOfCompanyTypeWithEmptyValue;
        /// <summary>
        /// Each dictionary cache is built once from its list cache. It stays null for as long as
        /// that list is null.
        /// </summary>
        private Dictionary<int, SysCodeItem> _dictionaryOfCompanyType;

        private List<SysCodeItem> _listOfCountry;
        private List<SysCodeItem> _listOfCountryWithEmptyValue;
        private Dictionary<int, SysCodeItem> _dictionaryOfCountry;

        private List<SysCodeItem> _listOfBusinessField;
        private List<SysCodeItem> _listOfBusinessFieldWithEmptyValue;

        private List<SysCodeItem> _listOfSalesRegion;
        private List<SysCodeItem> _listOfSalesRegionWithEmptyValue;

        private List<SysCodeItem> _listOfCustomerPriceGroup;
        private List<SysCodeItem> _listOfCustomerPriceGroupWithEmptyValue;

        private List<SysCodeItem> _listOfCurrency;
        private List<SysCodeItem> _listOfCurrencyWithEmptyValue;

        private List<SysCodeItem> _listOfPostOfficeBoxDescription;
        private List<SysCodeItem> _listOfPostOfficeBoxDescriptionWithEmptyValue;

        private List<SysCodeItem> _listOfTermOfDelivery;
        private List<SysCodeItem> _listOfTermOfDeliveryWithEmptyValue;

        private List<SysCodeItem> _listOfTypeOfShipment;
        private List<SysCodeItem> _listOfTypeOfShipmentWithEmptyValue;

        private List<SysCodeItem> _listOfTermOfPayment;
        private List<SysCodeItem> _listOfTermOfPaymentWithEmptyValue;

        private List<SysCodeItem> _listOfIncoTerms;
        private List<SysCodeItem> _listOfIncoTermsWithEmptyValue;

        private List<SysCodeItem> _listOfRegion;
        private List<SysCodeItem> _listOfRegionWithEmptyValue;

        private List<SysCodeItem> _listOfLanguageSys;
        private List<SysCodeItem> _listOfLanguageSysWithEmptyValue;

        private List<SysCodeItem> _listOfLanguageInterface;

        /// <summary>
        /// This holds a new ObservableCollection filled from the CB_FIRMA list, not the list
        /// itself. Adding to or removing from it leaves the map's list unchanged.
        /// </summary>
        private ObservableCollection<SysCodeItem> _listOfGroupCharacteristics;

        private List<SysCodeItem> _listOfGender;
        private List<SysCodeItem> _listOfGenderWithEmptyValue;

        private List<SysCodeItem> _listOfPersonType;
        private List<SysCodeItem> _listOfPersonTypeWithEmptyValue;

        private List<SysCodeItem> _listOfMainProductGroup;
        private List<SysCodeItem> _listOfMainProductGroupWithEmptyValue;

        private List<SysCodeItem> _listOfProductGroup;

        private List<SysCodeItem> _listOfElementGroups;
        private List<SysCodeItem> _listOfElementGroupsWithEmptyValue;

        private List<SysCodeItem> _listOfTypeOfProcurement;
        private List<SysCodeItem> _listOfTypeOfProcurementWithEmptyValue;

        private List<SysCodeItem> _listOfTechnicalArea;
        private List<SysCodeItem> _listOfTechnicalAreaWithEmptyValue;

        private List<SysCodeItem> _listOfUnit;
        private List<SysCodeItem> _listOfUnitWithEmptyValue;

        private List<SysCodeItem> _listOfUnit2;
        private List<SysCodeItem> _listOfUnit2WithEmptyValue;

        private List<SysCodeItem> _listOfDepartment;
        private List<SysCodeItem> _listOfDepartmentWithEmptyValue;

        private List<SysCodeItem> _listOfProductPriceGroup;
        private List<SysCodeItem> _listOfProductPriceGroupWithEmptyValue;

        private List<SysCodeItem> _listOfPriceFamily;
        private List<SysCodeItem> _listOfPriceFamilyWithEmptyValue;

        private List<SysCodeItem> _listOfCostGroup;
        private List<SysCodeItem> _listOfCostGroupWithEmptyValue;

        private List<SysCodeItem> _listOfElementGroupCharacteristics;

        private List<SysCodeItem> _listOfDocumentType;
        /* 0000512: Additional System Code data groups for common tasks on the client side */
        private List<SysCodeItem> _listOfCompanyRole;
        private List<SysCodeItem> _listOfCompanyRoleWithEmptyValue;
        private Dictionary<int, SysCodeItem> _dictionaryOfCompanyRole;

        private List<SysCodeItem> _listOfSfPriority;

        private List<SysCodeItem> _listOfSfPhase;

        private List<SysCodeItem> _listOfSfProjectExit;

        private List<SysCodeItem> _listOfPersonalPosition;
        private List<SysCodeItem> _listOfPersonalPositionWithEmptyValue;
        private Dictionary<int, SysCodeItem> _dictionaryOfPersonalPosition;

        private List<SysCodeItem> _listOfCompetitor;

        private Dictionary<int, SysCodeItem> _dictionaryOfCompanyUserField;
        private List<SysCodeItem> _listOfCompanyUserField;

        private Dictionary<int, SysCodeItem> _dictionaryOfPersonUserField;
        private List<SysCodeItem> _listOfPersonUserField;

        private List<SysCodeItem> _listOfIncoCountry;
        private List<SysCodeItem> _listOfIncoCountryWithEmptyValue;

        private List<SysCodeItem> _listOfIncoLocation;
        private List<SysCodeItem> _listOfIncoLocationWithEmptyValue;

        private List<SysCodeItem> _listOfIncoToLocation;
        private List<SysCodeItem> _listOfIncoToLocationWithEmptyValue;

        /// <summary>
        /// These caches and the ones below are built from enums or fixed values on first access.
        /// They never touch the two maps.
        /// </summary>
        private List<SysCodeItem> _listOfHorizontalAlignment;
        private List<SysCodeItem> _listOfColumnFixedStyle;
        private List<SysCodeItem> _listOfAttributeType;

        private List<SysCodeItem> _listOfElementType;

        private List<SysCodeItem> _listOfConstructionType;

        private List<SysCodeItem> _listOfTrueFalse;

        private List<SysCodeItem> _listOfYesNo;

        private List<SysCodeItem> _listOfMasterStructureType;

        private List<SysCodeItem> _listOfMasterStructureTypeRoot;

        private List<SysCodeItem> _listOfRelevanceType;

        private List<SysCodeItem> _listOfCalculationDataTable;

        private List<SysCodeItem> _listOfCustomDefinitionTable;

        private List<SysCodeItem> _listOfCustomDefinitionFieldDataType;

        private List<SysCodeItem> _listOfCalculationDataColumnDataType;

        private List<SysCodeItem> _listOfBasicPriceEditable;

        private List<SysCodeItem> _listOfMapDataProvider;
        #endregion

        /// <summary>
        /// With this constructor no translator is stored, so every generated text keeps its
        /// untranslated name.
        /// </summary>
        public SysCodesDictionary(Dictionary<string, List<SysCodeItem>> sysCodesDic, Dictionary<string, List<SysCodeItem>> sysCodesDicWithEmptyValues, bool dynamicDocumentSet)
        {
            _sysCodesDic = sysCodesDic;
            _sysCodesDicWithEmptyValues = sysCodesDicWithEmptyValues;
            _dynamicDocumentSet = dynamicDocumentSet;
        }

        /// <summary>
        /// This constructor stores the translator, and every generated list asks it for display
        /// texts.
        /// </summary>
        public SysCodesDictionary(Dictionary<string, List<SysCodeItem>> sysCodesDic, Dictionary<string, List<SysCodeItem>> sysCodesDicWithEmptyValue, ITranslator translator, bool dynamicDocumentSet)
        {
            _sysCodesDic = sysCodesDic;
            _sysCodesDicWithEmptyValues = sysCodesDicWithEmptyValue;
            _translator = translator;
            _dynamicDocumentSet = dynamicDocumentSet;
        }

        /// <summary>
        /// This exposes the same dictionary object, not a copy, through the non-generic IDictionary
        /// interface.
        /// </summary>
        public IDictionary InnerDictionary => _sysCodesDic;

        public IDictionary InnerDictionaryWithEmptyValues => _sysCodesDicWithEmptyValues;

        /// <summary>
        /// The lookup runs only when the passed cache is null. When the group is absent,
        /// TryGetValue sets value to null, so the caller stores null and will look up again on the
        /// next access. Example: if "REGION" is missing, every read of ListOfRegionWithEmptyValue
        /// repeats the lookup and returns null.
        /// </summary>
        private List<SysCodeItem> GetByGroupNameWithEmptyValue(string groupName, List<SysCodeItem> value)
        {
            if (value == null)
            {
                _sysCodesDicWithEmptyValues.TryGetValue(groupName, out value);
            }
            return value;
        }

        /// <summary>
        /// This is the same caching rule as above, but against _sysCodesDic. The indexer passes a
        /// fresh null on every call, so it always looks the group up and caches nothing.
        /// </summary>
        private List<SysCodeItem> GetByGroupName(string groupName, List<SysCodeItem> value)
        {
            if (value == null)
            {
                _sysCodesDic.TryGetValue(groupName, out value);
            }
            return value;
        }

        /// <summary>
        /// This reads group "FIRMAART". DictionaryOfCompanyType builds its lookup from this list.
        /// </summary>
        public List<SysCodeItem> ListOfCompanyType
        {
            get
            {
                _listOfCompanyType = GetByGroupName("FIRMAART", _listOfCompanyType);

                return _listOfCompanyType;
            }
        }

        public List<SysCodeItem> ListOfCompanyTypeWithEmptyValue
        {
            get
            {
                // This is the same key read from the second map. It has its own cache, so the two
                // variants never share a list object.
                _listOfCompanyTypeWithEmptyValue = GetByGroupNameWithEmptyValue("FIRMAART", _listOfCompanyTypeWithEmptyValue);

                return _listOfCompanyTypeWithEmptyValue;
            }
        }

        /// <summary>
        /// ToDictionary needs every item to have a code and every code to be unique. A null code
        /// throws when Code.Value is read, and a repeated code throws on the duplicate key.
        /// Example: codes 1, 2 and 5 give the keys 1, 2 and 5.
        /// </summary>
        public Dictionary<int, SysCodeItem> DictionaryOfCompanyType
        {
            get
            {
                var list = ListOfCompanyType;
                // Reading ListOfCompanyType first also fills its cache. Once built, the dictionary
                // is not rebuilt, so items added to the list later are missing from it.
                if (list != null && _dictionaryOfCompanyType == null)
                {
                    _dictionaryOfCompanyType = list.ToDictionary(x => x.Code.Value, y => y);
                }

                return _dictionaryOfCompanyType;
            }
        }

        /// <summary>
        /// This reads group "LAND", which is also the source for DictionaryOfCountry.
        /// </summary>
        public List<SysCodeItem> ListOfCountry
        {
            get
            {
                _listOfCountry = GetByGroupName("LAND", _listOfCountry);
                return _listOfCountry;
            }
        }

        public List<SysCodeItem> ListOfCountryWithEmptyValue
        {
            get
            {
                _listOfCountryWithEmptyValue = GetByGroupNameWithEmptyValue("LAND", _listOfCountryWithEmptyValue);

                return _listOfCountryWithEmptyValue;
            }
        }

        public Dictionary<int, SysCodeItem> DictionaryOfCountry
        {
            get
            {
                var list = ListOfCountry;
                if (list != null && _dictionaryOfCountry == null)
                {
                    // For SysCodes, list items are ordered by code and no duplicated items.
                    // In this case, it was found out that they were some dublicates!
                    // To make dictionary work properly, we need to make sure that there are no duplicated items.
                    var dictionary = new Dictionary<int, SysCodeItem>();
                    // Items without a code are skipped, and for a repeated code the first item in
                    // list order is kept. Example: items (3,"A"), (3,"B") and (no code) give a
                    // dictionary with the single entry 3 → "A".
                    foreach (var item in list)
                    {
                        if (item.Code.HasValue)
                        {
                            if (!dictionary.ContainsKey(item.Code.Value))
                            {
                                dictionary.Add(item.Code.Value, item);
                            }
                        }
                    }
                    // The result is cached only when the list exists. A missing "LAND" group
                    // leaves this null, so the build is tried again on the next read.
                    _dictionaryOfCountry = dictionary;
                }

                return _dictionaryOfCountry;
            }
        }

        public List<SysCodeItem> ListOfBusinessField
        {
            get
            {
                _listOfBusinessField = GetByGroupName(DatagrpBusifield, _listOfBusinessField);

                return _listOfBusinessField;
            }
        }

        /// <summary>
        /// This returns true only when the client service reports at least one BUSIFIELD code. When
        /// a product group list is given, at least one of its items must also have a BusinessField
        /// set.
        /// </summary>
        public static bool IsBusinessFieldExists(IList<ProductGroupItem> pgList)
        {
            // When the locator returns no client instance, the null-conditional chain yields null.
            // The lifted comparison null > 0 is then false, so both return paths give false.
            var sysCodesDataGroup =
                ServiceLocator.Current
                .GetInstance<IProjectAndConfigurationClientBase>()?
                .GetSysCodesByDataGroup(DatagrpBusifield);
            // An empty list makes Any false, so the result is false even when codes exist. Only a
            // null list skips the product group condition.
            if (pgList != null)
            {
                return
                    sysCodesDataGroup?.Count > 0
                    && pgList.Any(x => x.BusinessField != null);
            }
            // With no list given, only the existence of codes is checked. For example, three
            // BUSIFIELD codes give true.
            return sysCodesDataGroup?.Count > 0;
        }

        public List<SysCodeItem> ListOfBusinessFieldWithEmptyValue
        {
            get
            {
                _listOfBusinessFieldWithEmptyValue = GetByGroupNameWithEmptyValue(DatagrpBusifield, _listOfBusinessFieldWithEmptyValue);

                return _listOfBusinessFieldWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads group "VERTRBER". Like most groups here, it has a plain and a WithEmptyValue
        /// variant that are cached independently.
        /// </summary>
        public List<SysCodeItem> ListOfSalesRegion
        {
            get
            {
                _listOfSalesRegion = GetByGroupName("VERTRBER", _listOfSalesRegion);

                return _listOfSalesRegion;
            }

        }

        public List<SysCodeItem> ListOfSalesRegionWithEmptyValue
        {
            get
            {
                _listOfSalesRegionWithEmptyValue = GetByGroupNameWithEmptyValue("VERTRBER", _listOfSalesRegionWithEmptyValue);

                return _listOfSalesRegionWithEmptyValue;
            }

        }

        /// <summary>
        /// This reads group "KUNDPRGRP" from _sysCodesDic.
        /// </summary>
        public List<SysCodeItem> ListOfCustomerPriceGroup
        {
            get
            {
                _listOfCustomerPriceGroup = GetByGroupName("KUNDPRGRP", _listOfCustomerPriceGroup);

                return _listOfCustomerPriceGroup;
            }
        }

        public List<SysCodeItem> ListOfCustomerPriceGroupWithEmptyValue
        {
            get
            {
                _listOfCustomerPriceGroupWithEmptyValue = GetByGroupNameWithEmptyValue("KUNDPRGRP", _listOfCustomerPriceGroupWithEmptyValue);

                return _listOfCustomerPriceGroupWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads the group named by DatagrpWaehrung, the same key the WithEmptyValue variant
        /// below uses on the other map.
        /// </summary>
        public List<SysCodeItem> ListOfCurrency
        {
            get
            {
                _listOfCurrency = GetByGroupName(DatagrpWaehrung, _listOfCurrency);

                return _listOfCurrency;
            }
        }

        public List<SysCodeItem> ListOfCurrencyWithEmptyValue
        {
            get
            {
                _listOfCurrencyWithEmptyValue = GetByGroupNameWithEmptyValue(DatagrpWaehrung, _listOfCurrencyWithEmptyValue);

                return _listOfCurrencyWithEmptyValue;
            }
        }

        public List<SysCodeItem> ListOfPostOfficeBoxDescription
        {
            get
            {
                _listOfPostOfficeBoxDescription = GetByGroupName("POBOXTXT", _listOfPostOfficeBoxDescription);

                return _listOfPostOfficeBoxDescription;
            }
        }

        public List<SysCodeItem> ListOfPostOfficeBoxDescriptionWithEmptyValue
        {
            get
            {
                _listOfPostOfficeBoxDescriptionWithEmptyValue = GetByGroupNameWithEmptyValue("POBOXTXT", _listOfPostOfficeBoxDescriptionWithEmptyValue);

                return _listOfPostOfficeBoxDescriptionWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads group "LIEFERBEDINGUNG". A missing group keeps returning null and is retried
        /// on each access.
        /// </summary>
        public List<SysCodeItem> ListOfTermOfDelivery
        {
            get
            {
                _listOfTermOfDelivery = GetByGroupName("LIEFERBEDINGUNG", _listOfTermOfDelivery);
                return _listOfTermOfDelivery;
            }
        }

        public List<SysCodeItem> ListOfTermOfDeliveryWithEmptyValue
        {
            get
            {
                _listOfTermOfDeliveryWithEmptyValue = GetByGroupNameWithEmptyValue("LIEFERBEDINGUNG", _listOfTermOfDeliveryWithEmptyValue);

                return _listOfTermOfDeliveryWithEmptyValue;
            }
        }

        public List<SysCodeItem> ListOfTypeOfShipment
        {
            get
            {
                _listOfTypeOfShipment = GetByGroupName("VERSANDART", _listOfTypeOfShipment);

                return _listOfTypeOfShipment;
            }
        }

        public List<SysCodeItem> ListOfTypeOfShipmentWithEmptyValue
        {
            get
            {
                _listOfTypeOfShipmentWithEmptyValue = GetByGroupNameWithEmptyValue("VERSANDART", _listOfTypeOfShipmentWithEmptyValue);

                return _listOfTypeOfShipmentWithEmptyValue;
            }
        }

        public List<SysCodeItem> ListOfTermOfPayment
        {
            get
            {
                _listOfTermOfPayment = GetByGroupName("ZAHLUNGSBEDINGUNG", _listOfTermOfPayment);

                return _listOfTermOfPayment;
            }
        }

        public List<SysCodeItem> ListOfTermOfPaymentWithEmptyValue
        {
            get
            {
                _listOfTermOfPaymentWithEmptyValue = GetByGroupNameWithEmptyValue("ZAHLUNGSBEDINGUNG", _listOfTermOfPaymentWithEmptyValue);

                return _listOfTermOfPaymentWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads group "INCOTERMS". The related INCOCTRY, INCOTLOC and INCOTOLOC groups have
        /// their own properties further down.
        /// </summary>
        public List<SysCodeItem> ListOfIncoTerms
        {
            get
            {
                _listOfIncoTerms = GetByGroupName("INCOTERMS", _listOfIncoTerms);

                return _listOfIncoTerms;
            }
        }

        public List<SysCodeItem> ListOfIncoTermsWithEmptyValue
        {
            get
            {
                _listOfIncoTermsWithEmptyValue = GetByGroupNameWithEmptyValue("INCOTERMS", _listOfIncoTermsWithEmptyValue);

                return _listOfIncoTermsWithEmptyValue;
            }
        }

        public List<SysCodeItem> ListOfRegion
        {
            get
            {
                _listOfRegion = GetByGroupName("REGION", _listOfRegion);

                return _listOfRegion;
            }
        }

        public List<SysCodeItem> ListOfRegionWithEmptyValue
        {
            get
            {
                _listOfRegionWithEmptyValue = GetByGroupNameWithEmptyValue("REGION", _listOfRegionWithEmptyValue);

                return _listOfRegionWithEmptyValue;
            }
        }

        /// <summary>
        /// Each access returns a new list. GetByGroupName hands back the cached list, and ToList
        /// copies it again before the cache is replaced with that copy. Callers therefore never
        /// receive the list held in _sysCodesDic.
        /// </summary>
        public List<SysCodeItem> ListOfLanguageSys
        {
            get
            {
                // Because of the copy, the removal below changes only this class's list. The map
                // entry keeps its "*" item, which the indexer still returns.
                _listOfLanguageSys = GetByGroupName(DatagrpSprachesys, _listOfLanguageSys).ToList();
                // The first item whose ShortText is "*" is removed, and only that one. A second
                // "*" item would stay. Example: "DE", "*", "EN" becomes "DE", "EN".
                var itemWithStarAsShortText = _listOfLanguageSys.FirstOrDefault(x => x.ShortText == "*");
                if (itemWithStarAsShortText != null)
                {
                    _listOfLanguageSys.Remove(itemWithStarAsShortText);
                }
                return _listOfLanguageSys;
            }
        }

        /// <summary>
        /// No copy is made here, so removing the "*" item changes the very list stored in
        /// _sysCodesDicWithEmptyValues. InnerDictionaryWithEmptyValues no longer contains it after
        /// the first read.
        /// </summary>
        public List<SysCodeItem> ListOfLanguageSysWithEmptyValue
        {
            get
            {
                _listOfLanguageSysWithEmptyValue = GetByGroupNameWithEmptyValue(DatagrpSprachesys, _listOfLanguageSysWithEmptyValue);
                // After the first removal, later reads find no "*" item and return the cached list
                // unchanged.
                var itemWithStarAsShortText = _listOfLanguageSysWithEmptyValue.FirstOrDefault(x => x.ShortText == "*");
                if (itemWithStarAsShortText != null)
                {
                    _listOfLanguageSysWithEmptyValue.Remove(itemWithStarAsShortText);
                }
                return _listOfLanguageSysWithEmptyValue;
            }

        }

        /// <summary>
        /// This reads group "SPRACHE_IF". There is no WithEmptyValue variant and no "*" filtering
        /// for it.
        /// </summary>
        public List<SysCodeItem> ListOfLanguageInterface
        {
            get
            {
                _listOfLanguageInterface = GetByGroupName("SPRACHE_IF", _listOfLanguageInterface);

                return _listOfLanguageInterface;
            }
        }

        /// <summary>
        /// This builds an ObservableCollection from the CBFirma group once. Later changes to the
        /// collection do not reach the map's list, and the reverse holds as well.
        /// </summary>
        public ObservableCollection<SysCodeItem> ListOfGroupCharacteristics
        {
            get
            {
                if (_listOfGroupCharacteristics == null)
                {
                    // When CB_FIRMA is absent the field stays null, so this property returns null
                    // and the lookup is retried on the next read.
                    if (_sysCodesDic.TryGetValue(CBFirma, out List<SysCodeItem> icol))
                    {
                        _listOfGroupCharacteristics = new ObservableCollection<SysCodeItem>(icol);
                    }
                }
                return _listOfGroupCharacteristics;
            }
        }

        /// <summary>
        /// This reads the group named by the GESCHLECHT constant.
        /// </summary>
        public List<SysCodeItem> ListOfGender
        {
            get
            {
                _listOfGender = GetByGroupName(GESCHLECHT, _listOfGender);

                return _listOfGender;
            }

        }

        public List<SysCodeItem> ListOfGenderWithEmptyValue
        {
            get
            {
                _listOfGenderWithEmptyValue = GetByGroupNameWithEmptyValue(GESCHLECHT, _listOfGenderWithEmptyValue);

                return _listOfGenderWithEmptyValue;
            }

        }

        /// <summary>
        /// This reads group "PERSONTYPE" from _sysCodesDic.
        /// </summary>
        public List<SysCodeItem> ListOfPersonType
        {
            get
            {
                _listOfPersonType = GetByGroupName("PERSONTYPE", _listOfPersonType);

                return _listOfPersonType;
            }

        }

        public List<SysCodeItem> ListOfPersonTypeWithEmptyValue
        {
            get
            {
                _listOfPersonTypeWithEmptyValue = GetByGroupNameWithEmptyValue("PERSONTYPE", _listOfPersonTypeWithEmptyValue);

                return _listOfPersonTypeWithEmptyValue;
            }

        }

        /// <summary>
        /// This reads the group named by DatagrpProdgrpmain, the same key IsMainProductGroupExists
        /// asks the client service about.
        /// </summary>
        public List<SysCodeItem> ListOfMainProductGroup
        {
            get
            {
                _listOfMainProductGroup = GetByGroupName(DatagrpProdgrpmain, _listOfMainProductGroup);

                return _listOfMainProductGroup;
            }
        }

        public List<SysCodeItem> ListOfMainProductGroupWithEmptyValue
        {
            get
            {
                _listOfMainProductGroupWithEmptyValue = GetByGroupNameWithEmptyValue(DatagrpProdgrpmain, _listOfMainProductGroupWithEmptyValue);

                return _listOfMainProductGroupWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads the group named by DatagrpProdgrp. Unlike most groups, it has no
        /// WithEmptyValue counterpart in this class.
        /// </summary>
        public List<SysCodeItem> ListOfProductGroup
        {
            get
            {
                _listOfProductGroup = GetByGroupName(DatagrpProdgrp, _listOfProductGroup);

                return _listOfProductGroup;
            }
        }

        /// <summary>
        /// This reads group "MATART".
        /// </summary>
        public List<SysCodeItem> ListOfElementGroups
        {
            get
            {
                _listOfElementGroups = GetByGroupName("MATART", _listOfElementGroups);

                return _listOfElementGroups;
            }
        }

        public List<SysCodeItem> ListOfElementGroupsWithEmptyValue
        {
            get
            {
                _listOfElementGroupsWithEmptyValue = GetByGroupNameWithEmptyValue("MATART", _listOfElementGroupsWithEmptyValue);

                return _listOfElementGroupsWithEmptyValue;
            }
        }
        /// <summary>
        /// This reads group "BESCHART".
        /// </summary>
        public List<SysCodeItem> ListOfTypeOfProcurement
        {
            get
            {
                _listOfTypeOfProcurement = GetByGroupName("BESCHART", _listOfTypeOfProcurement);

                return _listOfTypeOfProcurement;
            }

        }
        public List<SysCodeItem> ListOfTypeOfProcurementWithEmptyValue
        {
            get
            {
                _listOfTypeOfProcurementWithEmptyValue = GetByGroupNameWithEmptyValue("BESCHART", _listOfTypeOfProcurementWithEmptyValue);

                return _listOfTypeOfProcurementWithEmptyValue;
            }

        }

        /// <summary>
        /// This reads group "SACHBER".
        /// </summary>
        public List<SysCodeItem> ListOfTechnicalArea
        {
            get
            {
                _listOfTechnicalArea = GetByGroupName("SACHBER", _listOfTechnicalArea);

                return _listOfTechnicalArea;
            }
        }

        public List<SysCodeItem> ListOfTechnicalAreaWithEmptyValue
        {
            get
            {
                _listOfTechnicalAreaWithEmptyValue = GetByGroupNameWithEmptyValue("SACHBER", _listOfTechnicalAreaWithEmptyValue);

                return _listOfTechnicalAreaWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads the group named by DatagrpMengeneinheit. ListOfUnit2 reads the separate
        /// DatagrpMengeneinheit2 group.
        /// </summary>
        public List<SysCodeItem> ListOfUnit
        {
            get
            {
                _listOfUnit = GetByGroupName(DatagrpMengeneinheit, _listOfUnit);

                return _listOfUnit;
            }
        }

        public List<SysCodeItem> ListOfUnitWithEmptyValue
        {
            get
            {
                _listOfUnitWithEmptyValue = GetByGroupNameWithEmptyValue(DatagrpMengeneinheit, _listOfUnitWithEmptyValue);

                return _listOfUnitWithEmptyValue;
            }
        }

        public List<SysCodeItem> ListOfUnit2
        {
            get
            {
                _listOfUnit2 = GetByGroupName(DatagrpMengeneinheit2, _listOfUnit2);

                return _listOfUnit2;
            }
        }

        public List<SysCodeItem> ListOfUnit2WithEmptyValue
        {
            get
            {
                _listOfUnit2WithEmptyValue = GetByGroupNameWithEmptyValue(DatagrpMengeneinheit2, _listOfUnit2WithEmptyValue);

                return _listOfUnit2WithEmptyValue;
            }
        }

        /// <summary>
        /// This reads group "DEPARTMENT".
        /// </summary>
        public List<SysCodeItem> ListOfDepartment
        {
            get
            {
                _listOfDepartment = GetByGroupName("DEPARTMENT", _listOfDepartment);

                return _listOfDepartment;
            }
        }

        public List<SysCodeItem> ListOfDepartmentWithEmptyValue
        {
            get
            {
                _listOfDepartmentWithEmptyValue = GetByGroupNameWithEmptyValue("DEPARTMENT", _listOfDepartmentWithEmptyValue);

                return _listOfDepartmentWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads group "PRODPRGRP".
        /// </summary>
        public List<SysCodeItem> ListOfProductPriceGroup
        {
            get
            {
                _listOfProductPriceGroup = GetByGroupName("PRODPRGRP", _listOfProductPriceGroup);

                return _listOfProductPriceGroup;
            }
        }

        public List<SysCodeItem> ListOfProductPriceGroupWithEmptyValue
        {
            get
            {
                _listOfProductPriceGroupWithEmptyValue = GetByGroupNameWithEmptyValue("PRODPRGRP", _listOfProductPriceGroupWithEmptyValue);

                return _listOfProductPriceGroupWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads group "PRICEFAMILY".
        /// </summary>
        public List<SysCodeItem> ListOfPriceFamily
        {
            get
            {
                _listOfPriceFamily = GetByGroupName("PRICEFAMILY", _listOfPriceFamily);

                return _listOfPriceFamily;
            }
        }

        public List<SysCodeItem> ListOfPriceFamilyWithEmptyValue
        {
            get
            {
                _listOfPriceFamilyWithEmptyValue = GetByGroupNameWithEmptyValue("PRICEFAMILY", _listOfPriceFamilyWithEmptyValue);

                return _listOfPriceFamilyWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads group "KSTGRP".
        /// </summary>
        public List<SysCodeItem> ListOfCostGroup
        {
            get
            {
                _listOfCostGroup = GetByGroupName("KSTGRP", _listOfCostGroup);

                return _listOfCostGroup;
            }
        }

        public List<SysCodeItem> ListOfCostGroupWithEmptyValue
        {
            get
            {
                _listOfCostGroupWithEmptyValue = GetByGroupNameWithEmptyValue("KSTGRP", _listOfCostGroupWithEmptyValue);

                return _listOfCostGroupWithEmptyValue;
            }
        }

        /// <summary>
        /// This reads the group named by CB_BASE as a plain list, unlike
        /// ListOfGroupCharacteristics, which wraps CBFirma in an ObservableCollection.
        /// </summary>
        public List<SysCodeItem> ListOfElementGroupCharacteristics
        {
            get
            {
                _listOfElementGroupCharacteristics = GetByGroupName(CB_BASE, _listOfElementGroupCharacteristics);

                return _listOfElementGroupCharacteristics;
            }
        }

        /// <summary>
        /// This reads the group named by DatagrpTextbausteinart.
        /// </summary>
        public List<SysCodeItem> ListOfDocumentType
        {
            get
            {
                _listOfDocumentType = GetByGroupName(DatagrpTextbausteinart, _listOfDocumentType);

                return _listOfDocumentType;
            }
        }

        /* 0000512: Additional System Code data groups for common tasks on the client side */
        public List<SysCodeItem> ListOfCompanyRole
        {
            // This reads group "FIRMAROLLE". DictionaryOfCompanyRole is built from this list.
            get
            {
                _listOfCompanyRole = GetByGroupName("FIRMAROLLE", _listOfCompanyRole);

                return _listOfCompanyRole;
            }
        }

        public List<SysCodeItem> ListOfCompanyRoleWithEmptyValue
        {
            get
            {
                _listOfCompanyRoleWithEmptyValue = GetByGroupNameWithEmptyValue("FIRMAROLLE", _listOfCompanyRoleWithEmptyValue);

                return _listOfCompanyRoleWithEmptyValue;
            }
        }

        /// <summary>
        /// This has the same rules as DictionaryOfCompanyType: every item needs a code and codes
        /// must be unique, or ToDictionary throws. The dictionary is built once and then kept.
        /// </summary>
        public Dictionary<int, SysCodeItem> DictionaryOfCompanyRole
        {
            get
            {
                var list = ListOfCompanyRole;
                if (list != null && _dictionaryOfCompanyRole == null)
                {
                    _dictionaryOfCompanyRole = list.ToDictionary(x => x.Code.Value, y => y);
                }

                return _dictionaryOfCompanyRole;
            }
        }

        /// <summary>
        /// The three SF groups ("SF_PRIORITY", "SF_PHASE", "SF_PROJECTEXIT") have plain variants
        /// only.
        /// </summary>
        public List<SysCodeItem> ListOfSfPriority
        {
            get
            {
                _listOfSfPriority = GetByGroupName("SF_PRIORITY", _listOfSfPriority);
                return _listOfSfPriority;
            }
        }

        public List<SysCodeItem> ListOfSfPhase
        {
            get
            {
                _listOfSfPhase = GetByGroupName("SF_PHASE", _listOfSfPhase);

                return _listOfSfPhase;
            }
        }

        public List<SysCodeItem> ListOfSfProjectExit
        {
            get
            {
                _listOfSfProjectExit = GetByGroupName("SF_PROJECTEXIT", _listOfSfProjectExit);

                return _listOfSfProjectExit;
            }
        }

        /// <summary>
        /// This reads group "PERSFUNC". DictionaryOfPersonalPosition indexes this list.
        /// </summary>
        public List<SysCodeItem> ListOfPersonalPosition
        {
            get
            {
                _listOfPersonalPosition = GetByGroupName("PERSFUNC", _listOfPersonalPosition);

                return _listOfPersonalPosition;
            }
        }

        public List<SysCodeItem> ListOfPersonalPositionWithEmptyValue
        {
            get
            {
                _listOfPersonalPositionWithEmptyValue = GetByGroupNameWithEmptyValue("PERSFUNC", _listOfPersonalPositionWithEmptyValue);

                return _listOfPersonalPositionWithEmptyValue;
            }

        }

        /// <summary>
        /// This is built once by ToDictionary, so a missing code or a repeated code in "PERSFUNC"
        /// throws on first access.
        /// </summary>
        public Dictionary<int, SysCodeItem> DictionaryOfPersonalPosition
        {
            get
            {
                var list = ListOfPersonalPosition;
                if (list != null && _dictionaryOfPersonalPosition == null)
                {
                    _dictionaryOfPersonalPosition = list.ToDictionary(x => x.Code.Value, y => y);
                }

                return _dictionaryOfPersonalPosition;
            }
        }

        /// <summary>
        /// This reads group "COMPETITOR".
        /// </summary>
        public List<SysCodeItem> ListOfCompetitor
        {
            get
            {
                _listOfCompetitor = GetByGroupName("COMPETITOR", _listOfCompetitor);

                return _listOfCompetitor;
            }
        }

        /// <summary>
        /// This reads ListOfCompanyUserField first, which also fills that cache. ToDictionary then
        /// needs unique, non-null codes.
        /// </summary>
        public Dictionary<int, SysCodeItem> DictionaryOfCompanyUserField
        {
            get
            {
                var list = ListOfCompanyUserField;
                if (list != null && _dictionaryOfCompanyUserField == null)
                {
                    _dictionaryOfCompanyUserField = list.ToDictionary(x => x.Code.Value, y => y);
                }

                return _dictionaryOfCompanyUserField;
            }
        }

        public List<SysCodeItem> ListOfCompanyUserField
        {
            get
            {
                _listOfCompanyUserField = GetByGroupName("BENUTZERFELD_F", _listOfCompanyUserField);

                return _listOfCompanyUserField;
            }
        }

        /// <summary>
        /// This works like DictionaryOfCompanyUserField, but over the "BENUTZERFELD_K" group.
        /// </summary>
        public Dictionary<int, SysCodeItem> DictionaryOfPersonUserField
        {
            get
            {
                var list = ListOfPersonUserField;
                if (list != null && _dictionaryOfPersonUserField == null)
                {
                    _dictionaryOfPersonUserField = list.ToDictionary(x => x.Code.Value, y => y);
                }

                return _dictionaryOfPersonUserField;
            }
        }

        public List<SysCodeItem> ListOfPersonUserField
        {
            get
            {
                _listOfPersonUserField = GetByGroupName("BENUTZERFELD_K", _listOfPersonUserField);

                return _listOfPersonUserField;
            }
        }

        /// <summary>
        /// The three Inco groups below each pair a plain list with a WithEmptyValue list read from
        /// the second map.
        /// </summary>
        public List<SysCodeItem> ListOfIncoCountry
        {
            get
            {
                _listOfIncoCountry = GetByGroupName("INCOCTRY", _listOfIncoCountry);

                return _listOfIncoCountry;
            }
        }

        public List<SysCodeItem> ListOfIncoCountryWithEmptyValue
        {
            get
            {
                _listOfIncoCountryWithEmptyValue = GetByGroupNameWithEmptyValue("INCOCTRY", _listOfIncoCountryWithEmptyValue);

                return _listOfIncoCountryWithEmptyValue;
            }
        }

        public List<SysCodeItem> ListOfIncoLocation
        {
            get
            {
                _listOfIncoLocation = GetByGroupName("INCOTLOC", _listOfIncoLocation);

                return _listOfIncoLocation;
            }
        }

        public List<SysCodeItem> ListOfIncoLocationWithEmptyValue
        {
            get
            {
                _listOfIncoLocationWithEmptyValue = GetByGroupNameWithEmptyValue("INCOTLOC", _listOfIncoLocationWithEmptyValue);

                return _listOfIncoLocationWithEmptyValue;
            }
        }

        public List<SysCodeItem> ListOfIncoToLocation
        {
            get
            {
                _listOfIncoToLocation = GetByGroupName("INCOTOLOC", _listOfIncoToLocation);

                return _listOfIncoToLocation;
            }
        }

        public List<SysCodeItem> ListOfIncoToLocationWithEmptyValue
        {
            get
            {
                _listOfIncoToLocationWithEmptyValue = GetByGroupNameWithEmptyValue("INCOTOLOC", _listOfIncoToLocationWithEmptyValue);

                return _listOfIncoToLocationWithEmptyValue;
            }
        }

        /// <summary>
        /// This fixed list uses the codes 0, 1 and 2. The English words are both the translation
        /// keys and the fallback texts.
        /// </summary>
        public List<SysCodeItem> ListOfHorizontalAlignment
        {
            get
            {
                if (_listOfHorizontalAlignment == null)
                {
                    _listOfHorizontalAlignment = new List<SysCodeItem>
                    {
                        new SysCodeItem {Code = 0, Text = _translator == null ? "Left" :_translator.Translate("Left")},
                        new SysCodeItem {Code = 1, Text = _translator == null ? "Right" : _translator.Translate("Right")},
                        new SysCodeItem {Code = 2, Text = _translator == null ? "Center" : _translator.Translate("Center")},
                    };
                }

                return _listOfHorizontalAlignment;
            }
        }

        /// <summary>
        /// This lists every ColumnFixation value in the order Enum.GetValues returns them. The
        /// translated value name is used as the text.
        /// </summary>
        public List<SysCodeItem> ListOfColumnFixedStyle
        {
            get
            {
                if (_listOfColumnFixedStyle == null)
                {
                    _listOfColumnFixedStyle = new List<SysCodeItem>();

                    (from x in ((ColumnFixation[])Enum.GetValues(typeof(ColumnFixation))).Cast<ColumnFixation>() select x).ToList().ForEach(
                        x =>
                        {
                            // None becomes an entry with a null code and an empty text, which is
                            // the blank choice. Every other value keeps its numeric value as Code.
                            _listOfColumnFixedStyle.Add(x != ColumnFixation.None
                                ? new SysCodeItem
                                {
                                    Code = (int)x,
                                    Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                                }
                                : new SysCodeItem { Code = null, Text = string.Empty });
                        });
                }

                return _listOfColumnFixedStyle;
            }
        }

        /// <summary>
        /// The items carry ShortText from CoreConstants.AttributeTypeValue and no Code, so
        /// consumers must match on ShortText.
        /// </summary>
        public List<SysCodeItem> ListOfAttributeType
        {
            get
            {
                if (_listOfAttributeType == null)
                {
                    _listOfAttributeType = new List<SysCodeItem>();

                    (from x in ((AttributeType[])Enum.GetValues(typeof(AttributeType))).Cast<AttributeType>() select x).ToList().ForEach(
                        x =>
                        {
                            _listOfAttributeType.Add(new SysCodeItem
                            {
                                ShortText = CoreConstants.AttributeTypeValue(x),
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }

                return _listOfAttributeType;
            }
        }

        /// <summary>
        /// Undefine is always left out. Function and Variable are offered only when
        /// _dynamicDocumentSet was true at construction, and the flag is read only on this first
        /// build.
        /// </summary>
        public List<SysCodeItem> ListOfElementType
        {
            get
            {
                if (_listOfElementType == null)
                {
                    _listOfElementType = new List<SysCodeItem>();

                    (_dynamicDocumentSet
                        ? ((ElementType[])Enum.GetValues(typeof(ElementType))).Cast<ElementType>().Where(x => x != ElementType.Undefine).ToList()
                        : ((ElementType[])Enum.GetValues(typeof(ElementType))).Cast<ElementType>().Where(x => x != ElementType.Undefine && x != ElementType.Function && x != ElementType.Variable).ToList()).ForEach(
                        x =>
                        {
                            // ShortText holds the enum's numeric value as a string. Example: a
                            // value of 3 gives "3". Code stays unset.
                            _listOfElementType.Add(new SysCodeItem
                            {
                                ShortText = ((int)x).ToString(),
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }

                return _listOfElementType;
            }
        }

        /// <summary>
        /// Every ConstructionType value is included, with Code set to its numeric value.
        /// </summary>
        public List<SysCodeItem> ListOfConstructionType
        {
            get
            {
                if (_listOfConstructionType == null)
                {
                    _listOfConstructionType = new List<SysCodeItem>();

                    (from x in ((ConstructionType[])Enum.GetValues(typeof(ConstructionType))).Cast<ConstructionType>() select x).ToList().ForEach(
                        x =>
                        {
                            _listOfConstructionType.Add(new SysCodeItem
                            {
                                Code = (int)x,
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }

                return _listOfConstructionType;
            }
        }

        /// <summary>
        /// This is a two-item list, true first. Codes come from CodeTrue and CodeFalse (1 and 0)
        /// and short texts from "T" and "F".
        /// </summary>
        public List<SysCodeItem> ListOfTrueFalse
        {
            get
            {
                if (_listOfTrueFalse == null)
                {
                    _listOfTrueFalse = new List<SysCodeItem>
                    {
                        new SysCodeItem
                        {
                            Code = CodeTrue,
                            ShortText = ShortTextTrue,
                            Text = _translator == null ? TextTrue : _translator.Translate(TextTrue)
                        },
                        new SysCodeItem
                        {
                            Code = CodeFalse,
                            ShortText = ShortTextFalse,
                            Text = _translator == null ? TextFalse : _translator.Translate(TextFalse)
                        }
                    };
                }

                return _listOfTrueFalse;
            }
        }

        /// <summary>
        /// Yes comes first with code 1 and "Y", then No with code 0 and "N".
        /// </summary>
        public List<SysCodeItem> ListOfYesNo
        {
            get
            {
                if (_listOfYesNo == null)
                {
                    _listOfYesNo = new List<SysCodeItem>
                    {
                        new SysCodeItem
                        {
                            Code = CodeYes,
                            ShortText = ShortTextYes,
                            Text = _translator == null ? TextYes : _translator.Translate(TextYes)
                        },
                        new SysCodeItem
                        {
                            Code = CodeNo,
                            ShortText = ShortTextNo,
                            Text = _translator == null ? TextNo : _translator.Translate(TextNo)
                        }
                    };
                }

                return _listOfYesNo;
            }
        }

        /// <summary>
        /// The list is built once through the static method with this instance's translator. If
        /// that translator is null, the static method resolves one from the service locator.
        /// </summary>
        public List<SysCodeItem> ListOfMasterStructureType => _listOfMasterStructureType ?? (_listOfMasterStructureType = GetListOfMasterStructureType(_translator));

        /// <summary>
        /// This is the same check as IsBusinessFieldExists, but for the PRODGRPMAIN group and
        /// ProductGroupItem.MainProductGroup. A missing service instance or no codes gives false.
        /// </summary>
        public static bool IsMainProductGroupExists(IList<ProductGroupItem> pgList)
        {
            var sysCodesDataGroup =
                ServiceLocator.Current
                .GetInstance<IProjectAndConfigurationClientBase>()?
                .GetSysCodesByDataGroup(DatagrpProdgrpmain);
            if (pgList != null)
            {
                return
                    sysCodesDataGroup?.Count > 0
                    && pgList.Any(x => x.MainProductGroup != null);
            }
            return sysCodesDataGroup?.Count > 0;
        }

        /// <summary>
        /// Unlike the other builders, this one tries to resolve an ITranslator from the service
        /// locator when none is passed. It uses raw names only if that also yields null.
        /// </summary>
        public static List<SysCodeItem> GetListOfMasterStructureType(ITranslator translator)
        {
            if (translator == null)
            {
                translator = ServiceLocator.Current?.GetInstance<ITranslator>();
            }

            // A new list is returned on every call. Only the instance property caches it.
            var result = new List<SysCodeItem>();
            (from x in ((MasterStructureType[])Enum.GetValues(typeof(MasterStructureType))).Cast<MasterStructureType>() select x).ToList().ForEach(
                x =>
                {
                    result.Add(new SysCodeItem
                    {
                        Code = (int)x,
                        Text = translator == null ? x.ToString() : translator.Translate(x.ToString())
                    });
                });

            return result;
        }
        /// <summary>
        /// This is a one-item subset of MasterStructureType holding only Element, built with the
        /// instance translator and no locator fallback.
        /// </summary>
        public List<SysCodeItem> ListOfMasterStructureTypeRoot
        {
            get
            {
                if (_listOfMasterStructureTypeRoot == null)
                {
                    _listOfMasterStructureTypeRoot = new List<SysCodeItem>();
                    (from x in ((MasterStructureType[])Enum.GetValues(typeof(MasterStructureType))).Cast<MasterStructureType>() where x == MasterStructureType.Element select x).ToList().ForEach(
                        x =>
                        {
                            _listOfMasterStructureTypeRoot.Add(new SysCodeItem
                            {
                                Code = (int)x,
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }

                return _listOfMasterStructureTypeRoot;
            }
        }

        /// <summary>
        /// This is cached per instance. If _translator is null, the texts stay as enum names,
        /// because GetListOfRelevanceType has no locator fallback.
        /// </summary>
        public List<SysCodeItem> ListOfRelevanceType => _listOfRelevanceType ?? (_listOfRelevanceType = GetListOfRelevanceType(_translator));

        /// <summary>
        /// This returns a new list on every call, with one item per RelevanceType value and Code
        /// set to the numeric value.
        /// </summary>
        public static List<SysCodeItem> GetListOfRelevanceType(ITranslator translator)
        {
            var result = new List<SysCodeItem>();
            (from x in ((RelevanceType[])Enum.GetValues(typeof(RelevanceType))).Cast<RelevanceType>() select x).ToList().ForEach(
                x =>
                {
                    result.Add(new SysCodeItem
                    {
                        Code = (int)x,
                        Text = translator == null ? x.ToString() : translator.Translate(x.ToString())
                    });
                });

            return result;
        }

        /// <summary>
        /// Distinct drops repeated values, so two enum names sharing one number give one entry.
        /// ShortText comes from CoreConstants.CalculationDataTableTypeValue.
        /// </summary>
        public List<SysCodeItem> ListOfCalculationDataTable
        {
            get
            {
                if (_listOfCalculationDataTable == null)
                {
                    _listOfCalculationDataTable = new List<SysCodeItem>();

                    (from x in ((CalculationDataTableType[])Enum.GetValues(typeof(CalculationDataTableType))).Cast<CalculationDataTableType>() select x).Distinct().ToList().ForEach(
                        x =>
                        {
                            _listOfCalculationDataTable.Add(new SysCodeItem
                            {
                                ShortText = CoreConstants.CalculationDataTableTypeValue(x),
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }

                return _listOfCalculationDataTable;
            }
        }

        /// <summary>
        /// Items are identified by ShortText from CoreConstants.CustomDefinitionTableTypeValue and
        /// have no Code.
        /// </summary>
        public List<SysCodeItem> ListOfCustomDefinitionTable
        {
            get
            {
                if (_listOfCustomDefinitionTable == null)
                {
                    _listOfCustomDefinitionTable = new List<SysCodeItem>();

                    (from x in ((CustomDefinitionTableType[])Enum.GetValues(typeof(CustomDefinitionTableType))).Cast<CustomDefinitionTableType>() select x).ToList().ForEach(
                        x =>
                        {
                            _listOfCustomDefinitionTable.Add(new SysCodeItem
                            {
                                ShortText = CoreConstants.CustomDefinitionTableTypeValue(x),
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }

                return _listOfCustomDefinitionTable;
            }
        }

        /// <summary>
        /// The translation key has a "CDT_" prefix, while the untranslated text and ShortText are
        /// the bare CommonUtils.EnumToString value. With a translator, the shown text therefore
        /// depends on the prefixed key.
        /// </summary>
        public List<SysCodeItem> ListOfCustomDefinitionFieldDataType
        {
            get
            {
                if (_listOfCustomDefinitionFieldDataType == null)
                {
                    _listOfCustomDefinitionFieldDataType = new List<SysCodeItem>();

                    (from x in ((CustomDefinitionFieldDataType[])Enum.GetValues(typeof(CustomDefinitionFieldDataType))).Cast<CustomDefinitionFieldDataType>() select x).ToList().ForEach(
                        x =>
                        {
                            _listOfCustomDefinitionFieldDataType.Add(new SysCodeItem
                            {
                                ShortText = CommonUtils.EnumToString(x),
                                Text = _translator == null ? CommonUtils.EnumToString(x) : _translator.Translate("CDT_" + CommonUtils.EnumToString(x))
                            });
                        });
                }

                return _listOfCustomDefinitionFieldDataType;
            }
        }

        /// <summary>
        /// This works like ListOfCustomDefinitionFieldDataType, but the translator receives the
        /// bare enum string without any prefix.
        /// </summary>
        public List<SysCodeItem> ListOfCalculationDataColumnDataType
        {
            get
            {
                if (_listOfCalculationDataColumnDataType == null)
                {
                    _listOfCalculationDataColumnDataType = new List<SysCodeItem>();

                    (from x in ((CalculationDataColumnDataType[])Enum.GetValues(typeof(CalculationDataColumnDataType))).Cast<CalculationDataColumnDataType>() select x).ToList().ForEach(
                        x =>
                        {
                            _listOfCalculationDataColumnDataType.Add(new SysCodeItem
                            {
                                ShortText = CommonUtils.EnumToString(x),
                                Text = _translator == null ? CommonUtils.EnumToString(x) : _translator.Translate(CommonUtils.EnumToString(x))
                            });
                        });
                }

                return _listOfCalculationDataColumnDataType;
            }
        }
        /* 0000512: end */

        public List<SysCodeItem> this[string name]
        {
            // This performs an uncached lookup in _sysCodesDic for any group name and returns null
            // for an unknown name. It returns the stored list itself, with no "*" filtering or
            // copying.
            get
            {
                List<SysCodeItem> result = null;
                return GetByGroupName(name, result);
            }
        }

        /// <summary>
        /// Undefine is excluded, and every other value becomes an item with its numeric value as
        /// Code.
        /// </summary>
        public List<SysCodeItem> ListOfBasicPriceEditable
        {
            get
            {
                if (_listOfBasicPriceEditable == null)
                {
                    _listOfBasicPriceEditable = new List<SysCodeItem>();
                    (from x in ((BasicPriceEditable[])Enum.GetValues(typeof(BasicPriceEditable))).Cast<BasicPriceEditable>() where x != BasicPriceEditable.Undefine select x).ToList().ForEach(
                        x =>
                        {
                            _listOfBasicPriceEditable.Add(new SysCodeItem
                            {
                                Code = (int)x,
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }
                return _listOfBasicPriceEditable;
            }
        }

        /// <summary>
        /// This lists every MapDataProviderType value with its numeric value as Code. It is built
        /// once and then returned from the cache.
        /// </summary>
        public List<SysCodeItem> ListOfMapDataProvider
        {
            get
            {
                if (_listOfMapDataProvider == null)
                {
                    _listOfMapDataProvider = new List<SysCodeItem>();
                    (from x in ((LeegooBuilder.Common.CommonTypes.Enums.MapDataProviderType[])Enum.GetValues(typeof(LeegooBuilder.Common.CommonTypes.Enums.MapDataProviderType))).Cast<LeegooBuilder.Common.CommonTypes.Enums.MapDataProviderType>() select x).ToList().ForEach(
                        x =>
                        {
                            _listOfMapDataProvider.Add(new SysCodeItem
                            {
                                Code = (int)x,
                                Text = _translator == null ? x.ToString() : _translator.Translate(x.ToString())
                            });
                        });
                }
                return _listOfMapDataProvider;
            }
        }
    }
}
