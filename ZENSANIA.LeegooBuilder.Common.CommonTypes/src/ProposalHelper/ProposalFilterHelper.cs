/*
 * Turns the proposal filter dialog's values into a FilterProposal query object and sorts proposal
 * property paths into the groups the dialog needs. Paths take the form "Proposal.X" or
 * "Proposal.Sub.X", built by FullPropertyName; the Is...Property predicates test a full path
 * against fixed name lists, and IsFilterAvailable chains them to decide whether a control can be
 * filtered. BuildProposalFilter walks a key/value dictionary, splits each key on dots and fills
 * the matching FilterProposal field, collecting integer lists as multi-select values and custom
 * definition entries in their own collections. The user-settings methods pass PrefixFilter and the
 * type predicates to FilterWithControlItemsHelper, which does the reading and writing. The class
 * holds no state of its own; each method works only on its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using FilterBase = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterBase;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    /// <summary>
    /// Hilfsklasse für Angebotsfilterdialog
    /// </summary>
    public static class ProposalFilterHelper
    {
        /// <summary>
        /// Bestimmt den Prefix im Namen der Controls der Filter in den Userseinstellungen
        /// </summary>
        public const string PrefixFilter = "ProposalFilter_";

        /// <summary>
        /// Bestimmt den Controlnamen der Existenz einer Eigenschaft systemweit per CheckEdit unterstützt.
        /// </summary>
        public const string MustShowFavoritesAlwaysControlName = "ShowFavoritesAlways";
        /// <summary>
        /// Bestimmt den Controlnamen der Existenz einer Eigenschaft systemweit per CheckEdit unterstützt.
        /// </summary>
        public const string MustShowMaximumVersionOfProposalOnlyControlName = "ShowMaximumVersionOfProposalOnly";

        /// <summary>
        /// Konstante für die direkten Angebotsauswahl per Projekt oder ProzesAssistent
        /// </summary>
        public const string DirectSelectProposals = "DirectSelectProposals";

        /// <summary>
        /// Liefert den vollen Propertynamen für die PropertyNode aus der Proposalview oder dem Controlnamen
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="subClassName"></param>
        /// <returns></returns>
        public static string FullPropertyName(string propertyName, string subClassName = null)
        {
            // Puts "Proposal." in front and adds the sub-class segment when one is given:
            // ("Title") gives "Proposal.Title", and ("Name1", "Company1") gives
            // "Proposal.Company1.Name1". A null or empty subClassName gives the two-part form, and
            // a dotted propertyName such as "Owner1.FullName" is kept whole, giving
            // "Proposal.Owner1.FullName".
            return !string.IsNullOrEmpty(subClassName) ? $"Proposal.{subClassName}.{propertyName}" : "Proposal." + propertyName;
        }

        /// <summary>
        /// Übergebene ControlItems werden auf die zur Verfügung stehenden Filter überprüft
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static bool IsFilterAvailable(string propertyName)
        {
            // First tests the bare name, without the "Proposal." prefix, against the plain
            // filterable properties with EqualsAny. Names with a company sub-path, such as
            // "Company1.Town", appear in this list in the same dotted form.
            bool IsAvailble = propertyName.EqualsAny("IsFavorite", "Title", "ProposalID", "BusinessField",
                "ProposalType", "StatusGK", "StatusBA", "ReleaseDate", "StatusFixed", "ReferenceDate",
                "ProductCode", "VariantCode", "IncoTerms", "ProposalIDOrigin",
                "CommissionNumber", "InstallationCountry",
                "OrderNumber",
                "IsTechnicalReleased", "CreateDate", "HasConcurrentEngineering",
                  "Company1.Town", "Company1.Country", "Company2.Town",
                "Company2.Country"
                );

            // Names not in the plain list are expanded to their full path and tried against the
            // special selection groups, and the first group that matches returns true. For example
            // "Owner2.LoginName" becomes "Proposal.Owner2.LoginName", which IsUserIDProperty
            // accepts.
            if (!IsAvailble)
            {
                //Die restlichen SonderEigenschaften
                var fullPropName = FullPropertyName(propertyName);
                if (IsUserIDProperty(fullPropName))
                {
                    return true;
                }
                if (IsCustomerSelectionProperty(fullPropName))
                {
                    return true;
                }
                if (IsSupplierSelectionProperty(fullPropName))
                {
                    return true;
                }
                if (IsCurrencyProperty(fullPropName))
                {
                    return true;
                }
                // Companies 3 and 4 have no named wrapper like the supplier (1) and customer (2)
                // checks above, so the numbered check is called directly for them.
                if (IsCompanySelectionProperty(fullPropName, 3))
                {
                    return true;
                }
                if (IsCompanySelectionProperty(fullPropName, 4))
                {
                    return true;
                }
                if (IsProjectProperty(fullPropName))
                {
                    return true;
                }
                if (IsPersonSignatureProperty(fullPropName))
                {
                    return true;
                }
            }

            // Reached either when the plain list matched, giving true, or when none of the special
            // groups matched, giving false.
            return IsAvailble;
        }

        /// <summary>
        /// Bestimmt für die übergegbene Propertyname ob eine Benutzerid ist
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        public static bool IsUserIDProperty(string fullPropertyName)
        {
            // Owner, creator and modifier paths plus StatusLK count as user-ID properties.
            // BuildProposalFilter reads these keys as Guid values, and IsGuidProperty reuses this
            // same list.
            return fullPropertyName.EqualsAny(FullPropertyName("Owner1.FullName"), FullPropertyName("Owner2.FullName"),
                                              FullPropertyName("Owner3.FullName"), FullPropertyName("Owner1.LoginName"),
                                              FullPropertyName("Owner2.LoginName"), FullPropertyName("Owner3.LoginName"),
                                              FullPropertyName("Creator.FullName"), FullPropertyName("Modifier.FullName"),
                                              FullPropertyName("Creator.LoginName"), FullPropertyName("Modifier.LoginName"),
                                              FullPropertyName("StatusLK")
                                             );
        }

        /// <summary>
        /// Übergebene fullPropertyName wird mit vorhandenen Bool-Properties für die Filter verglichen
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        private static bool IsBoolProperty(string fullPropertyName)
        {
            // Four of the names are full property paths, but the two control names are compared
            // without the prefix, because they arrive as control names rather than as property
            // paths.
            return fullPropertyName.EqualsAny(FullPropertyName("IsFavorite"), FullPropertyName("StatusFixed"),
                                        FullPropertyName("IsTechnicalReleased"),
                                        FullPropertyName("HasConcurrentEngineering"),
                                        MustShowFavoritesAlwaysControlName,
                                        MustShowMaximumVersionOfProposalOnlyControlName);
        }

        /// <summary>
        /// Gibt ein Wert oder true/false an ob die übergebene ControlItem ein Bool property ist.
        /// </summary>
        /// <param name="proposalControlItem">Das ProposalControlItem.</param>
        /// <returns></returns>
        public static bool IsBoolProperty(ProposalControlItem proposalControlItem)
        {
            // The control name is first checked against the fixed boolean names; if it is not one
            // of them, the custom definition decides, and a missing CustomDefinitionInfo counts as
            // not boolean.
            if (IsBoolProperty(proposalControlItem.ControlName))
            {
                return true;
            }
            return proposalControlItem.CustomDefinitionInfo?.IsBoolean ?? false;
        }

        /// <summary>
        /// Ob die fullPropertyName->feld enthält das eine Kunden Auswahl zuläßt.
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        public static bool IsCustomerSelectionProperty(string fullPropertyName)
        {
            // Customers are company type 2, which matches the Company2 branch of
            // BuildProposalFilter.
            return IsCompanySelectionProperty(fullPropertyName, 2);
        }

        /// <summary>
        /// Ob die fullPropertyName->feld enthält das eine Lieferanten Auswahl zuläßt.
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        public static bool IsSupplierSelectionProperty(string fullPropertyName)
        {
            // Suppliers are company type 1, which matches the Company1 branch of
            // BuildProposalFilter.
            return IsCompanySelectionProperty(fullPropertyName, 1);
        }

        /// <summary>
        /// Builds the two accepted paths from the company number: companyType 3 accepts
        /// "Proposal.Company3.Name1" and "Proposal.Company3.MatchCode". Town and Country paths are
        /// not part of this check.
        /// </summary>
        public static bool IsCompanySelectionProperty(string fullPropertyName, int companyType)
        {
            return fullPropertyName.EqualsAny($"Proposal.Company{companyType}.Name1", $"Proposal.Company{companyType}.MatchCode");
        }

        /// <summary>
        /// Ob die fullPropertyName->feld enthält das eine Projekt Auswahl zuläßt.
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        public static bool IsProjectProperty(string fullPropertyName)
        {
            // Accepts the four project sub-properties by full path, for example
            // "Proposal.Project.ProjectCode".
            return fullPropertyName.EqualsAny(FullPropertyName("Project.ProjectID"), FullPropertyName("Project.Description"),
                    FullPropertyName("Project.ProjectType"), FullPropertyName("Project.ProjectCode"));
        }

        /// <summary>
        /// Ob die fullPropertyName->feld enthält das eine Unterschriftspersonen Auswahl zuläßt.
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        public static bool IsPersonSignatureProperty(string fullPropertyName)
        {
            // The paths are written out in full here rather than built with FullPropertyName, and
            // EqualsAny compares against these exact strings.
            return fullPropertyName.EqualsAny("Proposal.PersonSignature1.Name", "Proposal.PersonSignature2.Name", "Proposal.PersonSignature1.PERSONID",
                                                "Proposal.PersonSignature2.PERSONID");
        }

        /// <summary>
        /// Recognises the From and Until ends of the three date ranges, such as
        /// "Proposal.CreateDateFrom"; the plain names like "ReleaseDate" are not in this list. It
        /// is also the date check handed over when user settings are written.
        /// </summary>
        public static bool IsDateTimeProperty(string fullPropertyName)
        {
            return fullPropertyName.EqualsAny(FullPropertyName("ReleaseDateFrom"), FullPropertyName("ReleaseDateUntil"),
                                              FullPropertyName("ReferenceDateFrom"), FullPropertyName("ReferenceDateUntil"),
                                              FullPropertyName("CreateDateFrom"), FullPropertyName("CreateDateUntil")
                );
        }

        public static bool IsCurrencyProperty(string fullPropertyName)
        {
            // Only the basic and target currency paths qualify; IsFilterAvailable relies on this
            // to admit the two currency filters.
            return fullPropertyName.EqualsAny(FullPropertyName("BasicCurrency"), FullPropertyName("TargetCurrency"));
        }

        /// <summary>
        /// Ermittelt die Systemcode-Auswahlliste zu der ausgewählten Eigenschaft
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="sysCodeProperties"></param>
        /// <returns></returns>
        public static string GetSystemCodesDataGroupNameForProperty(string propertyName, SysCodeProperties sysCodeProperties)
        {
            // Passes the proposal-filter category and the two company sub-class names on to the
            // shared helper, which does the actual lookup.
            return
                FilterWithControlItemsHelper.GetSystemCodesDataGroupNameForProperty(propertyName, sysCodeProperties,
                                                                                    SysCodePropertyCategory.
                                                                                        ProposalFilter, "Company1",
                                                                                    "Company2");
        }

        /// <summary>
        /// Erstelle einen Angebotsfilter, der alle werte enthält, die die übergebenen Angebotsfiltervalues beinhaltet
        /// </summary>
        /// <param name="proposalFilterValues"></param>
        /// <param name="loginUserId"></param>
        /// <param name="mustShowFavoritesAlways"></param>
        /// <returns></returns>
        public static FilterProposal BuildProposalFilter(Dictionary<string, object> proposalFilterValues, Guid loginUserId, out bool mustShowFavoritesAlways)
        {
            // The out flag has to be assigned on every path, including the early null return, so
            // it starts false and is raised only by the ShowFavoritesAlways entry.
            mustShowFavoritesAlways = false;

            // A null or empty dictionary gives null rather than an empty filter;
            // ProposalFilterLoadSettings replaces that null with a new FilterProposal.
            if (proposalFilterValues == null || !proposalFilterValues.Any())
            {
                return null;
            }

            FilterProposal filter =
                new FilterProposal();

            // Each entry is first compared with the special control keys, then treated as a dotted
            // property path.
            foreach (var filterValue in proposalFilterValues)
            {
                // Ordinal Equals is used, so the control names must match exactly, case included.
                // This flag leaves the method through the out parameter and does not go into the
                // filter.
                if (filterValue.Key.Equals(MustShowFavoritesAlwaysControlName))
                {
                    // IsTrue accepts only a boxed bool true, so a false, null or string value
                    // leaves the flag false.
                    mustShowFavoritesAlways = IsTrue(filterValue.Value);
                    continue;
                }

                // Unlike the favourites flag, this one is stored on the filter itself.
                if (filterValue.Key.Equals(MustShowMaximumVersionOfProposalOnlyControlName))
                {
                    filter.IsMaximumVersionOfProposal = IsTrue(filterValue.Value);
                    continue;
                }

                // When the value is not an IEnumerable<string>, the entry falls through to the
                // path handling below, where the undotted key "DirectSelectProposals" has no
                // second segment and is skipped. A plain string is IEnumerable<char>, not
                // IEnumerable<string>, so it takes that route too.
                if (filterValue.Key.Equals(DirectSelectProposals))
                {
                    var directSelectProposals = filterValue.Value as IEnumerable<string>;
                    if (directSelectProposals != null)
                    {
                        // ToList copies the sequence into a new List, so the filter keeps its own
                        // list of proposal keys.
                        filter.DirectSelectProposals =
                            directSelectProposals.
                                ToList();
                        continue;
                    }
                }
                // The attribute filter string is dropped here; only the AttributesWhere clause is
                // carried into the filter.
                if (filterValue.Key.Equals("AttributesFilterString"))
                {
                    continue;
                }
                if (filterValue.Key.Equals("AttributesWhere"))
                {
                    // The value is taken as text through ToString, whatever its type.
                    filter.AttributesWhere = filterValue.Value.ToString();
                    continue;
                }

                // Splits a key such as "Proposal.Company1.Name1" into "Proposal", "Company1" and
                // "Name1"; the first segment is never read.
                var splittedPropertyName = filterValue.Key.Split(".");

                // ElementAtOrDefault returns null for a key with no dot, so such keys are skipped
                // by the next check, together with entries whose value is null.
                var propertyName = splittedPropertyName.ElementAtOrDefault(1);

                if (string.IsNullOrEmpty(propertyName) || filterValue.Value == null)
                {
                    continue;
                }

                // Third segment, or null for two-part keys like "Proposal.Title"; only the
                // company, project, signature and custom definition branches read it.
                var subPropertyName = splittedPropertyName.ElementAtOrDefault(2);

                //mehrfach Auswahllisten
                var intList = filterValue.Value as List<int>;
                // A non-empty List<int> comes from a multi-select list and always becomes a
                // MultiSelectIntegerValueList, whatever the property, so the switch below never
                // sees it. An empty list skips this block and reaches the switch as empty text.
                if (intList != null && intList.Count > 0)
                {
                    // The list is created on the first multi-select entry and shared by all later
                    // ones.
                    filter.MultiSelectValues =
                        filter.MultiSelectValues ??
                        new List<FilterBase.MultiSelectIntegerValueList>();

                    // The multi-select entry is named after the second key segment unless a rename
                    // below applies. For example "Proposal.Company2.Country" with values 4 and 7
                    // becomes PropertyName "CustomerCountry" with SubPropertyName "Country".
                    var filterPropName = propertyName;

                    // Company1 is the supplier and Company2 the customer, as in the switch below,
                    // so their country lists get the matching names.
                    if (propertyName.Equals("Company1") && subPropertyName.Equals("Country"))
                    {
                        filterPropName = "SupplierCountry";
                    }
                    if (propertyName.Equals("Company2") && subPropertyName.Equals("Country"))
                    {
                        filterPropName = "CustomerCountry";
                    }
                    // All custom definition multi-selects share the name "CustomDefinitionValues"
                    // and are told apart by their SubPropertyName.
                    if (propertyName.Equals("CustomDefinition"))
                    {
                        filterPropName = "CustomDefinitionValues";
                    }

                    FilterBase.MultiSelectIntegerValueList multiValueLists = new FilterBase.MultiSelectIntegerValueList
                    {
                        PropertyName = filterPropName,
                        SubPropertyName = subPropertyName,
                        Values = intList
                    };
                    filter.MultiSelectValues.Add(multiValueLists);
                    // Skipping the switch means a property given as a list is never also set as a
                    // single value.
                    continue;
                }

                // ToString on a non-string value such as a Guid gives its text form; an empty int list
                // counts as empty text. The string cases below test only for empty text.
                var stringValue = intList != null ? string.Empty : filterValue.Value.ToString();
                // Dispatches on the second key segment. Nothing follows the switch inside the
                // loop, so continue and break both move on to the next entry; continue is used
                // where the value is rejected.
                switch (propertyName)
                {
                    // The favourites filter stores the logged-in user's ID rather than a flag; a
                    // false value sets nothing.
                    case "IsFavorite":
                        if (IsTrue(filterValue.Value))
                        {
                            filter.FavoriteUserID = loginUserId;
                        }
                        break;
                    // Like the other boolean cases, only true changes the filter; a false value
                    // leaves the field as it was.
                    case "StatusFixed":
                        if (IsTrue(filterValue.Value))
                        {
                            // The enum member is stored as its int value.
                            filter.StatusFixed = (int)StatusFixed.Fixed;
                        }
                        break;
                    case "IsTechnicalReleased":
                        if (IsTrue(filterValue.Value))
                        {
                            filter.IsTechnicalReleased = (int)IsTechnicalReleased.Yes;
                        }
                        break;
                    case "HasConcurrentEngineering":
                        if (IsTrue(filterValue.Value))
                        {
                            // True is stored as the int 1.
                            filter.HasConcurrentEngineering = 1;
                        }
                        break;
                    // Text filters are set only for non-empty text. A non-string value is taken
                    // through ToString, so a boxed 42 becomes "42".
                    case "ProposalID":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.ProposalID = stringValue;
                        break;
                    case "Title":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.Title = stringValue;
                        break;
                    case "ProductCode":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.ProductCode = stringValue;
                        break;
                    case "VariantCode":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.VariantCode = stringValue;
                        break;
                    case "ProposalIDOrigin":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.ProposalIDOrigin = stringValue;
                        break;
                    case "CommissionNumber":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.CommissionNumber = stringValue;
                        break;
                    case "OrderNumber":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.OrderNumber = stringValue;
                        break;
                    case "ProposalType":
                        // int.TryParse reads the text form: a boxed 3 gives "3" and parses to 3,
                        // while non-numeric or empty text leaves ProposalType unset. The break
                        // here has the same effect as continue in the other cases.
                        if (!int.TryParse(stringValue, out var proposalTypeValue))
                        {
                            break;
                        }
                        filter.ProposalType = proposalTypeValue;
                        break;
                    case "BusinessField":
                        if (!int.TryParse(stringValue, out var businessFieldValue))
                        {
                            continue;
                        }
                        filter.BusinessField = businessFieldValue;
                        break;
                    case "StatusBA":
                        if (!int.TryParse(stringValue, out var statusBA))
                        {
                            continue;
                        }
                        filter.StatusBA = statusBA;
                        break;
                    case "StatusGK":
                        if (!int.TryParse(stringValue, out var statusGK))
                        {
                            continue;
                        }
                        filter.StatusGK = statusGK;
                        break;
                    case "IncoTerms":
                        if (!int.TryParse(stringValue, out var incoTerms))
                        {
                            continue;
                        }
                        filter.IncoTerms = incoTerms;
                        break;
                    case "BasicCurrency":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.BasicCurrency = stringValue;
                        break;
                    case "TargetCurrency":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.TargetCurrency = stringValue;
                        break;
                    case "InstallationCountry":
                        if (!int.TryParse(stringValue, out var installationCountry))
                        {
                            continue;
                        }
                        filter.InstallationCountry = installationCountry;
                        break;
                    // The as-cast yields the value only when it is a boxed DateTime; a value of
                    // any other type assigns null to the field.
                    case "ReleaseDateFrom":
                        filter.ReleaseDateFrom = filterValue.Value as DateTime?;
                        break;
                    case "ReleaseDateUntil":
                        filter.ReleaseDateUntil = filterValue.Value as DateTime?;
                        break;
                    case "ReferenceDateFrom":
                        filter.ReferenceDateFrom = filterValue.Value as DateTime?;
                        break;
                    case "ReferenceDateUntil":
                        filter.ReferenceDateUntil = filterValue.Value as DateTime?;
                        break;
                    case "CreateDateFrom":
                        filter.CreateDateFrom = filterValue.Value as DateTime?;
                        break;
                    case "CreateDateUntil":
                        filter.CreateDateUntil = filterValue.Value as DateTime?;
                        // A value at 00:00 on day D becomes 00:00 on day D+1; a null or
                        // non-DateTime value stays null and is not shifted.
                        if (filter.CreateDateUntil.HasValue)
                        {
                            //nächsten Tag wählen wegen Scope-Abfrage (endet im nächsten Tag dann)
                            filter.CreateDateUntil = filter.CreateDateUntil.Value.AddDays(1);
                        }
                        break;
                    // The user cases read only the second segment, so "Proposal.Creator.FullName"
                    // and "Proposal.Creator.LoginName" both land here and expect a Guid; a value
                    // of any other type sets the field to null.
                    case "Creator":
                        filter.Creator = filterValue.Value as Guid?;
                        break;
                    case "Modifier":
                        filter.Modifier = filterValue.Value as Guid?;
                        break;
                    case "Owner1":
                        filter.Owner1ID = filterValue.Value as Guid?;
                        break;
                    case "Owner2":
                        filter.Owner2ID = filterValue.Value as Guid?;
                        break;
                    case "Owner3":
                        filter.Owner3ID = filterValue.Value as Guid?;
                        break;
                    case "StatusLK":
                        // StatusLK is handled as a user ID, in line with its place in
                        // IsUserIDProperty.
                        filter.StatusLK = filterValue.Value as Guid?;
                        break;
                    // Empty text is rejected before the sub-property is looked at, and a
                    // sub-property other than the four listed sets nothing. A Country value
                    // reaches this point only as text, since a country list went to
                    // MultiSelectValues above.
                    case "Company1"://Lieferant
                        {
                            if (string.IsNullOrEmpty(stringValue))
                            {
                                continue;
                            }
                            switch (subPropertyName)
                            {
                                case "Name1":
                                    filter.SupplierName = stringValue;
                                    break;
                                case "MatchCode":
                                    filter.SupplierMatchCode = stringValue;
                                    break;
                                case "Town":
                                    filter.SupplierTown = stringValue;
                                    break;
                                case "Country":
                                    filter.SupplierCountry = stringValue;
                                    break;
                            }
                        }
                        break;
                    case "Company2"://Kunde
                        {
                            if (string.IsNullOrEmpty(stringValue))
                            {
                                continue;
                            }
                            switch (subPropertyName)
                            {
                                case "Name1":
                                    filter.CustomerName = stringValue;
                                    break;
                                case "MatchCode":
                                    filter.CustomerMatchCode = stringValue;
                                    break;
                                case "Town":
                                    filter.CustomerTown = stringValue;
                                    break;
                                case "Country":
                                    filter.CustomerCountry = stringValue;
                                    break;
                            }
                        }
                        break;
                    // Companies 3 and 4 support only name and match code, the same two paths
                    // IsCompanySelectionProperty accepts.
                    case "Company3"://AG-Vertrieb Firma
                        {
                            if (string.IsNullOrEmpty(stringValue))
                            {
                                continue;
                            }
                            switch (subPropertyName)
                            {
                                case "Name1":
                                    filter.Company3Name = stringValue;
                                    break;
                                case "MatchCode":
                                    filter.Company3MatchCode = stringValue;
                                    break;
                            }
                        }
                        break;
                    case "Company4"://EG-Montage Firma
                        {
                            if (string.IsNullOrEmpty(stringValue))
                            {
                                continue;
                            }
                            switch (subPropertyName)
                            {
                                case "Name1":
                                    filter.Company4Name = stringValue;
                                    break;
                                case "MatchCode":
                                    filter.Company4MatchCode = stringValue;
                                    break;
                            }
                        }
                        break;
                    // The dictionary is created before the sub-property check, so a two-part key
                    // "Proposal.CustomDefinition" leaves an empty dictionary on the filter.
                    case "CustomDefinition":
                        {
                            if (filter.CustomDefinitionValues == null)
                            {
                                filter.CustomDefinitionValues = new Dictionary<string, object>();
                            }
                            if (subPropertyName == null)
                            {
                                continue;
                            }
                            // The key keeps every segment after the second, so
                            // "Proposal.CustomDefinition.Group.Field" is stored under
                            // "Group.Field", together with the raw value rather than its text.
                            filter.CustomDefinitionValues.Add(
                                    string.Join(".", splittedPropertyName.Skip(2))
                                    ,
                                    filterValue.Value);
                        }
                        break;
                    // The component cases fill component-level fields of the filter from keys of
                    // the same dotted format.
                    case "ElementID"://Filter Components (not exists in Proposal Item!)
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.ElementID = stringValue;
                        break;
                    case "CatalogueID"://Filter Components (not exists in Proposal Item!)
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.CatalogueID = stringValue;
                        break;
                    case "ComponentDescription"://Filter Components (not exists in Proposal Item!)
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.ComponentDescription = stringValue;
                        break;
                    case "DescriptionLanguage"://Filter Components (not exists in Proposal Item!)
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.DescriptionLanguage = stringValue;
                        break;
                    // Only true is applied; a false value leaves IsFreeItem unchanged.
                    case "IsFreeItem"://Filter Components (not exists in Proposal Item!)
                        if (IsTrue(filterValue.Value))
                        {
                            filter.IsFreeItem = true;
                        }
                        break;
                    case "TextSearchTerm":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.TextSearchTerm = stringValue;
                        break;
                    case "TextSearchType":
                        // Parsed like the other integer cases; text that is not a whole number
                        // leaves the search type unset.
                        if (!int.TryParse(stringValue, out var textSearchType))
                        {
                            continue;
                        }
                        filter.TextSearchType = textSearchType;
                        break;
                    case "TextSearchLanguage":
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            continue;
                        }
                        filter.TextSearchLanguage = stringValue;
                        break;
                    case "TextSearchOnlyFree":
                        // bool.TryParse reads the text form: a boxed true gives "True", which
                        // parses, while other text leaves the field unset.
                        if (!bool.TryParse(stringValue, out var onlyFree))
                        {
                            continue;
                        }
                        filter.TextSearchOnlyFree = onlyFree;
                        break;
                    case "CaseSensitive":
                        if (!bool.TryParse(stringValue, out var caseSensitive))
                        {
                            continue;
                        }
                        filter.CaseSensitive = caseSensitive;
                        break;
                    // The project sub-properties are all text except ProjectType, which has to
                    // parse as an int.
                    case "Project":
                        {
                            if (string.IsNullOrEmpty(stringValue))
                            {
                                continue;
                            }
                            switch (subPropertyName)
                            {
                                case "ProjectID":
                                    filter.ProjectID = stringValue;
                                    break;
                                case "Description":
                                    filter.ProjectDescription = stringValue;
                                    break;
                                case "ProjectCode":
                                    filter.ProjectCode = stringValue;
                                    break;
                                case "ProjectType":
                                    {
                                        if (!int.TryParse(stringValue, out var projectType))
                                        {
                                            // This continue leaves both switches and ends the
                                            // current loop pass in one step.
                                            continue;
                                        }
                                        filter.ProjectType = projectType;
                                    }
                                    break;
                            }
                        }
                        break;
                    // Only the sub-property names "Name" and "PersonID" are matched, and the
                    // comparison is case-sensitive.
                    case "PersonSignature1":
                        {
                            if (string.IsNullOrEmpty(stringValue))
                            {
                                continue;
                            }
                            switch (subPropertyName)
                            {
                                case "Name":
                                    filter.PersonSignature1Name = stringValue;
                                    break;
                                case "PersonID":
                                    filter.PersonSignature1PERSONID = stringValue;
                                    break;
                            }
                        }
                        break;
                    case "PersonSignature2":
                        {
                            if (string.IsNullOrEmpty(stringValue))
                            {
                                continue;
                            }
                            switch (subPropertyName)
                            {
                                case "Name":
                                    filter.PersonSignature2Name = stringValue;
                                    break;
                                case "PersonID":
                                    filter.PersonSignature2PERSONID = stringValue;
                                    break;
                            }
                        }
                        break;
                }

            }

            // The filter is returned even when every entry was skipped, and then it holds only its
            // default values.
            return filter;
        }

        internal static bool IsTrue(object filterValue)
        {
            // The pattern match gives true only for a boxed bool that is true; null, false,
            // strings and other types all give false.
            return filterValue is bool boolValue && boolValue;
        }

        /// <summary>
        /// Bestimmt die Propertse für den Angebotsfilter
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        public static bool IsGuidProperty(string fullPropertyName)
        {//Gleich mit UserIdProp
            // Guid-typed filters are exactly the user-ID paths, so this reuses that list.
            return IsUserIDProperty(fullPropertyName);
        }

        /// <summary>
        /// Prüft, ob die Eigenschaft zum übergebenen Typnamen gehört
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public static bool CheckPropertyType(string fullPropertyName, string typeName)
        {
            // Routes a type name to the matching predicate; this method is the callback handed to
            // the user-settings reader.
            switch (typeName)
            {
                case "Boolean":
                    return IsBoolProperty(fullPropertyName);
                case "DateTime":
                    return IsDateTimeProperty(fullPropertyName);
                case "Guid":
                    return IsGuidProperty(fullPropertyName);
            }
            // Any other type name, null included, gives false.
            return false;
        }

        /// <summary>
        /// Wandelt einen Usersettingswert für die Angebotsfilter in eine Liste von Angebotsfiltern um
        /// </summary>
        /// <param name="userSettingValue"></param>
        /// <returns></returns>
        public static FilterControlItemValues GetProposalFilterValuesFromUserSettings(string userSettingValue)
        {
            // Passes PrefixFilter and CheckPropertyType to the shared reader, which does the
            // parsing.
            return FilterWithControlItemsHelper.GetFilterValuesFromUserSettings(userSettingValue, PrefixFilter,
                                                                                CheckPropertyType);
        }

        /// <summary>
        /// Erstellt einen GridPropertyListSettings Usersetting string für die übergebenen Angebotsfilter
        /// </summary>
        /// <param name="proposalFilterValues"></param>
        /// <param name="stringListUserSettingsHandler"></param>
        public static void SetUserSettingsFromProposalFilterValues(FilterControlItemValues proposalFilterValues, StringListUserSettingsHandler stringListUserSettingsHandler)
        {
            // Writing uses the same PrefixFilter as GetProposalFilterValuesFromUserSettings and
            // hands over IsDateTimeProperty as the date check.
            FilterWithControlItemsHelper.SetUserSettingsFromFilterValues(proposalFilterValues, stringListUserSettingsHandler,
                                                                         PrefixFilter, IsDateTimeProperty);
        }

        /// <summary>
        /// Ob die fullPropertyName ein Filter enthält der eine dreifach Auswahl z.B. StatusFixed zuläßt.
        /// </summary>
        /// <param name="fullPropertyName"></param>
        /// <returns></returns>
        public static bool IsThreeStateFilterProperty(string fullPropertyName)
        {
            // Three of the boolean filters are three-state; IsFavorite is boolean but is not in
            // this list.
            return fullPropertyName.EqualsAny(FullPropertyName("StatusFixed"),
                                              FullPropertyName("IsTechnicalReleased"),
                                              FullPropertyName("HasConcurrentEngineering"));

        }
    }
}
