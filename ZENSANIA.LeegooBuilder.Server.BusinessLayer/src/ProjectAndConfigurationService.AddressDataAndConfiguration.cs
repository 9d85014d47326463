/*
 * Provides address data, complement tables, concurrent engineering, configuration editing,
 * specialized texts, price profiles and configuration protocol operations, mostly by forwarding
 * each call to a resolved service such as CompaniesAndPersonsService, ComplementTableService,
 * ConfigurationService or ConfigurationProtocolService. Many configuration calls take no proposal
 * argument and act on CurrentProposal, so a proposal must be current before they are used. New
 * companies and persons get their ID from the generator methods and are then passed to program
 * event scripts, and a script that reports errors makes the call throw. The logic kept in this
 * file is placeholder substitution: changed configurator attributes are matched against "<|...|>"
 * fields in descriptions within one component's branch, and each matching item gets its
 * SubstitutedDescription rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
// using ZENSANIA.LeegooBuilder.Common.BusinessLogic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Users;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ComplementTables;

using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;
using ConstructionKitItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitItem;
using ConstructionKitHeader = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitHeader;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using ComponentDictionaryEntry = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ComponentDictionaryEntry;
using CompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        #region Adressdatenverwaltung

        /// <summary>
        /// Creates a company in three steps: the data layer builds the instance, an ID is generated
        /// with that instance as input, then the OnInitializeNewCompany event script runs on the
        /// finished object. The ID is set before the script runs, so the script sees it. Script
        /// errors throw instead of returning a half-initialized company.
        /// </summary>
        public CompanyItem NewCompany()
        {
            // The company is created but not saved here; the caller decides when to persist it.
            var company = CompaniesAndPersonsService.NewCompany();
            company.CompanyID = GenerateNewCompanyId(new CreateNewCompanyIdArgs { Instance = company });
            //Programmereignismethode ausführen
            var ret = ProgramEventService.InitializeNewCompany(new InitializeNewCompanyArgs { Company = company }, out _);
            // The out value of the event call is discarded; only HasErrors decides whether the
            // call fails.
            if (ret.HasErrors) throw new Exception("Error executing program event script 'OnInitializeNewCompany'.");
            return company;
        }

        /// <summary>
        /// Creates a company marked as an interested party. The type and flag are set before the ID
        /// is generated, so the ID generator sees them. Unlike NewCompany, no initialize event
        /// script runs.
        /// </summary>
        public CompanyItem NewInterestedParty()
        {
            var company = CompaniesAndPersonsService.NewCompany();
            // Company type 2 together with IsInterestedParty = 1 is what sets an interested party
            // apart from a company made by NewCompany.
            company.CompanyType = 2;
            company.IsInterestedParty = 1;
            company.CompanyID = this.GenerateNewCompanyId(new CreateNewCompanyIdArgs { Instance = company});
            return company;
        }
        
        /// <summary>
        /// Loads the persons of one company, narrowed by the given filter query.
        /// </summary>
        public Persons GetPersonsByCompanyIDWithFilter(Guid companyID, FilterQuery filterPerson)
        {
            return CompaniesAndPersonsService.GetPersonsByCompanyIDWithFilter(companyID, filterPerson);
        }

        /// <summary>
        /// Loads the persons that are linked to application users, narrowed by the filter query.
        /// </summary>
        public Persons LoadPersonsOfAllLBUsers(FilterQuery filterPerson)
        {
            return CompaniesAndPersonsService.LoadPersonsOfAllLBUsers(filterPerson);
        }

        /// <summary>
        /// Saves the person through the data service and returns its error info rather than
        /// throwing.
        /// </summary>
        public CoreErrorInfo SavePerson(PersonItem personItem)
        {
            return CompaniesAndPersonsService.SavePerson(personItem);
        }
        /// <summary>
        /// Creates a person for the given company, generates the person ID and runs the
        /// OnInitializeNewPerson event script. The owning company is loaded by primary key so that
        /// both the ID generator and the event script receive it along with the new person.
        /// </summary>
        public PersonItem NewPerson(Guid companyId)
        {
            var person = CompaniesAndPersonsService.NewPerson(companyId);

            // Erzeuge eine PersonenID durch Programmereignismethode bzw. verwende die generierte PersonenID
            var company = CompaniesAndPersonsService.GetCompanyByPrimaryKey(companyId);
            // Passing the company lets the ID generator build person IDs that depend on the owning
            // company.
            var args = new CreateNewPersonIdArgs
            {
                Instance = person,
                Company = company
            };
            // The ID is assigned before the initialize script runs, so the script works on a
            // person that already has its final ID.
            person.PersonID = GenerateNewPersonId(args);

            //Programmereignismethode ausführen
            var ret =
                ProgramEventService.InitializeNewPerson(new InitializeNewPersonArgs {Person = person, Company = company}, out _);
            // The event's out value is discarded; an error result aborts creation with an
            // exception, and the new person is not returned.
            if (ret.HasErrors) throw new Exception("Error executing program event script 'OnInitializeNewPerson'.");
            return person;
        }

        /// <summary>
        /// Deletes the person with the given internal ID and reports problems through
        /// CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo DeletePerson(Guid ID)
        {
            return CompaniesAndPersonsService.DeletePerson(ID); 
        }

        /// <summary>
        /// Returns the application users linked to the given internal person ID.
        /// </summary>
        public LBUsers GetLBUsersByPersonID(Guid personID)
        {
            return CompaniesAndPersonsService.GetLBUsersByPersonID(personID);
        }

        /// <summary>
        /// The company ID is nullable, so the call is also valid when no company is given.
        /// </summary>
        public CompanyCustomDefinitionValues LoadCustomDefinitionValues(Guid? companyID)
        {
            return CompaniesAndPersonsService.LoadCustomDefinitionValues(companyID);
        }

        /// <summary>
        /// Fills the custom definition values into the passed company object instead of returning
        /// them.
        /// </summary>
        public void LoadCompanyCustomDefinitionValues(CompanyItem company)
        {
            CompaniesAndPersonsService.LoadCompanyCustomDefinitionValues(company);
        }

        /// <summary>
        /// Checks the readable company ID string, not the internal Guid key.
        /// </summary>
        public bool CompanyIDExists(string companyID)
        {
            return CompaniesAndPersonsService.CompanyIDExists(companyID);
        }

        /// <summary>
        /// Checks the readable person ID string, not the internal Guid key.
        /// </summary>
        public bool PersonIDExists(string personID)
        {
            return CompaniesAndPersonsService.PersonIDExists(personID);
        }

        /// <summary>
        /// Takes the internal Guid key, unlike CompanyIDExists, which takes the readable ID.
        /// </summary>
        public bool CompanyIsInUse(Guid internalCompanyID)
        {
            return CompaniesAndPersonsService.CompanyIsInUse(internalCompanyID);
        }

        /// <summary>
        /// Takes the internal Guid key of the person.
        /// </summary>
        public bool PersonIsInUse(Guid internalPersonID)
        {
            return CompaniesAndPersonsService.PersonIsInUse(internalPersonID);
        }

        /// <summary>
        /// Returns entity DTO companies wrapped in a Result, so callers read success or errors from
        /// the wrapper rather than from an exception.
        /// </summary>
        public Result<ApplyQueryResult<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyItem>>> LoadCompanies(LoadCompaniesParameter parameter)
        {
            return CompaniesAndPersonsService.LoadCompanies(parameter);
        }
        #endregion

        #region ComplementTable

        /// <summary>
        /// Asks the complement table service to reload its data, so later reads reflect the stored
        /// state.
        /// </summary>
        public void ComplementTableServiceReloadData()
        {
            ComplementTableService.ReloadData();
        }
        public List<ComplementTableItem> GetAllComplementTables()
        {
            return ComplementTableService.GetAllComplementTables();
        }

        /// <summary>
        /// Returns table metadata for the complement tables.
        /// </summary>
        public List<TableInfoItem> ComplementTablesGetTableMetaData()
        {
            return ComplementTableService.GetTableMetaData();
        }
        /// <summary>
        /// Returns primary key information for the complement tables as string key/value pairs.
        /// </summary>
        public List<KeyValuePair<string, string>> ComplementTablesGetPrimaryKeys()
        {
            return ComplementTableService.GetPrimaryKeys();
        }
        /// <summary>
        /// Deletes the given complement table entry.
        /// </summary>
        public void DeleteComplementTable(ComplementTableItem complementTableItem)
        {
            ComplementTableService.DeleteItem(complementTableItem);
        }
        /// <summary>
        /// Saves the given complement table entry.
        /// </summary>
        public void SaveComplementTable(ComplementTableItem complementTableItem)
        {
            ComplementTableService.SaveEntry(complementTableItem);
        }
        #endregion

        #region ConcurrentEngineering

        /// <summary>
        /// service for ConcurrentEngineeringEntries
        /// </summary>
        // declared in another part: public IConcurrentEngineeringService ConcurrentEngineeringService => MyResolve<IConcurrentEngineeringService>();

        public IEnumerable<ConcurrentEngineeringEntryPointInfo> LoadConcurrentEngineeringEntryPointInfos(
            LoadEntryPointInfoSettings loadEntryPointInfoSettings)
        {
            // Returns the entry point infos that match the given settings.
            return ConcurrentEngineeringService.LoadEntryPointInfos(loadEntryPointInfoSettings);
        }

        public CoreResponse<ConcurrentEngineeringCheckoutInfo> SetConcurrentEngineeringEntryPoint(
            ConcurrentEngineeringEntryPointSettings entryPointSettings)
        {
            // Sets a concurrent engineering entry point and returns the resulting checkout info
            // inside a CoreResponse.
            return ConcurrentEngineeringService.SetEntryPoint(entryPointSettings);
        }


        public List<ConcurrentEngineeringCheckoutInfo> LoadConcurrentEngineeringCheckoutInfos(
            LoadEntryPointInfoSettings loadEntryPointInfoSettings)
        {
            // Uses the same settings type as LoadConcurrentEngineeringEntryPointInfos but returns
            // checkout infos.
            return ConcurrentEngineeringService.LoadCheckoutInfos(loadEntryPointInfoSettings);
        }
        #endregion

        #region Configuration

        /// <summary>
        /// service for configurations
        /// </summary>
        // declared in another part: public IConfigurationService ConfigurationService => MyResolve<IConfigurationService>();

        public void Accumulate(Configuration configuration, string vkFields)
        {
            // Accumulates the given configuration; vkFields is passed through unchanged as a
            // string.
            ConfigurationService.Accumulate(configuration, vkFields);
        }

        /// <summary>
        /// Inserts a configuration item into the configuration of CurrentProposal; problems come
        /// back through errorMessage.
        /// </summary>
        public TreeStructureItem<ConfigurationItem> InsertConfigurationItem(
            InsertConfigurationItemParameters insertConfigurationItemParameters, out string errorMessage)
        {
            // The proposal is always CurrentProposal, so it must be set before this call.
            return ConfigurationService.InsertConfigurationItem(CurrentProposal, insertConfigurationItemParameters,
                out errorMessage);
        }

        /// <summary>
        /// Returns the description text with its placeholders substituted for the given item,
        /// language and culture.
        /// </summary>
        public string SubstituteDescription(ConfigurationItem configurationItem, string description, string language, string culture)
        {
            return ConfigurationService.SubstituteDescription(configurationItem, description, language, culture);
        }

        /// <summary>
        /// Lets the configuration service rebuild the item's substituted description, optionally
        /// starting from Description and optionally including subcomponents.
        /// </summary>
        public void SubstituteConfigurationItemDescription(Configuration configuration,
            ConfigurationItem configurationItem, bool fillWithDescription, bool withSubComponents)
        {
            ConfigurationService.SubstituteConfigurationItemDescription(configuration, configurationItem,
                fillWithDescription, withSubComponents);
        }
        
        /// <summary>
        /// Erstellt aus den Informationen eines Positions-Elements eine neue ConfigurationItem
        /// </summary>
        /// <param name="createConfigurationItemParameters">Parameter für <see cref="CreateConfigurationItemFromElement"/></param>
        /// <param name="errorMessage">Inhalt des Fehlers</param>
        /// <returns>Die neue ConfigurationItem</returns>
        public TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromElement(
            CreateConfigurationItemParameters createConfigurationItemParameters, out string errorMessage)
        {
                // Works on CurrentProposal; errors come back through errorMessage instead of an
                // exception.
                return ConfigurationService.CreateConfigurationItemFromElement(CurrentProposal, createConfigurationItemParameters,
                    out errorMessage);
        }

        /// <summary>
        /// Verschiebt ConfigurationItems.
        /// </summary>
        /// <param name="args">Die zu bewegenden ConfigurationItems sowie Ziel-Parameter.</param>
        public Result<MoveConfigurationItemsReturnParameters> MoveConfigurationItems(MoveConfigurationItemsParameters args)
        {
            // Unlike most configuration calls here, the proposal is not added; the parameters
            // carry everything the move needs.
            return ConfigurationService.MoveConfigurationItems(args);
        }

        ///  <inheritdoc cref="IConfigurationService.CreateConfigurationItemFromConstructionKitItem"/>
        public TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromConstructionKitItem(Proposal proposal,
            ConstructionKitItem constructionKitItem, Guid? referenceItemId, TreeStructureItemInsertMode insertMode, bool doNotStartElementScript = false)
        {
            // Takes the proposal explicitly, so this works on any proposal and not only on
            // CurrentProposal.
            return ConfigurationService.CreateConfigurationItemFromConstructionKitItem(proposal, constructionKitItem,
                referenceItemId, insertMode, doNotStartElementScript);
        }

        /// <summary>
        /// Builds a configuration item for CurrentProposal from just an element ID;
        /// doNotStartElementScript is passed through.
        /// </summary>
        public TreeStructureItem<ConfigurationItem> CreateDummyConfigurationItemFromElement(
            string elementId, bool doNotStartElementScript = false)
        {
            return ConfigurationService.CreateDummyConfigurationItemFromElement(CurrentProposal, elementId, doNotStartElementScript);
        }

        /// <summary>
        /// Deletes one component from CurrentProposal's configuration by its component ID.
        /// </summary>
        public CoreErrorInfo DeleteConfigurationItem(Guid componentId)
        {
            return ConfigurationService.DeleteConfigurationItem(CurrentProposal, componentId);
        }
        /// <inheritdoc cref="IConfigurationService.DeleteConfigurationItems"/>
        public CoreErrorInfo DeleteConfigurationItems(List<Guid> componentIds, bool isManuallyDelete = false)
        {
            // Deletes several components from CurrentProposal; isManuallyDelete defaults to false
            // and is passed on unchanged.
            return ConfigurationService.DeleteConfigurationItems(CurrentProposal, componentIds, isManuallyDelete);
        }

        public CoreErrorInfo ClearConfigurationItems(IList<Guid> componentIds, bool deleteFromComplementTable = false)
        {
            // Uses the list overload of DeleteConfigurationItem with fixed false values for the
            // other flags; only deleteFromComplementTable comes from the caller.
            return ConfigurationService.DeleteConfigurationItem(CurrentProposal, componentIds, false, false, deleteFromComplementTable, false);
        }
        
        public TreeStructureItem<ConfigurationItem> ReplaceConfigurationItem(ReplaceConfigurationItemParameters replaceConfigurationItemParameters, out CoreErrorInfo coreErrorInfo)
        {
            // Replaces an item in CurrentProposal's configuration and reports errors through the
            // out coreErrorInfo.
            return ConfigurationService.ReplaceConfigurationItem(CurrentProposal, replaceConfigurationItemParameters, out coreErrorInfo);
        }

        public List<TreeStructureItem<ConfigurationItem>> GetEqualConfigurationItems(Configuration configuration,
            TreeStructureItem<ConfigurationItem> configurationItem)
        {
            // Returns the items of the given configuration that the configuration service
            // considers equal to the given item.
            return ConfigurationService.GetEqualConfigurationItems(configuration, configurationItem);
        }

        public CoreErrorInfo SaveConfiguration()
        {
            // Saves the configuration of CurrentProposal, so CurrentProposal must be set.
            return ConfigurationService.Save(CurrentProposal.Configuration);
        }

        #endregion

        #region Specialized Texts

        public ComponentDictionary LoadTransactionDataDictionary(Guid componentId)
        {
            // Loads the component dictionary for one component ID.
            return ConfigurationService.LoadDictionary(componentId);
        }

        public void LoadElementDictionaryToProposal()
        {
            // Loads the element dictionary into CurrentProposal.
            ConfigurationService.LoadElementDictionaryToProposal(CurrentProposal);
        }

        public void AddAllDictionaryEntriesToProposal(Proposal currentProposal, string firstLanguage, string secondLanguage)
        {
            // Takes the proposal as a parameter instead of using CurrentProposal, along with the
            // two languages to add.
            ConfigurationService.AddAllDictionaryEntriesToProposal(currentProposal, firstLanguage, secondLanguage);
        }

        public bool ClearSpecializedDescription(Guid componentId, string language)
        {
            // Clears the specialized description of the component in CurrentProposal for one
            // language and returns the service's bool result.
            return ConfigurationService.ClearSpecializedDescription(CurrentProposal, componentId, language);
        }

        /// <summary>
        /// <inheritdoc cref="IConfigurationService.SaveSpecializedDescription" />
        /// </summary>
        public ComponentDictionaryEntry SaveSpecializedDescription(Guid componentId, string language,
            string description, out CoreErrorInfo errorInfo)
        {
            // Saves a specialized description for one component and language in CurrentProposal,
            // and returns errors through errorInfo.
            return ConfigurationService.SaveSpecializedDescription(CurrentProposal, componentId, language,
                description, out errorInfo);
        }

        #endregion

        #region ConfigurationFromConstruction

        public CoreErrorInfo InitializeConfigurationFromConstructionKit(Proposal proposal,
            ConstructionKitHeader constructionKitHeader)
        {
            // Builds the configuration of the given proposal from a construction kit header and
            // returns any error info.
            return ConfigurationService.InitializeConfigurationFromConstructionKit(proposal, constructionKitHeader);
        }

        /// <summary>
        /// Finds every item in the branch of the given component whose Description holds a
        /// placeholder for a changed configurator attribute, rebuilds its SubstitutedDescription
        /// and returns the rebuilt items. Composition mode returns null, not an empty list, so
        /// callers must check for both. An unknown component ID or a missing configuration returns
        /// an empty list.
        /// </summary>
        public IEnumerable<ConfigurationItem> CheckSubstituteConfigurationItemsDescriptions(ConfiguratorLogicServiceMode logicServiceMode, bool fillWithDescription, Guid componentID)
        {
            var result = new List<ConfigurationItem>();
            if (logicServiceMode == ConfiguratorLogicServiceMode.Composition)
                return null;

            // All active attributes are kept because substitution needs the values of every
            // attribute, while only the changed ones decide which items are picked.
            var allAttributes = GetActiveConfiguratorAttributes(logicServiceMode).ToList();
            var changedAttributes = allAttributes.Where(item => item.IsValueChanged).ToList();

            
            var listOfSubstituteFields = new List<ConfigurationItem>();

            // The null-conditional chain turns a missing proposal or configuration into "not
            // found" rather than an exception.
            var configurationItemSource = CurrentProposal?.Configuration?.FindInBreadth(x => x.Value.ComponentID == componentID);
            if (configurationItemSource == null)
                return result;
            // The branch is built once and reused to test each candidate item.
            var configItemBranch = configurationItemSource.Branch().ToList();

            foreach (var item in changedAttributes)
            {
                // Matching ignores case: an attribute named "Width" picks up descriptions
                // containing "<|width|>" or "<|WIDTH.something", but not "<|Widthx|>". Items
                // outside the branch are skipped, even if they mention the attribute.
                listOfSubstituteFields.AddRange(from x in CurrentProposal.Configuration.InDepth
                                                where x.Description != null
                                                where (x.Description.ToUpper().Contains($"<|{item.Name.ToUpper()}.") ||
                                                        x.Description.ToUpper().Contains($"<|{item.Name.ToUpper()}|>")) && 
                                                        ComponentIsSubComponent(configItemBranch, x.ComponentID)
                                                select x);
            }
            // Distinct keeps an item that refers to several changed attributes from being rebuilt
            // and returned more than once.
            foreach (var item in listOfSubstituteFields.Distinct())
            {
                // fillWithDescription is fixed to true here, so each item is rebuilt from its raw
                // Description and earlier substitutions are dropped.
                ChangeSubstitutedDescriptionForConfigurationItem(CurrentProposal.Configuration, item, allAttributes, fillWithDescription: true);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Returns true when the component ID appears in the branch list. SingleOrDefault throws if
        /// the branch holds the same component ID twice.
        /// </summary>
        private bool ComponentIsSubComponent(IList<ConfigurationItem> configItemBranch, Guid subComponentID)
        {
            return configItemBranch.SingleOrDefault(x=> x.ComponentID == subComponentID) != null;
        }

        /// <summary>
        /// Splits out the text between each "&lt;|" and the next "|&gt;". For "A &lt;|X|&gt; B
        /// &lt;|Y.Z|&gt;" it returns ["X", "Y.Z"]: after each match the string is cut just behind
        /// "|&gt;", and the search restarts on the remainder. The loop ends when no "&lt;|" or no
        /// "|&gt;" is left, and null or empty input gives an empty list.
        /// </summary>
        private List<string> ExtractListOfSubstituteFields(string substituteField)
        {
            var listOfSubstituteFields = new List<string>();
            if (string.IsNullOrEmpty(substituteField))
                return listOfSubstituteFields;

            int startPosition = substituteField.IndexOf("<|", StringComparison.Ordinal);
          
            while (startPosition != -1)
            {
                // The position is searched again on the shortened string each round, because the
                // previous cut moved all indexes.
                startPosition = substituteField.IndexOf("<|", StringComparison.Ordinal);

                int endPosition = substituteField.IndexOf("|>", StringComparison.Ordinal);
                // Without a closing "|>", the fields found so far are returned and any open "<|"
                // is ignored.
                if (endPosition == -1) return listOfSubstituteFields;

                if (startPosition != -1)
                {
                    listOfSubstituteFields.Add(substituteField.Substring(startPosition + 2, endPosition - (startPosition + 2)));
                    substituteField = substituteField.Substring(endPosition + 2);
                }
            }

            return listOfSubstituteFields;
        }

        /// <summary>
        /// Replaces each "&lt;|...|&gt;" field in SubstitutedDescription with the value of the
        /// matching attribute. For "Size &lt;|Width|&gt; mm" with Width = "100", the prefix is
        /// "Size ", the suffix is " mm" and the result is "Size 100 mm". A field with no matching
        /// attribute stays in the text. Any placeholders still left afterwards are handed to the
        /// configuration service.
        /// </summary>
        private void ChangeSubstitutedDescriptionForConfigurationItem(
            Configuration configuration,
            ConfigurationItem configurationItem, IEnumerable<ConfiguratorAttributeInfo> allAttributes, bool fillWithDescription)
        {
            if (fillWithDescription)
            {
                // Starting from Description restores all placeholders; without this, fields
                // already replaced by an earlier run would no longer be found.
                configurationItem.SubstitutedDescription = configurationItem.Description;
            }

            var substituteField = string.Empty;
            var prefix          = string.Empty;
            var suffix          = string.Empty;

            if (configurationItem.SubstitutedDescription.Contains("<|") && configurationItem.SubstitutedDescription.Contains("|>"))
            {
                var listOfSubstituteFields = ExtractListOfSubstituteFields(configurationItem.SubstitutedDescription);
                foreach (var item in listOfSubstituteFields)
                {
                    // The prefix is taken from the current text on every round, because earlier
                    // replacements in this loop have already changed it.
                    prefix = configurationItem.SubstitutedDescription.Substring(0, configurationItem.SubstitutedDescription.IndexOf("<|" + item));
                    int startSubstituteField = configurationItem.SubstitutedDescription.IndexOf("<|" + item);
                    // The search starts two characters after "<|" so the closing match belongs to
                    // this field. Adding item.Length moves the end to the "|>" position, so the
                    // substring below is exactly the field's text.
                    int endSubstituteField = configurationItem.SubstitutedDescription.IndexOf(item + "|>", startSubstituteField + 2, StringComparison.Ordinal);
                    if (endSubstituteField != -1)
                    {
                        endSubstituteField = endSubstituteField + item.Length;
                    }
                    substituteField = configurationItem.SubstitutedDescription.Substring(startSubstituteField + 2, endSubstituteField - (startSubstituteField + 2));

                    // A dotted field picks its attribute name from the segments: "A.B.C" uses "B",
                    // the segment before the last. When the last segment equals ExpressionFlagDown
                    // it uses the one before that, so "Width.Flag" with that flag as the last
                    // segment points at index -1 and leaves the whole field text as the name.
                    var subStringSplit = substituteField.Split('.');

                    if (subStringSplit.Count() > 1)
                    {
                        var listElementIndex = subStringSplit.Length - 1;
                        int attributeValueField;

                        if (subStringSplit[listElementIndex] == ExpressionFlagDown)
                        {
                            attributeValueField = listElementIndex - 2;
                        }
                        else
                        {
                            attributeValueField = listElementIndex - 1;
                        }
                        // The check keeps a two-segment field that ends in ExpressionFlagDown from
                        // indexing below zero.
                        if (attributeValueField >= 0)
                        {
                            substituteField = subStringSplit[attributeValueField];
                        }
                    }

                    // Attribute names are compared exactly, including case, and more than one
                    // attribute with the same name makes SingleOrDefault throw.
                    var confAttribute = allAttributes.SingleOrDefault(candidateAttribute => candidateAttribute.Name == substituteField);

                    if (confAttribute != null)
                    {
                        // The suffix is everything after this field's "|>", so later fields stay
                        // in it and are handled in the following rounds.
                        suffix = configurationItem.SubstitutedDescription.Substring(endSubstituteField + 2);

                        if (!string.IsNullOrEmpty(confAttribute.AttributeValue))
                        {
                            configurationItem.SubstitutedDescription = prefix + confAttribute.AttributeValue.GetMultiSelectedAttributeValueWithoutSplitStringForRange()
                                + suffix;
                        }
                        else
                        {
                            // An empty attribute value removes the field with no text in its
                            // place.
                            configurationItem.SubstitutedDescription = prefix + suffix;
                        }
                    } 
                }

                // Fields that no shown attribute resolved are passed on with fillWithDescription
                // false and withSubComponents false, so the service works on the partly
                // substituted text of this single item.
                if (configurationItem.SubstitutedDescription.Contains("<|") &&
                    configurationItem.SubstitutedDescription.Contains("|>"))
                {
                    ConfigurationService.SubstituteConfigurationItemDescription(configuration, configurationItem, fillWithDescription: false, withSubComponents: false);
                }
            }
        }

        /// <summary>
        /// Refresh configurationItem with componentID.
        /// Die Beschreibung für den ConfigurationItem wird anhand von <see cref="SubstituteConfigurationItemDescription" /> neu gesetzt!
        /// </summary>
        /// <param name="componentID">componentId of Element</param> 
        /// <param name="fillWithDescription">Fill with SubstitutedDescription if true!</param> 
        /// <param name="withSubComponents">If true substitute the dependencies too</param> 
        public void RefreshSubstituteConfigurationItemsDescriptions(Guid componentID, bool fillWithDescription,
            bool withSubComponents)
        {
            // componentID must name an item of the current configuration, because .Value is read
            // from the search result without a null check.
            var configurationItem = CurrentProposal.Configuration.FindInBreadth(x => x.Value.ComponentID == componentID);

            ConfigurationService.SubstituteConfigurationItemDescription(CurrentProposal.Configuration,
                configurationItem.Value, fillWithDescription, withSubComponents);
        }

        /// <summary>
        /// Aktualisierung der Konfiguration anhand der aktuellen Stammdaten
        /// </summary>
        public void RefreshConfigurationWithMasterData()
        {
            // The extra properties to refresh come from the system setting
            // AdditionalPropertiesForRefreshWithMasterData, so changing that setting changes what
            // a refresh updates.
            ConfigurationService.RefreshConfigurationWithMasterData(CurrentProposal.Configuration, GetSysSettingsParameterValue(SysSettingsParameter.AdditionalPropertiesForRefreshWithMasterData));
        }

        public CoreErrorInfo CopyGlobalAttributes(ConfigurationItem sourceConfigurationItem, ConfigurationItem destinationConfigurationItem)
        {
            // Copies the global attributes from the source item to the destination item and
            // reports problems as CoreErrorInfo.
            return ConfigurationService.CopyGlobalAttributes(sourceConfigurationItem, destinationConfigurationItem);
        }

        /// <summary>
        /// Liefert eine Liste mit den Zusatzfelder, die bei einer Aktualisierung über Stammdaten aktualisiert werden sollen
        /// </summary>
        public IEnumerable<string> GetAvailableAdditionalPropertiesForRefreshWithMasterData()
        {
            // Supplies the choices for the system setting read by
            // RefreshConfigurationWithMasterData.
            return ConfigurationService.GetAvailableAdditionalPropertiesForRefreshWithMasterData();
        }

        #endregion

        #region Priceprofile

        public void SetComponentsAsSourceConfiguration(Configuration configuration)
        {
            // Marks the components of the given configuration as the source configuration.
            ConfigurationService.SetComponentsAsSourceConfiguration(configuration);
        }


        /// <summary>
        /// Prüft ob die Element Zuordnungen innerhalb der referenceDate liegt
        /// Wenn referenceDate nicht gesetzt ist wird der Kalender Tag als referenceDate benutzt!
        /// </summary>
        public Result<List<ConstructionKitHeader>> IsPartOfAPriceList(Guid internalElementId,
            DateTime? referenceDate = null)
        {
            // A null referenceDate is passed on unchanged, and the service resolves it.
            return ConfigurationService.IsPartOfAPriceList(internalElementId, referenceDate);
        }


        /// <summary>
        /// Setzt den EditState auf Basis der Parameter (SetEditStateParameter)
        /// </summary>
        public Result<SetEditStateReturnParameter> SetEditState(SetEditStateParameter args)
        {
            // Sets the edit state from the given parameters and returns the outcome in a Result.
            return ConfigurationService.SetEditState(args);
        }

        /// <summary>
        /// Lädt die KoSi/PriP Konfiguration (GetPricingConfigurationParameters)
        /// </summary>
        public Result<Configuration> GetPricingConfiguration(GetPricingConfigurationParameters args)
        {
            // Loads the pricing configuration described by the parameters and returns it in a
            // Result.
            return ConfigurationService.GetPricingConfiguration(args);
        }

        /// <summary>
        /// Resets the attributes in the proposal configuration with element id given in the parameter
        /// </summary>
        public Result<ResetPricingDataReturnParameter> ResetPricingData(ResetPricingDataParameter args)
        {
            // Resets pricing data as described by the parameters and returns the outcome in a
            // Result.
            return ConfigurationService.ResetPricingData(args);
        }        
        #endregion
      
        #region ConfigurationProtocol
        /// <summary>
        /// service to maintain configuration log entries
        /// </summary>
        // declared in another part: public IConfigurationProtocolService ConfigurationProtocolService =>
            // declared in another part: MyResolve<IConfigurationProtocolService>();

        public IEnumerable<ConfigurationProtocolDefinitionInfo> GetConfigurationProtocolDefinitionInfos()
        {
            // Returns the definitions of what the configuration protocol records.
            return ConfigurationProtocolService.GetConfigurationProtocolDefinitionInfos();
        }

        public CoreErrorInfo SaveConfigurationProtocolDefinitionInfos(
            IEnumerable<ConfigurationProtocolDefinitionInfo> configurationProtocolDefinitionInfos)
        {
          // Saves the given protocol definitions and returns any error info.
          return  ConfigurationProtocolService.SaveConfigurationProtocolDefinitionInfos(
                configurationProtocolDefinitionInfos);
        }

        public IEnumerable<ConfigurationProtocolInfo> LoadConfigurationProtocol(Guid internalProposalID)
        {
            // Loads the protocol entries of one proposal by its internal ID.
            return ConfigurationProtocolService.LoadProtocol(internalProposalID);
        }

        public CoreErrorInfo DeleteProtocolEntries(Guid internalProposalID, bool runningInTravelMode,IEnumerable<ConfigurationProtocolInfo> protocolInfos)
        {
            // runningInTravelMode is passed on with the entries to delete, so the service can
            // treat that mode differently.
            return ConfigurationProtocolService.DeleteProtocolEntries(internalProposalID, runningInTravelMode,protocolInfos);
        }

        public bool AddConfigurationProtocolComment(ProtocolCommentSettings protocolCommentSettings)
        {
            // Adds a comment to the configuration protocol and returns the service's bool success
            // result.
            return ConfigurationProtocolService.AddConfigurationProtocolComment(protocolCommentSettings);
        }
        #endregion
    }
}
