/*
 * Decides whether a named property of a business entity holds a system code, and if so returns its
 * data group, a short-form flag and how its data is mapped. All answers come from one static table
 * that every instance shares; InitalizeAdditionalProperties can append more entries to it. Three
 * public overloads differ only in how they find the category: from an enum value, from the runtime
 * type of an object, or from a dotted property path. Each of them ends in the five-out-parameter
 * overload, which returns the first table entry whose category matches and whose name matches
 * without regard to case.
 */
using System.Collections.Generic;
using System.Linq;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers
{
    /// <summary>
    /// The table is static but the lookup methods are instance methods, so callers need an instance
    /// even though every instance reads the same list.
    /// </summary>
    public class SysCodeProperties
    {
        /// <summary>
        /// Each entry pairs a category and a property name with a data group, a boolean, and a
        /// PropertyDataMapping. One property name can appear under several categories, such as
        /// BusinessField, and several properties can share one data group, such as Role3 and Role4.
        /// </summary>
        public static List<SysCodesProperty> Properties { get; } = new List<SysCodesProperty>
    {
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "CostGroup", "KSTGRP", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "TechnicalArea", "SACHBER", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "TypeOfProcurement", "BESCHART", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "ProductPriceGroup", "PRODPRGRP", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "Department", "DEPARTMENT", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "Unit", "MENGENEINHEIT", true, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "Deliver1", "DELIVER1", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "Deliver2", "DELIVER2", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "DeliverTyp1", "DELIVTYP1", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "DeliverTyp2", "DELIVTYP2", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "ElementGroup", "MATART", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Configuration, "IncoCountry", "LAND", false, PropertyDataMapping.Code),
      
      new SysCodesProperty(SysCodePropertyCategory.Element, "CostGroup", "KSTGRP", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "TechnicalArea", "SACHBER", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "TypeOfProcurement", "BESCHART", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "ProductPriceGroup", "PRODPRGRP", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "ElementGroup", "MATART", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "Department", "DEPARTMENT", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "BusinessField", "BUSIFIELD", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "PriceFamily", "PRICEFAMILY", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Element, "Unit", "MENGENEINHEIT", true, PropertyDataMapping.Code),
      
      new SysCodesProperty(SysCodePropertyCategory.Project, "InstallationCountry", "LAND", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Project, "BusinessField", "BUSIFIELD", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Project, "ProjectType", "PRJTYP", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Project, "SFProjectExit", "SF_PROJECTEXIT", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Project, "SFPhase", "SF_PHASE", false, PropertyDataMapping.Code),
      
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "StatusGK", "STATUSGK", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "Role3", "FIRMAROLLE", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "Role4", "FIRMAROLLE", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "BusinessField", "BUSIFIELD", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "InstallationCountry", "LAND", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "IncoCountry", "INCOCTRY", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "IncoTerms", "INCOTERMS", true, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "IncoToLocation", "INCOTOLOC", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "BasicIncoToLocation", "INCOTLOC", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "StatusBA", "STATUSBA", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "ProposalType", "BELEGART", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "OrderAward", "ORDERAWARD", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "BasicCurrency", "WAEHRUNG", true, PropertyDataMapping.ShortText),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "TargetCurrency", "WAEHRUNG", true, PropertyDataMapping.ShortText),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "Language1", "SPRACHESYS", false, PropertyDataMapping.ShortText),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "Language2", "SPRACHESYS", false, PropertyDataMapping.ShortText),
      new SysCodesProperty(SysCodePropertyCategory.Proposal, "Product", "PRODUCT", false, PropertyDataMapping.Code),
      
      new SysCodesProperty(SysCodePropertyCategory.Person, "Gender", "GESCHLECHT", true, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Person, "Salutation", "ANREDE", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Person, "BusinessField", "BUSIFIELD", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Person, "Position", "PERSFUNC", false, PropertyDataMapping.Code),
      
      new SysCodesProperty(SysCodePropertyCategory.Company, "PostOfficeBoxDescription", "POBOXTXT", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "Country", "LAND", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "BusinessField", "BUSIFIELD", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "CompanyType", "FIRMAART", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "SalesRegion", "VERTRBER", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "CustomerPriceGroup", "KUNDPRGRP", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "TermOfPayment", "ZAHLUNGSBEDINGUNG", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "TermOfDelivery", "LIEFERBEDINGUNG", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "TypeOfShipment", "VERSANDART", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "InstallationCountry", "INCOCTRY", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "IncoLocation", "INCOTLOC", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "IncoToLocation", "INCOTOLOC", false, PropertyDataMapping.Code),
      new SysCodesProperty(SysCodePropertyCategory.Company, "Region", "REGION", false, PropertyDataMapping.Code),
      
      new SysCodesProperty(SysCodePropertyCategory.Documents, "DocumentType", "DOCUMENTTYPE", false, PropertyDataMapping.Code),
    };

        /// <summary>
        /// Same lookup as the overload below, for callers that don't need the mapping.
        /// </summary>
        public bool RepresentsSysCode(
          SysCodePropertyCategory category,
          string propertyName,
          out string dataGroup,
          out bool useShortForm)
        {
            // Exists only to receive the out value, which is then discarded.
            PropertyDataMapping mapping;
            return this.RepresentsSysCode(category, propertyName, out dataGroup, out useShortForm, out mapping);
        }

        /// <summary>
        /// Core lookup that every other overload calls; a miss gives false and fixed default out
        /// values rather than an exception.
        /// </summary>
        public bool RepresentsSysCode(
          SysCodePropertyCategory category,
          string propertyName,
          out string dataGroup,
          out bool useShortForm,
          out PropertyDataMapping mapping)
        {
            // A scan in list order that stops at the first hit, so an earlier entry hides any
            // later one with the same category and name. Null entries and entries with a null
            // FieldName are skipped. Names are compared in invariant culture ignoring case, so
            // Proposal with "basiccurrency" finds the BasicCurrency entry.
            var sysCodesProperty = SysCodeProperties.Properties.FirstOrDefault(x => x != null
            && x.Category == category
            && (x.FieldName?.Equals(propertyName, System.StringComparison.InvariantCultureIgnoreCase) == true));

            // On a miss the data group is an empty string, not null.
            dataGroup = sysCodesProperty != null ? sysCodesProperty.DataGrp : string.Empty;
            // A null entry makes the comparison false, so a miss gives false.
            useShortForm = sysCodesProperty?.UseShortForm == true;
            // On a miss the mapping falls back to Code, the same value most table entries use.
            mapping = sysCodesProperty?.DataMapping ?? PropertyDataMapping.Code;

            return sysCodesProperty != null;
        }

        /// <summary>
        /// The guard is held per instance while the list it protects is static.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Calls the loader at most once for a given instance and appends whatever it returns to
        /// the shared table.
        /// </summary>
        public void InitalizeAdditionalProperties(System.Func<List<SysCodesProperty>> loader)
        {
            if (this._initialized)
            {
                return;
            }
            // The flag is set before the loader runs, so if the loader throws, this instance will
            // not try again and the table stays unchanged.
            this._initialized = true;
            // Added entries go after the built-in ones, so an added entry with a category and name
            // already in the table is never returned.
            Properties.AddRange(loader());
            return;
        }

        /// <summary>
        /// Maps the runtime type of obj to a category, then does the core lookup.
        /// </summary>
        public bool RepresentsSysCode(object obj, string propertyName, out string dataGroup, out bool useShortForm, out PropertyDataMapping mapping)
        {
            // Null, or a type none of the checks below recognise, falls back to Proposal; this
            // overload never produces Documents.
            SysCodePropertyCategory category = SysCodePropertyCategory.Proposal;
            // The checks run one after another and do not stop early, so an object matching more
            // than one type gets the category of the last check it passes.
            if (obj is Proposal)
            {
                category = SysCodePropertyCategory.Proposal;
            }
            if (obj is ConfigurationItem)
            {
                category = SysCodePropertyCategory.Configuration;
            }
            if (obj is Project)
            {
                category = SysCodePropertyCategory.Project;
            }
            if (obj is Element)
            {
                category = SysCodePropertyCategory.Element;
            }
            if (obj is PersonItem)
            {
                category = SysCodePropertyCategory.Person;
            }
            if (obj is CompanyItem)
            {
                category = SysCodePropertyCategory.Company;
            }

            return this.RepresentsSysCode(category, propertyName, out dataGroup, out useShortForm, out mapping);

        }

        /// <summary>
        /// Reads the category from the second-to-last segment of a dotted path and the property
        /// name from the last. For example, "Project.InstallationCountry" splits into Project and
        /// InstallationCountry, and the lookup finds the Project entry. A path with fewer than two
        /// non-empty segments makes Last throw InvalidOperationException.
        /// </summary>
        public bool RepresentsSysCode(string fullPropertyName, out string dataGroup, out bool useShortForm, out PropertyDataMapping mapping)
        {
            // Proposal.LbElements[].UCtInstallationCountry
            var splits = fullPropertyName.Split(".", System.StringSplitOptions.RemoveEmptyEntries);
            // Only the segment directly before the property counts. Earlier segments such as a
            // root entity name are ignored, so "Proposal.LbElements[].X" takes "LbElements[]" as
            // its type.
            var type = splits.SkipLast(1).Last();
            // Compares against the plain type names with exact, case-sensitive matching. Any other
            // text, including collection segments, falls back to Proposal, so category always has
            // a value.
            SysCodePropertyCategory? category = type switch
            {
                nameof(Proposal) => SysCodePropertyCategory.Proposal,
                nameof(ConfigurationItem) => SysCodePropertyCategory.Configuration,
                nameof(Project) => SysCodePropertyCategory.Project,
                nameof(Element) => SysCodePropertyCategory.Element,
                nameof(PersonItem) => SysCodePropertyCategory.Person,
                nameof(CompanyItem) => SysCodePropertyCategory.Company,
                _ => SysCodePropertyCategory.Proposal
            };
            // Compared ignoring case in the core lookup, unlike the type segment above.
            var finalPropertyName = splits.Last();
            // Value is safe to read because the switch has a default branch.
            return this.RepresentsSysCode(category.Value, finalPropertyName, out dataGroup, out useShortForm, out mapping);
        }

    }
}
