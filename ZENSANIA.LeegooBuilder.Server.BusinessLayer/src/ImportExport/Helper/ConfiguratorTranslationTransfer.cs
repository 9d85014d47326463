/*
 * Exports configurator translation entries to an Excel workbook and imports an edited workbook to
 * write target-language descriptions back into configurator data. Export loads translation infos
 * through the maintenance service, sorts them, and writes one row per entry from row 3 on, under a
 * header in row 2 whose B2 cell carries the target language code in parentheses. Import recovers
 * that code from B2 and turns each data row into a translation info. It loads each configurator's
 * attributes, groups, versions and data cards once and dispatches every entry to a type-specific
 * writer. Writers skip entries whose stored text already matches and count only successful saves,
 * while read and save errors collect in a shared log that RunImport resets and returns.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using System.Globalization;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ClosedXML.Excel;
using System;
using Configurator = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Configurator;
using GUIDefinition = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.GUIDefinition;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.IO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper
{
    /// <summary>
    /// Holds per-instance state, the configurator cache and the import log, so one instance should
    /// not run two imports at the same time.
    /// </summary>
    internal class ConfiguratorTranslationTransfer
    {
        /// <summary>
        /// Backing field for AllConfigurators; stays null until first use, then holds the full list
        /// for the lifetime of the instance.
        /// </summary>
        private List<ConfiguratorItem> _allConfigurators;
        /// <summary>
        /// Created fresh by RunImport and appended to by the logging helpers, so those helpers must
        /// only run after RunImport has set it.
        /// </summary>
        private StringBuilder _log;

        private readonly IIdentityService _identityService;

        public ConfiguratorTranslationTransfer(
            IConfiguratorMaintenanceService configuratorMaintenanceService,
            ISysSettingsService sysSettingsService,
            IIdentityService identityService)
        {
            ConfiguratorMaintenanceService = configuratorMaintenanceService;
            _identityService = identityService;

            // Read once at construction, so a later change of the default-language setting is not
            // seen by an existing instance.
            BasicLanguage = sysSettingsService.GetParameterValue(SysSettingsParameter.DefaultLanguage);
        }

        public IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get; }
        public string BasicLanguage { get; }
        /// <summary>
        /// Loads all configurators on first access and reuses the list, so both export and import
        /// resolve configurator IDs and names against one snapshot.
        /// </summary>
        List<ConfiguratorItem> AllConfigurators => _allConfigurators ??= ConfiguratorMaintenanceService.LoadAllConfigurators().ToList();


        /// <summary>
        /// Builds the workbook in memory and returns it as bytes in FileData; nothing is written to
        /// the database.
        /// </summary>
        public ConfiguratorMaintenanceImportInfo RunExport(ConfiguratorTranslationSettings configuratorTranslationSettings)
        {
            // Sorting by basic-language text and then object name groups identical source texts
            // together for translators.
            var translationInfos = ConfiguratorMaintenanceService.LoadTranslationInfos(configuratorTranslationSettings)
                .OrderBy(item => item.DescriptionBasicLanguage)
                .ThenBy(item => item.ObjectName)
                .ToList();

            XLWorkbook workbook = new XLWorkbook();
            IXLWorksheet worksheet = workbook.AddWorksheet("Translation");

            // The title row uses local server time and is skipped by import together with the
            // header row.
            worksheet.Cells("A1").Value = $"Configurator Translation, Time: {DateTime.Now}";
            worksheet.Cells("A1").Style.Font.FontSize = 14;

            worksheet.Cells("A2").Value = $"Basic Language ({BasicLanguage})";
            // RunImport parses the code between the parentheses in this cell, so the label format
            // must keep the language code inside them.
            worksheet.Cells("B2").Value = $"Target Language ({configuratorTranslationSettings.TargetLanguage})";
            worksheet.Cells("C2").Value = "Type";
            worksheet.Cells("D2").Value = "Configurator";
            worksheet.Cells("E2").Value = "Name";
            worksheet.Cells("F2").Value = "Version";
            worksheet.Range("G2").Value = "Rule Number";
            // The header range covers all seven columns A to G so they are styled as one block.
            IXLRange headerRow = worksheet.Range("A2:G2");
            headerRow.Style.Font.Bold = true;
            headerRow.Style.Font.FontColor = XLColor.DarkBlue;

            for (int index = 0; index < translationInfos.Count; index++)
            {
                var translationInfo = translationInfos[index];

                // Data starts below title and header, e.g. index 0 goes to row 3 and index 5 to
                // row 8.
                int row = index + 3;
                worksheet.Cell(row, 1).SetValue(translationInfo.DescriptionBasicLanguage);
                worksheet.Cell(row, 2).SetValue(translationInfo.DescriptionTargetLanguage);
                worksheet.Cell(row, 3).SetValue(translationInfo.TranslationType.ToString());
                // Import maps this name back to an ID by exact match, so the cell must keep the
                // configurator name unchanged.
                worksheet.Cell(row, 4).SetValue(AllConfigurators.FirstOrDefault(item => item.ConfiguratorID == translationInfo.ConfiguratorID)?.Name);
                worksheet.Cell(row, 5).SetValue(translationInfo.ObjectName);
                // The version is only needed on import to locate the GUI definition for this type,
                // so other types leave column F empty.
                if (translationInfo.TranslationType == ConfiguratorTranslationType.CfgVersionItemComponentCode)
                {
                    worksheet.Cell(row, 6).SetValue(translationInfo.ConfiguratorVersionNumber);
                }

                // Only rule-based text attribute entries carry a rule number; import reads column
                // G as an int and treats a missing or zero value as no rule.
                if (translationInfo.TranslationType == ConfiguratorTranslationType.TextAttributeDictionaryRule)
                {
                    worksheet.Cell(row, 7).SetValue(translationInfo.RuleNumber);
                }
            }

            // Starting the fit at row 2 keeps the long title in A1 from widening column A.
            worksheet.Columns().AdjustToContents(2);

            ConfiguratorMaintenanceImportInfo importInfo = new ConfiguratorMaintenanceImportInfo();

            // ToArray copies the saved bytes into the result array that is returned.
            var ms = new MemoryStream();
            workbook.SaveAs(ms);
            importInfo.FileData = ms.ToArray();

            return importInfo;
        }

        /// <summary>
        /// Reads the first worksheet of the uploaded file and saves changed translations; returns
        /// the saved count, an optional error message and the log text.
        /// </summary>
        public ConfiguratorMaintenanceImportInfo RunImport(byte[] fileData)
        {
            ConfiguratorMaintenanceImportInfo importInfo = new ConfiguratorMaintenanceImportInfo();
            List<ConfiguratorTranslationInfo> translationInfos = new List<ConfiguratorTranslationInfo>();

            // Reset per call so the returned log only contains this import's messages.
            _log = new StringBuilder();
            var stream = new MemoryStream(fileData);
            // Stays 0 if an exception occurs, because it is only assigned once ProcessImportData
            // returns.
            int itemsUpdated = 0;

            try
            {
                var workbook = new XLWorkbook(stream);
                // Only the first worksheet is read; a workbook with no sheets produces no rows and
                // no error.
                var worksheet = workbook.Worksheets.FirstOrDefault();

                if (worksheet != null)
                {
                    var targetLanguage = worksheet.Cell("B2").Value.ToString();
                    if (targetLanguage != null)
                    {
                        // this string come in format "Target Language (DE)", we are interested in two letter only
                        int indexOfBracket = targetLanguage.IndexOf('(');
                        // Without a bracket the full cell text is used unchanged as the language.
                        if (indexOfBracket >= 0)
                        {
                            // Cuts from the bracket and trims brackets and spaces at both ends,
                            // e.g. "Target Language (DE)" becomes "(DE)" and then "DE".
                            targetLanguage = targetLanguage.Substring(indexOfBracket).Trim('(', ' ', ')');
                        }
                    }

                    if (targetLanguage == null)
                    {
                        throw new CultureNotFoundException("Target language not found");
                    }

                    // Skips the first two used rows, which are the title and header when both are
                    // filled, and starts reading at the first data row.
                    foreach (IXLRow row in worksheet.RowsUsed().Skip(2))
                    {
                        // Rows with an empty target text come back as null without an error and
                        // are still added below; ProcessImportData then ignores the nulls.
                        ConfiguratorTranslationInfo translationInfo = ReadRowData(row, out var errorMessage);
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            AddWorksheetErrorToLog(row.RowNumber(), errorMessage);
                            continue;
                        }

                        translationInfos.Add(translationInfo);
                    }

                    // Saving begins only after all rows have been read, so reading errors never
                    // stop the valid rows from being processed.
                    itemsUpdated = ProcessImportData(translationInfos, targetLanguage);
                }
            }
            catch (Exception e)
            {
                // Any exception, from parsing the file to saving, ends the import; rows saved
                // before it stay saved while the reported count remains 0.
                Console.WriteLine(e);
                importInfo.ErrorMessage = e.Message;
            }

            importInfo.ProcessedItems = itemsUpdated;
            // When nothing was logged, the fixed text RowsSuccessfullyImported is returned in
            // place of an empty log.
            importInfo.Log = _log.Length > 0 ? _log.ToString() : "RowsSuccessfullyImported";
            return importInfo;
        }
        
        /// <summary>
        /// Maps one sheet row back to a translation info using the same column order as RunExport;
        /// returns null with an error message for bad rows and null without one for rows to ignore.
        /// </summary>
        private ConfiguratorTranslationInfo ReadRowData(IXLRow row, out string errorMessage)
        {
            errorMessage = null;
            if (row == null)
            {
                return null;
            }

            // All cells are read as text except the rule number, which becomes null when column G
            // does not hold an integer.
            ConfiguratorTranslationInfo translationInfo = new ConfiguratorTranslationInfo
            {
                DescriptionBasicLanguage = row.Cell(1).Value.ToString(),
                DescriptionTargetLanguage = row.Cell(2).Value.ToString(),
                ObjectName = row.Cell(5).Value.ToString(),
                ConfiguratorVersionNumber = row.Cell(6).Value.ToString(),

                IsDescriptionTargetLanguageModified = false,

                RuleNumber = row.Cell(7).TryGetValue(out int ruleNumber) ? ruleNumber : null
            };

            // An empty target text means the row was left untranslated, so it is skipped without
            // logging.
            if (string.IsNullOrEmpty(translationInfo.DescriptionTargetLanguage))
            {
                return null; // ignore empty translation
            }

            // The type text must match an enum member name as written by export; a numeric string
            // also parses, as with any Enum.TryParse call.
            if (Enum.TryParse<ConfiguratorTranslationType>(row.Cell(3).Value.ToString(), out var translationType))
            {
                translationInfo.TranslationType = translationType;
            }
            else
            {
                errorMessage = "UnknownTranslationType";
                return null;
            }

            var configuratorName = row.Cell(4).Value.ToString();
            // Matches names exactly, and with duplicate names the first configurator in the cached
            // list wins.
            var configurator = AllConfigurators.FirstOrDefault(item => item.Name == configuratorName);
            if (configurator != null)
            {
                translationInfo.ConfiguratorID = configurator.ConfiguratorID;
            }
            else
            {
                errorMessage = "UnknownConfigurator";
                return null;
            }

            return translationInfo;
        }

        /// <summary>
        /// Row numbers are the worksheet's own, so they match what the user sees in the
        /// spreadsheet.
        /// </summary>
        private void AddWorksheetErrorToLog(int row, string errorMessage)
        {
            _log.AppendLine($"Error reading worksheet at row {row}: {errorMessage}");
        }

        /// <summary>
        /// Identifies the failing entry by type and object name, since save errors occur after the
        /// row number is no longer known.
        /// </summary>
        private void AddTranslationErrorToLog(ConfiguratorTranslationInfo translationInfo, string errorMessage)
        {
            _log.AppendLine($"Error writing {translationInfo.TranslationType} '{translationInfo.ObjectName}': {errorMessage}");
        }

        /// <summary>
        /// The four dictionaries cache repository loads per configurator ID, so many rows of one
        /// configurator cost one load of each kind.
        /// </summary>
        private int ProcessImportData(List<ConfiguratorTranslationInfo> translationInfos, string language)
        {
            var configuratorAttributes = new Dictionary<Guid, ConfiguratorAttributes>();
            var configuratorAttributeGroups = new Dictionary<Guid, ConfiguratorAttributeGroups>();
            var configuratorVersions = new Dictionary<Guid, ConfiguratorVersions>();
            var configuratorDataCard = new Dictionary<Guid, ConfiguratorDataCards>();

            int itemsUpdated = 0;
            foreach (var translationInfo in translationInfos)
            {
                // Also filters the null entries produced for ignored rows.
                if (translationInfo?.ConfiguratorID != null)
                {
                    var translationInfoConfiguratorId = translationInfo.ConfiguratorID.Value;
                    if (!configuratorAttributes.ContainsKey(translationInfoConfiguratorId))
                    {
                        // All four collections are loaded for every configurator seen, whatever
                        // translation types its rows use.
                        configuratorAttributes.Add(translationInfoConfiguratorId, _identityService.Repository<IConfiguratorAttributesRepository>().Load(translationInfoConfiguratorId));
                    }

                    if (!configuratorAttributeGroups.ContainsKey(translationInfoConfiguratorId))
                    {
                        configuratorAttributeGroups.Add(translationInfoConfiguratorId, _identityService.Repository<IConfiguratorAttributeGroupsRepository>().Load(translationInfoConfiguratorId));
                    }

                    if (!configuratorVersions.ContainsKey(translationInfoConfiguratorId))
                    {
                        configuratorVersions.Add(translationInfoConfiguratorId, _identityService.Repository<IConfiguratorVersionsRepository>().Load(translationInfoConfiguratorId));
                    }

                    if (!configuratorDataCard.ContainsKey(translationInfoConfiguratorId))
                    {
                        // Data cards are loaded in the basic language because their object names
                        // are compared against basic-language names below.
                        configuratorDataCard.Add(translationInfoConfiguratorId, _identityService.Repository<IConfiguratorDataCardsRepository>().Load(translationInfoConfiguratorId, BasicLanguage));
                    }

                    // A translation type with no case here is neither counted nor logged.
                    switch (translationInfo.TranslationType)
                    {
                        case ConfiguratorTranslationType.CfgAttributeDBName:
                        {
                            // Attributes are matched by name; with duplicate names only the first
                            // is translated.
                            var configuratorAttribute = configuratorAttributes[translationInfoConfiguratorId].FirstOrDefault(item => item.Name == translationInfo.ObjectName);
                            if (WriteAttributeTranslation(configuratorAttribute, language, translationInfo))
                            {
                                itemsUpdated++;
                            }
                            break;
                        }

                        case ConfiguratorTranslationType.AttributeDictionary:
                        {
                            // Finds the owning attribute here; the specific value is matched by
                            // its basic-language text inside WriteAttributeValueTranslation.
                            var configuratorAttributeDictionary = configuratorAttributes[translationInfoConfiguratorId].FirstOrDefault(item => item.Name == translationInfo.ObjectName);
                            if (WriteAttributeValueTranslation(configuratorAttributeDictionary, language, translationInfo))
                            {
                                itemsUpdated++;
                            }
                            break;
                        }

                        case ConfiguratorTranslationType.AttributeGroup:
                        {
                            // FindInDepth searches nested groups too, so a sub-group name from the
                            // sheet is found as well.
                            var configuratorAttributeGroup = configuratorAttributeGroups[translationInfoConfiguratorId].FindInDepth(item => item.Name == translationInfo.ObjectName);
                            if (WriteAttributeGroupTranslation(configuratorAttributeGroup, language, translationInfo))
                            {
                                itemsUpdated++;
                            }
                            break;
                        }

                        case ConfiguratorTranslationType.CfgVersionItemComponentCode:
                        {
                            // Matches the version string read from column F, which export fills
                            // only for this type.
                            var configuratorVersion = configuratorVersions[translationInfoConfiguratorId].FirstOrDefault(item => item.Version == translationInfo.ConfiguratorVersionNumber);
                            if (configuratorVersion != null && configuratorVersion.GuiDefinitions == null)
                            {
                                // GUI definitions are loaded on first need and stored on the
                                // cached version object, so later rows of the same version reuse
                                // them.
                                configuratorVersion.GuiDefinitions = _identityService.Repository<IGUIDefinitionsRepository>().LoadGUIDefinitions(configuratorVersion.ConfiguratorVersionID);
                            }
                            // A missing version yields null here, which the writer logs as a
                            // missing GUI definition.
                            var guiDefinition = configuratorVersion?.GuiDefinitions.FindInDepth(item => item.ObjectName == translationInfo.ObjectName);

                            if (WriteGuiDefinitionTranslation(guiDefinition, language, translationInfo))
                            {
                                itemsUpdated++;
                            }
                            break;
                        }

                        case ConfiguratorTranslationType.DTFTranslationBuilder:
                        {
                            // Each card's object name is computed from the card, the
                            // configurator's attributes and the basic language, and compared to
                            // the name from column E.
                            var configuratorDataCards = configuratorDataCard[translationInfoConfiguratorId].FirstOrDefault(item =>
                                ConfiguratorTranslationBuilder.GetDataCardObjectName(item, configuratorAttributes[translationInfoConfiguratorId], BasicLanguage) == translationInfo.ObjectName);

                            if (WriteDataCardTranslation(configuratorDataCards, language, translationInfo))
                            {
                                itemsUpdated++;
                            }
                            break;
                        }

                        case ConfiguratorTranslationType.TextAttributeDictionary:
                        // Both text attribute types share one writer, which uses the rule number
                        // to tell them apart.
                        case ConfiguratorTranslationType.TextAttributeDictionaryRule:
                        {
                            var configuratorAttributeForTextValue = configuratorAttributes[translationInfoConfiguratorId].FirstOrDefault(item => item.Name == translationInfo.ObjectName);
                            if (WriteTextAttributeValueTranslation(configuratorAttributeForTextValue, language, translationInfo))
                            {
                                itemsUpdated++;
                            }
                            break;
                        }
                    }
                }
            }

            return itemsUpdated;
        }
            
        /// <summary>
        /// Writes one attribute caption translation. Like the other writers it logs and returns
        /// false when the target is missing or saving fails, and returns false without logging when
        /// the stored text already matches.
        /// </summary>
        private bool WriteAttributeTranslation(ConfiguratorAttribute configuratorAttribute, string targetLanguage, ConfiguratorTranslationInfo translationInfo)
        {
            if (configuratorAttribute == null)
            {
                AddTranslationErrorToLog(translationInfo, "Attribute not found.");
                return false;
            }

            // Only the first dictionary entry for the target language is compared.
            var translationEntry = configuratorAttribute.Dictionary.FirstOrDefault(item => item.Language == targetLanguage);
            if (translationEntry != null && translationEntry.Description == translationInfo.DescriptionTargetLanguage)
            {
                return false; // already translated
            }

            // ReferenceObjectID tells the save call which object to update; it is set on the
            // shared info just before saving.
            translationInfo.ReferenceObjectID = configuratorAttribute.ConfiguratorAttributeID;
            // A non-null error info signals failure; null means the save succeeded.
            var coreErrorInfo = ConfiguratorTranslationBuilder.SaveAttributeTranslationInfo(translationInfo, targetLanguage, _identityService);
            if (coreErrorInfo != null)
            {
                AddTranslationErrorToLog(translationInfo, "Cannot save - " + coreErrorInfo.Message);
                return false;
            }

            return true;
        }

        private bool WriteAttributeValueTranslation(ConfiguratorAttribute configuratorAttribute, string targetLanguage, ConfiguratorTranslationInfo translationInfo)
        {
            if (configuratorAttribute == null)
            {
                AddTranslationErrorToLog(translationInfo, "Attribute not found.");
                return false;
            }

            // The value is found by its basic-language text, so a value renamed since export is
            // reported as not found.
            var configuratorAttributeValue = configuratorAttribute.ConfiguratorAttributeValues.FirstOrDefault(item => item.AttributeValue == translationInfo.DescriptionBasicLanguage);
            if (configuratorAttributeValue == null)
            {
                AddTranslationErrorToLog(translationInfo, "Attribute value not found.");
                return false;
            }

            var translationEntry = configuratorAttributeValue.Dictionary.FirstOrDefault(item => item.Language == targetLanguage);
            if (translationEntry != null && translationEntry.Description == translationInfo.DescriptionTargetLanguage)
            {
                return false; // already translated
            }

            // The value's own ID is the reference, not the attribute's.
            translationInfo.ReferenceObjectID = configuratorAttributeValue.AttributeValueID;
            var coreErrorInfo = ConfiguratorTranslationBuilder.SaveAttributeValueTranslationInfo(translationInfo, targetLanguage, _identityService);
            if (coreErrorInfo != null)
            {
                AddTranslationErrorToLog(translationInfo, "Cannot save - " + coreErrorInfo.Message);
                return false;
            }

            return true;
        }

        private bool WriteAttributeGroupTranslation(ConfiguratorAttributeGroup configuratorAttributeGroup, string targetLanguage, ConfiguratorTranslationInfo translationInfo)
        {
            if (configuratorAttributeGroup == null)
            {
                AddTranslationErrorToLog(translationInfo, "Attribute group not found.");
                return false;
            }

            // Same unchanged-text check as for attributes, applied to the group's dictionary.
            var translationEntry = configuratorAttributeGroup.Dictionary.FirstOrDefault(item => item.Language == targetLanguage);
            if (translationEntry != null && translationEntry.Description == translationInfo.DescriptionTargetLanguage)
            {
                return false; // already translated
            }

            // The group's ID is set as the reference before saving.
            translationInfo.ReferenceObjectID = configuratorAttributeGroup.AttributeGroupID;
            var coreErrorInfo = ConfiguratorTranslationBuilder.SaveGroupTranslationInfo(translationInfo, targetLanguage, _identityService);
            if (coreErrorInfo != null)
            {
                AddTranslationErrorToLog(translationInfo, "Cannot save - " + coreErrorInfo.Message);
                return false;
            }

            return true;
        }

        private bool WriteGuiDefinitionTranslation(GUIDefinition guiDefinition, string targetLanguage, ConfiguratorTranslationInfo translationInfo)
        {
            if (guiDefinition == null)
            {
                AddTranslationErrorToLog(translationInfo, "Gui definition not found.");
                return false;
            }

            // Compares against the GUI definition's dictionary entry for the target language.
            var translationEntry = guiDefinition.Dictionary.FirstOrDefault(item => item.Language == targetLanguage);
            if (translationEntry != null && translationEntry.Description == translationInfo.DescriptionTargetLanguage)
            {
                return false; // already translated
            }

            // The GUI definition's ID is set as the reference before saving.
            translationInfo.ReferenceObjectID = guiDefinition.ConfiguratorGUIDefinitionID;
            var coreErrorInfo = ConfiguratorTranslationBuilder.SaveGuiDefinitionTranslationInfo(translationInfo, targetLanguage, _identityService);
            if (coreErrorInfo != null)
            {
                AddTranslationErrorToLog(translationInfo, "Cannot save - " + coreErrorInfo.Message);
                return false;
            }

            return true;
        }

        private bool WriteDataCardTranslation(ConfiguratorDataCard dataCard, string targetLanguage, ConfiguratorTranslationInfo translationInfo)
        {
            if (dataCard == null)
            {
                AddTranslationErrorToLog(translationInfo, "DataCard not found.");
                return false;
            }
            // The card dictionary is loaded on first need and kept on the cached card, so repeated
            // rows for the same card do not reload it.
            if (dataCard.Dictionary == null)
            {
                dataCard.Dictionary = _identityService.Repository<IConfiguratorDataCardDictionaryRepository>().Load(dataCard.ConfiguratorDataCardID);
            }

            var translationEntry = dataCard.Dictionary.FirstOrDefault(item => item.Language == targetLanguage);
            if (translationEntry != null && translationEntry.Description == translationInfo.DescriptionTargetLanguage)
            {
                return false; // already translated
            }

            // The data card's ID is set as the reference before saving.
            translationInfo.ReferenceObjectID = dataCard.ConfiguratorDataCardID;
            var coreErrorInfo = ConfiguratorTranslationBuilder.SaveDataCardTranslationInfo(translationInfo, targetLanguage, _identityService);
            if (coreErrorInfo != null)
            {
                AddTranslationErrorToLog(translationInfo, "Cannot save - " + coreErrorInfo.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles text attribute translations in three ways: by rule assignment when a rule number
        /// is set, by the attribute's default text when that equals the basic-language text, or
        /// directly otherwise.
        /// </summary>
        private bool WriteTextAttributeValueTranslation(ConfiguratorAttribute configuratorAttributeForTextValue, string language, ConfiguratorTranslationInfo translationInfo) 
        {
            if (configuratorAttributeForTextValue == null)
            {
                AddTranslationErrorToLog(translationInfo, "Attribute not found.");
                return false;
            }

            // A rule number of 0 is treated like no rule number.
            if (translationInfo.RuleNumber != null && translationInfo.RuleNumber != 0)
            {
                // Looks up the rule-assigned text value by attribute, rule number, language and
                // basic-language text, returning its current translation and reference.
                var result = ConfiguratorMaintenanceService.LoadTranslatedRuleAssignmentTextAttributeValue(
                    configuratorAttributeForTextValue.ConfiguratorAttributeID,
                    translationInfo.RuleNumber.Value, 
                    language, 
                    translationInfo.DescriptionBasicLanguage);

                // A failed lookup ends the entry without writing to the log, so it is neither
                // counted nor reported.
                if (!result.Successful)
                {
                    return false;
                }

                if (result.Value.DescriptionTargetLanguage == translationInfo.DescriptionTargetLanguage)
                {
                    return false; // already translated
                }

                // The rule lookup decides the reference and whether it comes from the source
                // attribute, both passed on to the save call.
                translationInfo.ReferenceObjectID = result.Value.ReferenceObjectID;
                translationInfo.IsFromSourceAttribute = result.Value.IsFromSourceAttribute;
            }
            else if (configuratorAttributeForTextValue.DefaultText == translationInfo.DescriptionBasicLanguage)
            {
                // double check that it is not already translated
                var attributeDictionary = _identityService.Repository<IConfiguratorTextAttributeDictionaryRepository>().Load(configuratorAttributeForTextValue.ConfiguratorAttributeID);
                // A null dictionary counts as having no existing translation.
                var translationEntryForTextValue = attributeDictionary?.FirstOrDefault(item => item.Language == language);

                if (translationEntryForTextValue != null && translationEntryForTextValue.Description == translationInfo.DescriptionTargetLanguage)
                {
                    return false; // already translated
                }

                // For the default text the attribute itself is the reference object.
                translationInfo.ReferenceObjectID = configuratorAttributeForTextValue.ConfiguratorAttributeID;
            }

            // Reached after either branch and also when neither applies, in which case the info is
            // saved with the reference it already holds.
            var coreErrorInfo = ConfiguratorTranslationBuilder.SaveTextAttributeValueTranslationInfo(translationInfo, language, _identityService);
            if (coreErrorInfo != null)
            {
                AddTranslationErrorToLog(translationInfo, "Cannot save - " + coreErrorInfo.Message);
                return false;
            }

            return true;
        }
    }
}
