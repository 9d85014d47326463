using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.Security;
using ZENSANIA.MailSender;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TXTextControl;
using TXTextControl.DocumentServer;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    public partial class ConfiguratorMaintenanceService : Server.BusinessLayer.Automapper.ServiceWithIdentityCheck.ServiceBase, IConfiguratorMaintenanceService
    {
        #region Public Methods

        //Save a configurator formula and make it part of the current configurator. 
        public CoreErrorInfo SaveConfiguratorFormula(ConfiguratorFormula configuratorFormula)
        {
            // A null formula returns null, which callers can't tell apart from a successful save.
            if (configuratorFormula == null)
            {
                return null;
            }

            bool isNewFormula = false;
            // The formula always belongs to the open configurator, whatever ConfiguratorID the
            // caller sent.
            configuratorFormula.ConfiguratorID = ConfiguratorItem.ConfiguratorID;
            // Only added formulas get a new FormulaID, and only they are later added to the
            // collection. A modified formula already is in the collection, so adding it again
            // would create a duplicate.
            if (configuratorFormula.State() == ObjectState.ObAdded)
            {
                configuratorFormula.FormulaID = GetNewGuid();
                isNewFormula = true;
            }
            var result = IdentityService.Repository<IConfiguratorFormulasRepository>().Save(configuratorFormula);
            // A null result from Save means success. The collection and the change flag are
            // updated only then, so a failed save leaves the in-memory configurator unchanged.
            if (result == null)
            {
                //Saving was successfull. Update collection and set attributes and logic flag.
                if (isNewFormula)
                {
                    ConfiguratorItem.ConfiguratorFormulas.Add(configuratorFormula);
                }
                SetAttributesAndLogicChanged();
            }
            return result;
        }

        // Get all available math expressions and operators for the mathematic expression parser
        public IEnumerable<MathParserExpressionInfo> GetAvailableMathematicExpressions()
        {
            MathExpressionParser oParser = new MathExpressionParser();
            List<MathParserExpressionInfo> mathParserExpressionInfos = new List<MathParserExpressionInfo>();
            // Get all availabe operators for formula calculation
            foreach (var op in oParser.GetOperators().Values)
            {
                string op_string = op.getOperator();
                // The semicolon separates arguments in the listings below, for example
                // "max(x;y;z;...)", so it is not offered as an operator itself.
                if (op_string == ";")
                {
                    // Do not add semicolon operator
                    continue;
                }

                MathParserExpressionInfo mathParserExpressionInfo = new MathParserExpressionInfo
                {
                    ExpressionType = MathParserExpressionType.Function
                };

                // max and min take any number of arguments, and roundf and truncf take a value and
                // a count n. Fixed signatures are shown for them instead of the signature built
                // from arguments().
                switch (op_string)
                {
                    case "max":
                    case "min":
                        mathParserExpressionInfo.Name = op_string + "(x;y;z;...)";
                        break;

                    case "roundf":
                    case "truncf":
                        mathParserExpressionInfo.Name = op_string + "(x;n)";
                        break;

                    default:
                        // Operators with one argument are shown as functions, for example
                        // "sqrt(x)". Operators with two are shown in infix form as operators, for
                        // example "x + y". With any other count, Name stays unset and
                        // ExpressionType stays Function.
                        if (op.arguments() == 1)
                        {
                            mathParserExpressionInfo.Name = op_string + "(x)";
                            mathParserExpressionInfo.ExpressionType = MathParserExpressionType.Function;
                        }

                        if (op.arguments() == 2)
                        {
                            mathParserExpressionInfo.Name = "x " + op_string + " y";
                            mathParserExpressionInfo.ExpressionType = MathParserExpressionType.Operator;
                        }
                        break;
                }
                mathParserExpressionInfos.Add(mathParserExpressionInfo);
            }
            // Get all availabe constants for formula calculation
            foreach (object c in oParser.GetConstants().Keys)
            {
                MathParserExpressionInfo mathParserExpressionInfo = new MathParserExpressionInfo
                {
                    Name = c.ToString(),
                    ExpressionType = MathParserExpressionType.Constant
                };
                mathParserExpressionInfos.Add(mathParserExpressionInfo);
            }

            // Operators, functions and constants are returned in one list sorted by display name.
            return mathParserExpressionInfos.OrderBy(item => item.Name);
        }

        //Loads all formulas.
        public IEnumerable<ConfiguratorFormula> LoadAllFormulas()
        {
            return IdentityService.Repository<IConfiguratorFormulasRepository>().Load();
        }

        /// <summary>
        /// Get all queries (ConfiguratorLookups) of active configurator
        /// </summary>
        public IEnumerable<ConfiguratorLookup> GetQueriesOfActiveConfigurator()
        {
            return ConfiguratorItem.ConfiguratorLookups;
        }

        //Deletes configurator query.
        public CoreErrorInfo DeleteConfiguratorQuery(Guid lookupID)
        {
            LogicExpressionSearcher expressionSearcher = new LogicExpressionSearcher(ConfiguratorItem, null);
            // The query can't be deleted while the validator finds it in use.
            // IsExpressionUsedByLogic is passed as a callback, so the searcher for the whole
            // configurator does the usage check.
            if (!_serverValidator.ValidatePrerequisitesDeleteConfiguratorQuery(ConfiguratorItem, lookupID, expressionSearcher.IsExpressionUsedByLogic, out var errorText))
            {
                return new CoreErrorInfo(new BusinessLayerException(errorText));
            }

            ConfiguratorLookup configuratorQuery = ConfiguratorItem.ConfiguratorLookups.FirstOrDefault(item => item.LookupID == lookupID);
            CoreErrorInfo result = null;
            // An unknown lookupID is not an error. Nothing is saved and null, meaning success, is
            // returned.
            if (configuratorQuery != null)
            {
                configuratorQuery.MarkAsDeleted();
                result = IdentityService.Repository<IConfiguratorLookupsRepository>().Save(configuratorQuery);
                // The query is removed from the in-memory collection only after the delete was
                // stored. If saving fails, the configurator keeps the query that is still in the
                // database.
                if (result == null)
                {
                    ConfiguratorItem.ConfiguratorLookups.Remove(configuratorQuery);
                }
            }
            return result;
        }

        //Save a query and make it part of the current configurator. 
        public CoreErrorInfo SaveConfiguratorQuery(ConfiguratorLookup configuratorQuery)
        {
            bool isNewQuery = false;
            // Unlike SaveConfiguratorFormula, a null query is not checked here, so the next line
            // throws a NullReferenceException.
            configuratorQuery.ConfiguratorID = ConfiguratorItem.ConfiguratorID;
            // Only added queries get a new LookupID and are added to the collection, so existing
            // queries are never listed twice.
            if (configuratorQuery.State() == ObjectState.ObAdded)
            {
                configuratorQuery.LookupID = GetNewGuid();
                isNewQuery = true;
            }
            var result = IdentityService.Repository<IConfiguratorLookupsRepository>().Save(configuratorQuery);
            if (result == null)
            {
                if (isNewQuery)
                {
                    ConfiguratorItem.ConfiguratorLookups.Add(configuratorQuery);
                }
                SetAttributesAndLogicChanged();
            }
            return result;
        }

        //Loads all queries.
        public IEnumerable<ConfiguratorLookup> LoadAllQueries()
        {
            return IdentityService.Repository<IConfiguratorLookupsRepository>().Load();
        }

        /// <summary>
        /// Sets current active configurator version as standard version.
        /// </summary>
        public CoreErrorInfo SetActiveVersionAsStandardVersion()
        {
            return ConfiguratorDefinitionBuilder.SetConfiguratorVersionAsStandard(IdentityService, ActiveConfiguratorVersionItem);
        }

        /// <summary>
        ///  Get all Info Objects that are part of the current configurator via Column Name only.
        /// </summary>
        public IEnumerable<ConfiguratorAttributeInfo> GetCurrentTestModeAttributeInfos()
        {
            // The test-mode logic service is refreshed first, so the attributes reflect the latest
            // saved changes.
            RefreshDataOfLogicService();
            return ConfiguratorLogicServiceTestMode.GetActiveConfiguratorAttributes();
        }

        // Analyzes runtime logic expressions for a given expression string. Values found are added to the result.
        public ConfiguratorObjectUsageInfos GetConfiguratorObjectUsageInfos(ConfiguratorObjectSearchSettings searchSettings)
        {
            LogicExpressionSearcher expressionSearcher = new LogicExpressionSearcher(ConfiguratorItem, searchSettings);
            // Without any object names, usages are built from all rule headers instead of from one
            // name search.
            if (searchSettings.HasNoConfiguratorObjectNames)
            {
                expressionSearcher.BuildConfiguratorObjectUsagesFromAllRuleHeaders();
            }
            else
            {
                // The calls are chained with && so the script search runs only if all three name
                // searches returned true. The first call passes true as its second argument, which
                // sets attribute names apart from formula and query names.
                if (expressionSearcher.AddConfiguratorObjectUsages(searchSettings.AttributeName, true) &&
                    expressionSearcher.AddConfiguratorObjectUsages(searchSettings.FormulaName, false) &&
                    expressionSearcher.AddConfiguratorObjectUsages(searchSettings.QueryName, false))
                {
                    // Additional search for attribute and table names in sources of configurator scripts. Information is added to caller-provided data structure.
                    expressionSearcher.AddConfiguratorObjectUsages(searchSettings.ConfiguratorScriptSearchExpression, false, true);
                }
            }
            return expressionSearcher.ConfiguratorObjectUsageInfos;
        }

        //Searches text in the lines of all formula texts. Each matching line is stored in a FullTextSearchInfo
        //together with the name of the configurator the formula belongs to.
        public IEnumerable<FullTextSearchInfo> FindFormulasWithText(string text, bool wholeWordOnly)
        {
            List<ConfiguratorFormula> configuratorFormulas = LoadAllFormulas().ToList();
            List<ConfiguratorItem> configuratorItems = LoadAllConfigurators().ToList();
            List<FullTextSearchInfo> fullInfosFound = new List<FullTextSearchInfo>();
            foreach (ConfiguratorFormula formula in configuratorFormulas)
            {
                if (formula.FormulaText != null)
                {
                    // Lines are split on Environment.NewLine only, so text saved with other line
                    // endings is treated as one line. Row counts from 1: a match on the third line
                    // gives Row = 3.
                    String[] lines = formula.FormulaText.Split(Environment.NewLine);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Each line is trimmed before matching, and the trimmed text is what
                        // SourceCodeTextLine reports.
                        string textline = lines[i].Trim();
                        if (LogicExpressionSearcher.FindWordInText(wholeWordOnly, textline, text))
                        {
                            FullTextSearchInfo info = new FullTextSearchInfo()
                            {
                                Name = formula.Name,
                                Row = i + 1,
                                Type = FullTextSearchType.InFormula,
                                ReferenceId = formula.FormulaID,
                                SourceCodeTextLine = textline,
                                Information = configuratorItems.FirstOrDefault(item => item.ConfiguratorID == formula.ConfiguratorID)?.Name,
                            };
                            fullInfosFound.Add(info);
                        }
                    }
                }
            }
            return fullInfosFound;
        }

        //Searches text in the lines of all query statements. Each matching line is stored in a FullTextSearchInfo
        //together with the name of the configurator the query belongs to.
        public IEnumerable<FullTextSearchInfo> FindQueriesWithText(string text, bool wholeWordOnly)
        {
            List<ConfiguratorLookup> configuratorLookups = LoadAllQueries().ToList();
            List<ConfiguratorItem> configuratorItems = LoadAllConfigurators().ToList();
            List<FullTextSearchInfo> fullInfosFound = new List<FullTextSearchInfo>();
            foreach (ConfiguratorLookup query in configuratorLookups)
            {
                if (query.Statement != null)
                {
                    // The same line rules as in FindFormulasWithText apply. Lines are split on
                    // Environment.NewLine, trimmed, and numbered from 1.
                    String[] lines = query.Statement.Split(Environment.NewLine);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string textline = lines[i].Trim();
                        if (LogicExpressionSearcher.FindWordInText(wholeWordOnly, textline, text))
                        {
                            FullTextSearchInfo info = new FullTextSearchInfo()
                            {
                                Name = query.Name,
                                Row = i + 1,
                                Type = FullTextSearchType.InQuery,
                                ReferenceId = query.LookupID,
                                SourceCodeTextLine = textline,
                                Information = configuratorItems.FirstOrDefault(item => item.ConfiguratorID == query.ConfiguratorID)?.Name,
                            };
                            fullInfosFound.Add(info);
                        }
                    }
                }
            }
            return fullInfosFound;
        }

        /// <summary>
        /// Loads configurator resources for the actual configurator.
        /// </summary>
        public IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfos(ConfiguratorTranslationSettings configuratorTranslationSettings)
        {
            ConfiguratorTranslationBuilder translationBuilder = new ConfiguratorTranslationBuilder(_sysSettingsService, IdentityService, _dbFactory);
            return translationBuilder.LoadTranslationInfos(configuratorTranslationSettings);
        }

        /// <summary>
        /// Saves resources of configurator to db.
        /// </summary>
        public CoreErrorInfo SaveTranslationInfos(IEnumerable<ConfiguratorTranslationInfo> configuratorTranslationInfos, string targetLanguage)
        {
            return ConfiguratorTranslationBuilder.SaveTranslationInfos(configuratorTranslationInfos, targetLanguage, IdentityService);
        }

        /// <summary>
        /// Loads translation infos for same resources in other configurators.
        /// </summary>
        public IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfosWithSameObjectName(ConfiguratorTranslationInfo translationInfo, string targetLanguage)
        {
            ConfiguratorTranslationBuilder translationBuilder = new ConfiguratorTranslationBuilder(_sysSettingsService, IdentityService, _dbFactory);
            return translationBuilder.LoadTranslationInfosWithSameObjectName(translationInfo, targetLanguage);
        }

        // Fills two lists that can be used to apply changes in layout items of attribute definition to configurator:
        // One list contains all layout items that will be added to the attribute definition and the other list all layout items that will be modified. Data for these list is coming from the standard definition
        // that is associated to the given configurator.
        public void LoadAttributeValueDifferencesFromDefinition(Guid attributeDefinitionID, Guid configuratorID, out List<ConfiguratorAttributeValueUpdateInfo> definitionAttributesValuesAdded, out List<ConfiguratorAttributeValueUpdateInfo> configuratorAttributesValuesModified)
        {
            AttributeDefinitionToConfiguratorsUpdater attributeDefinitionToConfiguratorsUpdater = new AttributeDefinitionToConfiguratorsUpdater(IdentityService, attributeDefinitionID, null, BasicLanguage);
            attributeDefinitionToConfiguratorsUpdater.LoadAttributeValuesDifferingFromDefinition(configuratorID, out definitionAttributesValuesAdded, out configuratorAttributesValuesModified);
        }

        // Update attribute value in standard definition and those otherconfigurators that use the updated attribute
        public CoreErrorInfo ProcessAttributeValueUpdates(Dictionary<ConfiguratorAttributeValueUpdateInfo, ConfiguratorAttributeValueUpdateInfo> attributeValueUpdateInfoAssignments)
        {
            AttributeDefinitionToConfiguratorsUpdater attributeDefinitionToConfiguratorsUpdater = new AttributeDefinitionToConfiguratorsUpdater(IdentityService, null, null, BasicLanguage);
            CoreErrorInfo errorInfo = attributeDefinitionToConfiguratorsUpdater.ProcessAttributeValueUpdates(attributeValueUpdateInfoAssignments);
            // The attributes-and-logic flag is set only when all updates succeeded.
            if (errorInfo == null)
            {
                SetAttributesAndLogicChanged();
            }
            return errorInfo;
        }

        /// <summary>
        /// Loads all product data cards matching the given filter configurator and language.
        /// </summary>
        public ConfiguratorDataCards LoadProductDataCards(Guid configuratorID, string language)
        {
            return IdentityService.Repository<IConfiguratorDataCardsRepository>().Load(configuratorID, language);
        }

        /// <summary>
        /// Saves product data card for current configurator.
        /// </summary>
        public CoreErrorInfo SaveProductDataCards(List<ConfiguratorDataCard> configuratorDataCards, string language)
        {
            using (new DebugStopWatch("SaveProductDataCards"))
            {
                //Initialize dictionary entries with given configurator data cards.
                List<ConfiguratorDataCardDictionaryEntry> dictionaryEntries = new List<ConfiguratorDataCardDictionaryEntry>();
                // A null or empty language falls back to the login language, so every entry is
                // stored under a concrete language.
                if (string.IsNullOrEmpty(language))
                {
                    language = IdentityService.LoginLanguage;
                }
                foreach (var configuratorDataCard in configuratorDataCards)
                {
                    // Deleted cards get no dictionary entry but stay in the list, so the card
                    // repository still receives and removes them.
                    if (configuratorDataCard.State() == ObjectState.ObDeleted)
                    {
                        continue;
                    }

                    // The ID is assigned before the dictionary entry is built, because the entry
                    // refers to the card through ConfiguratorDataCardID. An empty Guid would link
                    // every new entry to the same key.
                    if (configuratorDataCard.ConfiguratorDataCardID == Guid.Empty)
                    {
                        configuratorDataCard.ConfiguratorDataCardID = GetNewGuid();
                    }

                    // Entries are looked up per card and filtered by language in memory, so each
                    // card costs one repository call. If no entry exists for the language, a new
                    // one is created with a fresh ID.
                    var dictionaryEntry = IdentityService.Repository<IConfiguratorDataCardDictionaryRepository>().Load(configuratorDataCard.ConfiguratorDataCardID).FirstOrDefault(item => item.Language == language);
                    if (dictionaryEntry == null)
                    {
                        dictionaryEntry = new ConfiguratorDataCardDictionaryEntry()
                        {
                            ConfiguratorDataCardDictionaryEntryID = GetNewGuid(),
                            ConfiguratorDataCardID = configuratorDataCard.ConfiguratorDataCardID,
                            Language = language
                        };
                    }

                    dictionaryEntry.Description = configuratorDataCard.Description;
                    // An empty description removes the entry for this language instead of storing
                    // an empty text. A new entry that was never stored is also marked deleted here
                    // and still passed to the repository.
                    if (string.IsNullOrEmpty(dictionaryEntry.Description))
                    {
                        dictionaryEntry.MarkAsDeleted();
                    }

                    dictionaryEntries.Add(dictionaryEntry);
                }

                //Save data cards and dictionary entries
                var result = IdentityService.Repository<IConfiguratorDataCardsRepository>().Save(configuratorDataCards);
                // The dictionary entries are saved only after the data cards were saved without
                // error, so no entry is written for a card that failed to save. The two saves are
                // separate calls, so a failure in the second leaves the cards already stored.
                if (result == null)
                {
                    result = IdentityService.Repository<IConfiguratorDataCardDictionaryRepository>().Save(dictionaryEntries);
                }
                return result;
            }
        }

        /// <summary>
        /// Analyzes configurator structure of current configurator.
        /// </summary>
        public ConfiguratorObjectUsageInfos CheckObjectsOfCurrentConfigurator()
        {
            //Start analysis.
            ConfiguratorObjectsAnalyzer configuratorObjectsAnalyzer = new ConfiguratorObjectsAnalyzer(ConfiguratorItem,
                                                                                                                      ActiveConfiguratorVersionItem,
                                                                                                                      ConfiguratorLogicServiceTestMode.IsValidFieldSyntax,
                                                                                                                      IdentityService);
            return configuratorObjectsAnalyzer.Run();
        }

        /// <summary>
        /// Corrects values of numeric attributes in current configurator to ensure that numeric attribute values also exist as string values in every language used by configurators.
        /// </summary>
        public NumericAttributeStringValuesCorrectionResult CorrectNumericAttributeStringValuesInCurrentConfigurator()
        {
            //Start correction.
            NumericAttributeStringValuesCorrector numericAttributeStringValuesCorrector = new NumericAttributeStringValuesCorrector(ConfiguratorItem, IdentityService);
            CoreErrorInfo errorInfo = numericAttributeStringValuesCorrector.Run();
            // The counters are returned even when Run reports an error, so the caller sees what
            // was changed before the failure.
            return new NumericAttributeStringValuesCorrectionResult()
            {
                DeletedAttributeValueCount = numericAttributeStringValuesCorrector.DeletedAttributeValueCount,
                CorrectedConditionValueCount = numericAttributeStringValuesCorrector.CorrectedConditionValueCount,
                CorrectedAssignmentCount = numericAttributeStringValuesCorrector.CorrectedAssignmentCount,
                ErrorInfo = errorInfo
            };
        }

        // Split up an expression with special functions into a list that contains the expression and the special functions separately.
        public List<ConfiguratorSpecialExpression> BuildSpecialExpressionList(string expression)
        {
            return SpecialExpressionEvaluatorBase.BuildSpecialExpressionList(expression);
        }

        // Build an expression from a list fo expression elements with special functions. Can be used for rebuilding the original expression after BuildSpecialExpressionList() was used to split up the expression into a list of functions
        public string BuildSpecialExpressionFromList(List<ConfiguratorSpecialExpression> specialExpressions)
        {
            return SpecialExpressionEvaluatorBase.BuildSpecialExpressionFromList(specialExpressions);
        }

        // Return a list of reserved funciton names used in configurator expreissions. These names can't be used as attribute names in configurators since the may lead to erroneous evaluation
        // of conditions.
        public List<string> GetReservedFunctionNames()
        {
            // Only names of three or more characters are listed, so short operators and two-letter
            // names are left out. The Select is an identity projection and the result is sorted
            // ordinally by the default string comparer.
            return ExpressionSubstituter.GetKnownOperatorsAndFunctions().Keys.Cast<string>().Where(x => x.Length >= 3).Select(y => y).OrderBy(z => z).ToList();
        }

        #endregion Public Methods
    }
}
