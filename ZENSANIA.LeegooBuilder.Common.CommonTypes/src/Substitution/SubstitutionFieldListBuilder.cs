/*
 * Builds dictionaries of substitution field names by reflecting over the public instance
 * properties of domain types such as Proposal, Project and ConfigurationItem. Each Generate method
 * picks its root types and an extraction context. ExtractClassPropertiesWithReflection then turns
 * simple-typed properties into Class.Property keys and passes complex-typed ones to
 * CreateListOfPropertyInfosFromSubClassesWithReflection, which reads one level deeper to produce
 * Class.Sub.Property keys. AddingCustomDefinitionsProperties next appends keys from the custom
 * definitions container, and GenerateSubstituteFields also adds fixed ToNumber, ToShortText and
 * ToLongText variants before sorting. The helpers share no instance state: each Generate method
 * builds its own collections, and the dictionary passed between helpers is changed in place and
 * returned. GetAttributeSubstList separately walks a proposal's configuration tree to map global
 * attribute descriptions to their data types.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using System.Reflection.Metadata;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    /// <summary>
    /// Builds substitution field lists used for document generation and related replacement logic.
    /// </summary>
    public class SubstitutionFieldListBuilder : ISubstitutionFieldListBuilder
    {
        private const string TermIdPrefix = "";
        /// <summary>
        /// Generates fields for check-related substitution.
        /// </summary>
        /// <param name="customDefinitionsContainer">The custom definitions container.</param>
        /// <returns>A dictionary containing substitution keys and field names.</returns>
        public Dictionary<String, String> GenerateCheckFields(ICustomDefinitionsContainer customDefinitionsContainer)
        {
            // Objekte zur Ermittlung der substituierten Felder und deren Reflection-Informationen
            List<PropertyInfo[]> propertyList = new();
            // Collects every PropertyInfo that passes the type filters, at the top level and
            // nested, in the order visited. It is emptied before the method returns.
            List<PropertyInfo> copySubList = new();
            // Maps each field key to a token. For reflected fields the key and the value are the
            // same string, so Proposal.X maps to Proposal.X. Custom definitions map their key to
            // an owner-prefixed property path instead.
            Dictionary<string, string> fieldDictionaryList = new();

            // Six roots are scanned here, more than in the other Generate methods. Each key starts
            // with its root's class name, so roots collide only if two classes share a name, and
            // TryAdd then keeps whichever root came first in this list.
            propertyList.Add(typeof(Proposal).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(Project).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(ConfigurationItem).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            // Configurator, CompanyItem and PersonItem are listed as roots only in this method, so
            // their simple-typed properties appear as keys such as Configurator.X, CompanyItem.X
            // or PersonItem.X.
            propertyList.Add(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Configurator).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(CompanyItem).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(PersonItem).GetProperties(BindingFlags.Public | BindingFlags.Instance));

            // Die Felder der Projektklasse ermitteln (Einzel- oder Grundfelder)
            ExtractClassPropertiesWithReflection(propertyList, copySubList, fieldDictionaryList, SubstitutionExtractionContext.Default, true);

            // ProzessInfos anhängen
            fieldDictionaryList = AddingCustomDefinitionsProperties(customDefinitionsContainer, fieldDictionaryList);

            // Aufräumen
            propertyList.Clear();
            // Both lists are locals, so clearing them only drops their contents early. The
            // returned dictionary keeps no link to them.
            copySubList.Clear();

            // The result holds reflected keys and custom-definition keys, unsorted and without the
            // ToNumber, ToShortText or ToLongText variants that GenerateSubstituteFields adds.
            return fieldDictionaryList;
        }

        /// <summary>
        /// Generates substitution fields used by the document generator.
        /// </summary>
        /// <param name="customDefinitions">The custom definitions container.</param>
        /// <returns>A sorted dictionary of substitution keys and replacement tokens.</returns>
        public SortedDictionary<string, string> GenerateSubstituteFields(ICustomDefinitionsContainer customDefinitions)
        {
            List<PropertyInfo[]> propertyList = new();
            List<PropertyInfo> copySubList = new();
            Dictionary<string, string> fieldDictionaryList = new();
            // Receives the final entries so callers get keys ordered by the default string
            // comparer, which compares strings culture-sensitively, rather than in insertion
            // order.
            SortedDictionary<string, string> fieldSortedListContainer = new();

            // Only Proposal, Project and ConfigurationItem are roots here. Under the Default
            // context, Boolean and Guid properties are dropped.
            propertyList.Add(typeof(Proposal).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(Project).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(ConfigurationItem).GetProperties(BindingFlags.Public | BindingFlags.Instance));

            // Die Felder der Projektklasse ermitteln (Einzel- oder Grundfelder)
            ExtractClassPropertiesWithReflection(propertyList, copySubList, fieldDictionaryList, SubstitutionExtractionContext.Default, true);

            // ProzessInfos anhängen
            fieldDictionaryList = AddingCustomDefinitionsProperties(customDefinitions, fieldDictionaryList);

            // Runs after the custom definitions so that those with a DataGroup also receive their
            // three variants. Every name it inserts goes through Dictionary.Add, so it throws
            // ArgumentException if reflection or the custom definitions have already produced the
            // same key.
            fieldDictionaryList = AddingAdditionalProperties(fieldDictionaryList, customDefinitions);

            // Sortieren der Felder
            foreach (var item in fieldDictionaryList)
            {
                // The keys come from a Dictionary and are therefore distinct, so this Add cannot
                // meet a duplicate. The container orders them as they arrive.
                fieldSortedListContainer.Add(item.Key, item.Value);
            }

            // Aufräumen
            propertyList.Clear();
            copySubList.Clear();

            // Unlike GenerateCheckFields, this result is ordered and includes the fixed variant
            // keys.
            return fieldSortedListContainer;
        }

        /// <summary>
        /// Adds additional property definitions (term-id variants and list-based expansions) to the substitution dictionary.
        /// </summary>
        /// <param name="subFieldDictionaryList">The field dictionary to extend.</param>
        /// <param name="customDefinitionsContainer">The custom definitions container providing list sources.</param>
        /// <returns>The updated substitution field dictionary.</returns>
        public Dictionary<string, string> AddingAdditionalProperties(Dictionary<string, string> subFieldDictionaryList, ICustomDefinitionsContainer customDefinitionsContainer)
        {

            // Short Salutations (Substitutionseigener Wert)
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.Person1.ShortSalutation" , subFieldDictionaryList);
            // This block of ten calls inserts the ShortSalutation names as plain keys mapping to
            // themselves: four persons, three owners, two signatures and the representative.
            // Unlike the groups below, they get no ToNumber, ToShortText or ToLongText variants.
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.Person2.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.Person3.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.Person4.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.PersonOwner1.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.PersonOwner2.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.PersonOwner3.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.PersonSignature1.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.PersonSignature2.ShortSalutation", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties("Proposal.RepresentativePerson.ShortSalutation", subFieldDictionaryList);

            // Project
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Project.ProjectType", subFieldDictionaryList);
            // Each ExpandSubFieldDictionaryList call adds three keys, so the five Project fields
            // yield fifteen. For example, Project.BusinessField becomes
            // Project.BusinessField.ToNumber, Project.BusinessField.ToShortText and
            // Project.BusinessField.ToLongText.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Project.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Project.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Project.SFPriority", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Project.SFProjectExit", subFieldDictionaryList);

            // Proposal
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.ProposalType", subFieldDictionaryList);
            // The fifteen Proposal-level field names in this block add forty-five keys.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.StatusBA", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.StatusGK", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Role3", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Role4", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.BasicCurrency", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.TargetCurrency", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Product", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Probability", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.OrderAward", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.IncoTerms", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.BasicIncoToLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.IncoToLocation", subFieldDictionaryList);

            //  Proposal.Company1
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.Country", subFieldDictionaryList);
            // Company1, Company2, Company3, Company4 and RepresentativeCompany each list the same
            // thirteen field names in the same order, giving thirty-nine keys per block. Every
            // company slot therefore offers the same set of tokens.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.CompanyType", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.SalesRegion", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.CustomerPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.TermOfPayment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.TermOfDelivery", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.TypeOfShipment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.Region", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.PostOfficeBoxDescription", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.IncoLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company1.IncoToLocation", subFieldDictionaryList);

            //  Proposal.Company2
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.Country", subFieldDictionaryList);
            // The same thirteen field names as the Company1 block, under the Company2 prefix.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.CompanyType", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.SalesRegion", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.CustomerPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.TermOfPayment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.TermOfDelivery", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.TypeOfShipment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.Region", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.PostOfficeBoxDescription", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.IncoLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company2.IncoToLocation", subFieldDictionaryList);

            //  Proposal.Company3
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.Country", subFieldDictionaryList);
            // The same thirteen field names again, under the Company3 prefix.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.CompanyType", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.SalesRegion", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.CustomerPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.TermOfPayment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.TermOfDelivery", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.TypeOfShipment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.Region", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.PostOfficeBoxDescription", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.IncoLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company3.IncoToLocation", subFieldDictionaryList);

            //  Proposal.Company4
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.Country", subFieldDictionaryList);
            // The same thirteen field names again, under the Company4 prefix.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.CompanyType", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.SalesRegion", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.CustomerPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.TermOfPayment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.TermOfDelivery", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.TypeOfShipment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.Region", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.PostOfficeBoxDescription", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.IncoLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Company4.IncoToLocation", subFieldDictionaryList);

            //  Proposal.RepresentativeCompany
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.Country", subFieldDictionaryList);
            // The same thirteen field names again, under the RepresentativeCompany prefix.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.CompanyType", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.SalesRegion", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.CustomerPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.TermOfPayment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.TermOfDelivery", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.TypeOfShipment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.Region", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.PostOfficeBoxDescription", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.IncoLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativeCompany.IncoToLocation", subFieldDictionaryList);

            // Person
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Person.BusinessField", subFieldDictionaryList);
            // The Person and Company names carry no Proposal prefix. They are added as fixed
            // strings, so they appear whether or not the reflected roots produced matching base
            // keys.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Person.Gender", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Person.Position", subFieldDictionaryList);

            //  Proposal.Person1
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Person1.Position", subFieldDictionaryList);

            //  Proposal.Person2
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Person2.Position", subFieldDictionaryList);

            //  Proposal.Person3
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Person3.Position", subFieldDictionaryList);

            //  Proposal.Person4
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.Person4.Position", subFieldDictionaryList);

            //  Proposal.PersonOwner1
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.PersonOwner1.Position", subFieldDictionaryList);

            //  Proposal.PersonOwner2
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.PersonOwner2.Position", subFieldDictionaryList);

            //  Proposal.PersonOwner3
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.PersonOwner3.Position", subFieldDictionaryList);

            //  Proposal.PersonSignature1
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.PersonSignature1.Position", subFieldDictionaryList);

            //  Proposal.PersonSignature2
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.PersonSignature2.Position", subFieldDictionaryList);

            //  Proposal.RepresentativePerson
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Proposal.RepresentativePerson.Position", subFieldDictionaryList);

            // Company
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.Country", subFieldDictionaryList);
            // The unprefixed Company block repeats the thirteen field names used for the
            // proposal's company slots, adding another thirty-nine keys.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.CompanyType", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.SalesRegion", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.CustomerPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.TermOfPayment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.TermOfDelivery", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.TypeOfShipment", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.InstallationCountry", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.Region", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.PostOfficeBoxDescription", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.IncoLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Company.IncoToLocation", subFieldDictionaryList);

            // Element
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.ElementGroup", subFieldDictionaryList);
            // Element and ConfigurationItem.Element list the same eight field names, once
            // standalone and once under the configuration item's Element path.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.TypeOfProcurement", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.Unit", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.TechnicalArea", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.ProductPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.Department", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("Element.PriceFamily", subFieldDictionaryList);

            // ConfigurationItem
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.ElementGroup", subFieldDictionaryList);
            // These names have the same three-part shape that nested extraction builds for the
            // Element property of ConfigurationItem, with ConfigurationItem as the main class and
            // Element as the sub-class.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.BusinessField", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.TypeOfProcurement", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.Unit", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.TechnicalArea", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.ProductPriceGroup", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.Department", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Element.PriceFamily", subFieldDictionaryList);

            //  ConfigurationItem
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.TechnicalArea", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.TypeOfProcurement", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.ProductPriceGroup", subFieldDictionaryList);
            // Deliver1 with DeliverTyp1 and Deliver2 with DeliverTyp2 are expanded as separate
            // names. The thirteen ConfigurationItem fields in this block add thirty-nine keys.
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Deliver1", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.DeliverTyp1", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Deliver2", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.DeliverTyp2", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Department", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Incoterm", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.PricePeriod", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.IncotermSourceLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.IncotermDestinationLocation", subFieldDictionaryList);
            subFieldDictionaryList = ExpandSubFieldDictionaryList("ConfigurationItem.Unit", subFieldDictionaryList);


            // Custom Definitions
            foreach (var item in customDefinitionsContainer.ElementCustomDefinitions.Union(customDefinitionsContainer.ProjectCustomDefinitions)
                                                                                   .Union(customDefinitionsContainer.ProposalCustomDefinitions)
                                                                                   .Union(customDefinitionsContainer.ConfigurationItemCustomDefinitions)
                                                                                   .Union(customDefinitionsContainer.CompanyCustomDefinitions)
                                                                                   .Where(item => !string.IsNullOrEmpty(item.Value.DataGroup)))
            {
                // Union merges the element, project, proposal, configuration item and company
                // definitions, removing only pairs that are equal as whole key/value pairs. Only
                // definitions with a non-empty DataGroup are expanded, by key. A key already
                // expanded above, or one present in two containers with different values, reaches
                // Dictionary.Add a second time and throws ArgumentException.
                subFieldDictionaryList = ExpandSubFieldDictionaryList(item.Key, subFieldDictionaryList);
            }

            // Before the custom definitions, the fixed calls above add 430 keys: 10
            // ShortSalutation entries plus 140 expanded names times three variants.
            return subFieldDictionaryList;
        }

        /// <summary>
        /// Expands a field dictionary with common "To*" variants for a given property name.
        /// </summary>
        /// <param name="property">The property name tokens (e.g. "Project.ProjectType").</param>
        /// <param name="subFieldDictionaryList">The field dictionary.</param>
        /// <returns>The updated field dictionary.</returns>
        private Dictionary<string, string> ExpandSubFieldDictionaryList(string property, Dictionary<string, string> subFieldDictionaryList)
        {
            // For Project.ProjectType the three keys are Project.ProjectType.ToNumber,
            // Project.ProjectType.ToShortText and Project.ProjectType.ToLongText, each mapping to
            // itself. They are added in this order, so if a later one already exists, the earlier
            // ones stay inserted when the exception leaves this method.
            subFieldDictionaryList = InsertAdditionalProperties(property + ".ToNumber", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties(property + ".ToShortText", subFieldDictionaryList);
            subFieldDictionaryList = InsertAdditionalProperties(property + ".ToLongText", subFieldDictionaryList);

            // Returns the same instance it received. Reassigning the caller's variable changes
            // nothing about which dictionary is filled.
            return subFieldDictionaryList;
        }

        /// <summary>
        /// Inserts an additional property key/value pair into the substitution dictionary.
        /// </summary>
        /// <param name="property">The property name token used both as key and value.</param>
        /// <param name="subFieldDictionaryList">The dictionary to extend.</param>
        /// <returns>The updated dictionary.</returns>
        public Dictionary<string, string> InsertAdditionalProperties(string property, Dictionary<string, string> subFieldDictionaryList)
        {
            // Key and value are the same string. Dictionary.Add throws ArgumentException when the
            // key already exists and ArgumentNullException when it is null, so each name must be
            // passed at most once and never as null.
            subFieldDictionaryList.Add(property, property ?? "");

            // The dictionary is changed in place, and the return value is the argument itself.
            return subFieldDictionaryList;
        }

        /// <summary>
        /// Generates attribute-related substitution fields.
        /// </summary>
        /// <returns>A dictionary containing attribute substitution keys and field names.</returns>
        public Dictionary<String, String> GenerateAttributeProperties()
        {
            // Objekte zur Ermittlung der substituierten Felder und deren Reflection-Informationen
            List<PropertyInfo[]> propertyList = new();
            List<PropertyInfo> copySubList = new();
            // Collects GlobalAttribute fields only. No custom definitions or variant keys are
            // merged into it.
            Dictionary<string, string> fieldDictionaryList = new();

            // GlobalAttribute is the only root, and its simple-typed properties become
            // GlobalAttribute.X keys. Whether its complex-typed properties are inspected depends
            // on the substring tests on its full type name. If they are, the false flag selects
            // the stricter branch of the nested-type checks.
            propertyList.Add(typeof(GlobalAttribute).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            
            // Die Felder der Projektklasse ermitteln (Einzel- oder Grundfelder)
            ExtractClassPropertiesWithReflection(propertyList, copySubList, fieldDictionaryList, SubstitutionExtractionContext.Default, false);

            // Aufräumen
            propertyList.Clear();
            copySubList.Clear();

            // Under the Default context Boolean and Guid properties are absent, so the result
            // holds only string, Int32, DateTime, Double and Decimal based fields.
            return fieldDictionaryList;
        }

        /// <summary>
        /// Generates the list of fields that may be selected/used in query conditions of document generator.
        /// </summary>
        /// <param name="customDefinitionsContainer">The custom definitions container.</param>
        /// <returns>A dictionary containing query condition keys and field names.</returns>
        public Dictionary<String, String> GenerateQueryConditionFields(ICustomDefinitionsContainer customDefinitionsContainer)
        {
            List<PropertyInfo[]> propertyList = new();
            List<PropertyInfo> copySubList = new();
            Dictionary<string, string> fieldDictionaryList = new();

            // Same roots as GenerateSubstituteFields, but the DocumentGeneratorQuery context keeps
            // Boolean properties, nullable ones included. Guid properties are still dropped.
            propertyList.Add(typeof(Proposal).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(Project).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(ConfigurationItem).GetProperties(BindingFlags.Public | BindingFlags.Instance));

            // Die Felder der Projektklasse ermitteln (Einzel- oder Grundfelder)
            ExtractClassPropertiesWithReflection(propertyList, copySubList, fieldDictionaryList, SubstitutionExtractionContext.DocumentGeneratorQuery, true);

            // ProzessInfos anhängen
            fieldDictionaryList = AddingCustomDefinitionsProperties(customDefinitionsContainer, fieldDictionaryList);

            // Unlike GenerateSubstituteFields, no fixed variant keys are added and the result is
            // not sorted. The local lists are not cleared here and simply go out of scope.
            return fieldDictionaryList;
        }

        /// <summary>
        /// Extracts properties for the provided main classes using reflection and fills substitution list structures.
        /// </summary>
        /// <param name="propertyList">The list of property arrays for the main objects.</param>
        /// <param name="copySubList">A temporary list used to collect property info instances.</param>
        /// <param name="fieldDictionaryList">The dictionary collecting substitution keys and field names.</param>
        /// <param name="substitutionExtractionContext">The extraction context deciding which property types are relevant.</param>
        /// <param name="withLeegooBuilderContainer">Indicator whether the dictionary contains LeegooBuilder container markers.</param>
        private void ExtractClassPropertiesWithReflection(List<PropertyInfo[]> propertyList, List<PropertyInfo> copySubList, Dictionary<string, string> fieldDictionaryList, SubstitutionExtractionContext substitutionExtractionContext, bool withLeegooBuilderContainer)
        {
            // The outer loop visits the roots in the order they were added to propertyList. That
            // order decides which entry wins when TryAdd meets an existing key.
            foreach (PropertyInfo[] propertyInfo in propertyList)
            {
                foreach (PropertyInfo info in propertyInfo)
                {

                    // The type test is a substring match on Type.ToString(), so wrapped types also
                    // qualify. For example, int? prints as System.Nullable`1[System.Int32] and
                    // passes via Int32, and List<string> contains System.String in its name and
                    // passes too. Int64, Single and other types not named here fall to the else
                    // branch. Guid passes only in the ConfiguratorMaintenance context.
                    if (info.PropertyType.ToString().Contains("String") || info.PropertyType.ToString().Contains("Int32") ||
                        info.PropertyType.ToString().Contains("DateTime") || info.PropertyType.ToString().Contains("Boolean")
                        || info.PropertyType.ToString().Contains("Double")
                        || info.PropertyType.ToString().Contains("Decimal")
                        || (substitutionExtractionContext is SubstitutionExtractionContext.ConfiguratorMaintenance 
                            && info.PropertyType.ToString().Contains("Guid")))
                    {
                        // Boolean properties, bool? included, are kept only for
                        // DocumentGeneratorQuery. Every other type that passed the test above is
                        // kept in any context.
                        if (substitutionExtractionContext is SubstitutionExtractionContext.DocumentGeneratorQuery || !info.PropertyType.ToString().Contains("Boolean"))
                        {
                            // Every accepted top-level property is recorded here, even if its key
                            // turns out to be a duplicate that TryAdd ignores.
                            copySubList.Add(info);
                            // ReflectedType is the root type that GetProperties was called on, so
                            // inherited properties are keyed under the root's name. A property X
                            // declared on a base class of Proposal still yields Proposal.X.
                            var fieldKey = info.ReflectedType?.Name + "." + info.Name;
                            // TryAdd keeps the first value when two roots or two properties
                            // produce the same key.
                            fieldDictionaryList.TryAdd(fieldKey, fieldKey ?? "");

                            // ToLongSpell-Zusatz
                            if (info.PropertyType.ToString().Contains("DateTime"))
                            {
                                // DateTime properties, DateTime? included, get a second key. For
                                // example, a property D on Project yields both Project.D and
                                // Project.D.ToLongSpell.
                                var fieldKeyToLongSpell = $"{info.ReflectedType?.Name}.{info.Name}.{"ToLongSpell" }";

                                fieldDictionaryList.TryAdd(fieldKeyToLongSpell, fieldKeyToLongSpell ?? "");
                            }
                        }
                    }
                    else if (info.ReflectedType.FullName.Contains(".Proposal") && info.Name != "Project" 
                            || info.ReflectedType.FullName.Contains(".Project") 
                            || (info.ReflectedType.FullName.Contains(".ConfigurationItem") && (info.Name == "Element")))
                    {
                        // A complex property is inspected only when the root's full type name
                        // contains ".Proposal" (any property except one named Project), ".Project"
                        // (any property), or ".ConfigurationItem" (only the property named
                        // Element). Because && binds tighter than ||, the Project-name exclusion
                        // applies to the Proposal test alone. Complex properties of other roots
                        // produce no keys.
                        CreateListOfPropertyInfosFromSubClassesWithReflection(info, copySubList, fieldDictionaryList, substitutionExtractionContext, withLeegooBuilderContainer);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively collects property infos from nested sub-classes using reflection.
        /// </summary>
        /// <param name="info">The property info of the sub-property to inspect.</param>
        /// <param name="copySubList">A temporary list collecting property info instances.</param>
        /// <param name="fieldDictionaryList">The dictionary collecting substitution keys and field names.</param>
        /// <param name="substitutionExtractionContext">The extraction context deciding which property types are relevant.</param>
        /// <param name="withLeegooBuilderContainer">Indicator whether the dictionary contains LeegooBuilder container markers.</param>
        private void CreateListOfPropertyInfosFromSubClassesWithReflection(PropertyInfo info, List<PropertyInfo> copySubList, Dictionary<string, string> fieldDictionaryList, SubstitutionExtractionContext substitutionExtractionContext, bool withLeegooBuilderContainer)
        {
            // A nested class is inspected only if its type name starts with the
            // "ZENSANIA.LeegooBuilder.Core" prefix, or if container markers are requested, in
            // which case every non-leaf type qualifies. The length check keeps Substring from
            // throwing on shorter names.
            if ((info.PropertyType.ToString().Length > "ZENSANIA.LeegooBuilder.Core".Length
                 && info.PropertyType.ToString().Substring(0, "ZENSANIA.LeegooBuilder.Core".Length) == "ZENSANIA.LeegooBuilder.Core")
                || withLeegooBuilderContainer)
            {
                // Without container markers, the type must start with the prefix checked above and
                // must also pass the exclusions below before its properties are read.
                if (!withLeegooBuilderContainer)
                {
                    // Excluded here are types whose names contain Repository, ObjectChangeTracker
                    // or the ZENSANIA.LeegooBuilder.Core text, and types whose direct base type's
                    // name contains LeegooBuilderContainer.
                    if (info.PropertyType.ToString().IndexOf("Repository") == -1
                        && info.PropertyType.ToString().IndexOf("ZENSANIA.LeegooBuilder.Core") == -1
                        && info.PropertyType.BaseType.ToString().IndexOf("LeegooBuilderContainer") == -1
                        && info.PropertyType.ToString().IndexOf("ObjectChangeTracker") == -1)
                    {
                        // The root's name and the property's own name become the first two key
                        // parts. For example, Proposal and Company1 produce keys of the form
                        // Proposal.Company1.X.
                        ExtractSubClassPropertiesWithReflection(info.PropertyType.GetProperties(BindingFlags.Public | BindingFlags.Instance), info.ReflectedType.Name, info.Name, copySubList, fieldDictionaryList, substitutionExtractionContext, false);
                    }
                }
                else
                {
                    // This branch admits any complex type except repositories, change trackers,
                    // types whose direct base type's name contains LeegooBuilderContainer, and
                    // types with no base type, which covers interfaces and System.Object. The null
                    // test also keeps the BaseType.ToString call from throwing.
                    if (info.PropertyType.ToString().IndexOf("Repository") == -1 && info.PropertyType.BaseType != null && info.PropertyType.BaseType.ToString().IndexOf("LeegooBuilderContainer") == -1
                        && info.PropertyType.ToString().IndexOf("ObjectChangeTracker") == -1)
                    {
                        // Passing true lets the nested scan also emit keys for properties whose
                        // type names contain ZENSANIA.LeegooBuilder.Core, instead of skipping
                        // them.
                        ExtractSubClassPropertiesWithReflection(info.PropertyType.GetProperties(BindingFlags.Public | BindingFlags.Instance), info.ReflectedType.Name, info.Name, copySubList, fieldDictionaryList, substitutionExtractionContext, true);
                    }

                }
            }
        }

        /// <summary>
        /// Extracts properties from a nested sub-class using reflection and appends substitution keys.
        /// </summary>
        /// <param name="propertyInfo">The property info array of the sub-class.</param>
        /// <param name="mainClassName">The name of the main class (for building substitution keys).</param>
        /// <param name="subClassName">The name of the sub-class (for building substitution keys).</param>
        /// <param name="copySubList">A temporary list collecting property info instances.</param>
        /// <param name="fieldDictionaryList">The dictionary collecting substitution keys and field names.</param>
        /// <param name="substitutionExtractionContext">The extraction context deciding which property types are relevant.</param>
        /// <param name="withLeegooBuilderContainer">Indicator whether the dictionary contains LeegooBuilder container markers.</param>
        private void ExtractSubClassPropertiesWithReflection(PropertyInfo[] propertyInfo, string mainClassName, string subClassName, List<PropertyInfo> copySubList, Dictionary<string, string> fieldDictionaryList,SubstitutionExtractionContext substitutionExtractionContext, bool withLeegooBuilderContainer)
        {
            // Scans one level only. Nested properties that fail the type test are not descended
            // into, so keys built here never exceed three parts.
            foreach (PropertyInfo info in propertyInfo)
            {
                // The tests mirror the top level, with one addition: when container markers are
                // on, a property whose type name contains ZENSANIA.LeegooBuilder.Core also counts
                // as a field. A reference to another core object then gets a key of its own rather
                // than being expanded.
                if (info.PropertyType.ToString().Contains("String") || info.PropertyType.ToString().Contains("Int32") ||
                    info.PropertyType.ToString().Contains("DateTime") || info.PropertyType.ToString().Contains("Boolean")
                     || info.PropertyType.ToString().Contains("Double")
                     || info.PropertyType.ToString().Contains("Decimal")
                     || ((substitutionExtractionContext is SubstitutionExtractionContext.ConfiguratorMaintenance && info.PropertyType.ToString().Contains("Guid")) || (withLeegooBuilderContainer && info.PropertyType.ToString().IndexOf("ZENSANIA.LeegooBuilder.Core") != -1))) // (Dictionary mit LeegooBuilderContainer) oder Configurator.MaintenanceSystemVariables (keine Proposal)
                {
                    // Same Boolean rule as the top level: Boolean properties are kept only for
                    // DocumentGeneratorQuery.
                    if (
                        substitutionExtractionContext is SubstitutionExtractionContext.DocumentGeneratorQuery
                        || !info.PropertyType.ToString().Contains("Boolean"))
                    {
                        copySubList.Add(info);

                        var excludedPropertyNames = "";

                        foreach (var attributeData in info.GetCustomAttributesData())
                        {
                            foreach (var namedArgument in attributeData.NamedArguments)
                            {
                                var valueIndex = namedArgument.TypedValue.Value.ToString().IndexOf('/');
                                var valueName = namedArgument.TypedValue.Value.ToString();

                                excludedPropertyNames += valueName;
                            }
                        }

                        // The key has the shape main.sub.property, so Proposal, Company1 and
                        // Country give Proposal.Company1.Country, the same form as the names
                        // AddingAdditionalProperties expands. No ToLongSpell variant is added at
                        // this level, even for DateTime properties.
                        string fieldKey = mainClassName + "." + subClassName + "." + info.Name;

                        // Keeps the first entry when two sub-properties yield the same three-part
                        // key, so a duplicate never throws here.
                        if (!fieldDictionaryList.ContainsKey(fieldKey))
                        {
                            fieldDictionaryList.Add(mainClassName + "." + subClassName + "." + info.Name, mainClassName + "." + subClassName + "." + info.Name);
                        }

                        SubstitutionFieldListItem newItem = new SubstitutionFieldListItem();
                        newItem.FieldClassName = info.ReflectedType.Name;
                        newItem.FieldClassProperty = info.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a dictionary mapping global attribute names to their variable data types for the given proposal configuration.
        /// </summary>
        /// <param name="docuProposal">The proposal providing access to the configuration tree.</param>
        /// <returns>A dictionary keyed by attribute description containing the attribute data type.</returns>
        public Dictionary<string, string> GetAttributeSubstList(Proposal docuProposal)
        {

            // Keyed by attribute Description, with the attribute's VariableDataType as the value.
            Dictionary<string, string> globalAttrList = new Dictionary<string, string>();

            // Requires docuProposal, its Configuration, Root and RootTreeItem to be non-null. The
            // walk order decides which occurrence of a repeated description is recorded.
            foreach (var proposalConfigurationItemTreeItem in docuProposal.Configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
            {
                // Null tree items and items without an attribute list are skipped rather than
                // causing an error.
                if (proposalConfigurationItemTreeItem != null && proposalConfigurationItemTreeItem.Value.GlobalAttributes != null)
                {
                    for (int count = 0; count < proposalConfigurationItemTreeItem.Value.GlobalAttributes.Count; count++)
                    {
                        // The first occurrence wins. If two items carry attributes with the same
                        // Description, the data type of the one visited first is kept and later
                        // ones are ignored.
                        if (!globalAttrList.ContainsKey(proposalConfigurationItemTreeItem.Value.GlobalAttributes[count].Description))
                        {
                            globalAttrList.Add(proposalConfigurationItemTreeItem.Value.GlobalAttributes[count].Description, proposalConfigurationItemTreeItem.Value.GlobalAttributes[count].VariableDataType);
                        }
                    }
                }
            }

            // An empty tree, or one whose items carry no global attributes, yields an empty
            // dictionary.
            return globalAttrList;
        }

        /// <summary>
        /// Generates substitution fields used by the configurator (system variables).
        /// </summary>
        /// <param name="isConfiguratorMaintenance">Indicates whether the configurator maintenance context is used.</param>
        /// <returns>A dictionary of substitution keys and field names.</returns>
        public Dictionary<String, String> GenerateConfiguratorSystemVariables(bool isConfiguratorMaintenance)
        {
            // Objekte zur Ermittlung der substituierten Felder und deren Reflection-Informationen
            List<PropertyInfo[]> propertyList = new();
            List<PropertyInfo> copySubList = new();
            Dictionary<string, string> fieldDictionaryList = new();

            // Same three roots as GenerateSubstituteFields. The flag selects
            // ConfiguratorMaintenance, which also admits Guid properties, or Default otherwise.
            // Boolean properties are excluded in both cases.
            propertyList.Add(typeof(Proposal).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(Project).GetProperties(BindingFlags.Public | BindingFlags.Instance));
            propertyList.Add(typeof(ConfigurationItem).GetProperties(BindingFlags.Public | BindingFlags.Instance));

            // Die Felder der Projektklasse ermitteln (Einzel- oder Grundfelder)
            ExtractClassPropertiesWithReflection(propertyList, copySubList, fieldDictionaryList, isConfiguratorMaintenance ? SubstitutionExtractionContext.ConfiguratorMaintenance : SubstitutionExtractionContext.Default, true);

            // Aufräumen
            propertyList.Clear();
            copySubList.Clear();

            // No custom definitions or variant keys are added, so the result holds only reflected
            // fields.
            return fieldDictionaryList;
        }

        /// <summary>
        /// Adds process-defined custom definitions (e.g. DynamicParameters) to an existing substitution field dictionary.
        /// </summary>
        /// <param name="customDefinitionsContainer">The custom definitions container.</param>
        /// <param name="fields">The dictionary to extend.</param>
        /// <returns>The updated substitution field dictionary.</returns>
        public Dictionary<String, String> AddingCustomDefinitionsProperties(ICustomDefinitionsContainer customDefinitionsContainer, Dictionary<String, String> fields)
        {

            // Dynamische Parameter in Substitute-Felder einfügen -> NUR PROJEKT!
            foreach (var item in customDefinitionsContainer.ProjectCustomDefinitions)
            {
                // The first writer wins across all five groups. Project keys are checked first, so
                // an identical key in a later container is skipped.
                if (!fields.ContainsKey(item.Key))
                {
                    // Project definitions map to Project plus the definition's CustomPropertyName.
                    // For example, a key K whose CustomPropertyName is P yields K mapped to
                    // Project.P.
                    fields.Add(item.Key, $"Project.{item.Value.CustomPropertyName}");
                }
            }

            // Dynamische Parameter in Substitute-Felder einfügen -> NUR PROPOSAL!
            foreach (var item in customDefinitionsContainer.ProposalCustomDefinitions)
            {
                if (!fields.ContainsKey(item.Key))
                {
                    // Proposal definitions use the Proposal prefix in the same way, for keys not
                    // already taken by project definitions.
                    fields.Add(item.Key, $"Proposal.{item.Value.CustomPropertyName}");
                }
            }

            // Dynamische Parameter in Substitute-Felder einfügen -> NUR COMPONENT!
            foreach (var item in customDefinitionsContainer.ConfigurationItemCustomDefinitions)
            {
                if (!fields.ContainsKey(item.Key))
                {
                    // Configuration item definitions use the ConfigurationItem prefix in the same
                    // way.
                    fields.Add(item.Key, $"ConfigurationItem.{item.Value.CustomPropertyName}");
                }
            }

            // Dynamische Parameter in Substitute-Felder einfügen -> NUR ELEMENT!
            foreach (var item in customDefinitionsContainer.ElementCustomDefinitions)
            {
                if (!fields.ContainsKey(item.Key))
                {
                    // Element definitions are routed through the configuration item, giving
                    // ConfigurationItem.Element.P. This matches the nested key shape built for
                    // ConfigurationItem's Element property.
                    fields.Add(item.Key, $"ConfigurationItem.Element.{item.Value.CustomPropertyName}");
                }
            }

            // Dynamische Parameter in Substitute-Felder einfügen -> NUR COMPANY!
            foreach (var item in customDefinitionsContainer.CompanyCustomDefinitions)
            {
                if (!fields.ContainsKey(item.Key))
                {
                    // Company definitions map the key to itself rather than to a prefixed property
                    // path.
                    fields.Add(item.Key, $"{item.Key}");
                }
            }

            // The passed dictionary is changed in place and returned, so a caller that reassigns
            // the result still holds the same instance.
            return fields;
        }

        /// <summary>
        /// Represents the substitution context used when extracting properties.
        /// </summary>
        private enum SubstitutionExtractionContext
        {
            /// <summary>
            /// Default is the zero value, so default(SubstitutionExtractionContext) selects it. It
            /// keeps string, Int32, DateTime, Double and Decimal based types but drops Boolean and
            /// Guid.
            /// </summary>
            Default = 0,
            /// <summary>
            /// Only this context keeps Boolean properties, at both nesting levels.
            /// </summary>
            DocumentGeneratorQuery = 1,
            /// <summary>
            /// Only this context admits Guid properties. GenerateConfiguratorSystemVariables is the
            /// only method here that selects it.
            /// </summary>
            ConfiguratorMaintenance = 2
        }
    }
}
