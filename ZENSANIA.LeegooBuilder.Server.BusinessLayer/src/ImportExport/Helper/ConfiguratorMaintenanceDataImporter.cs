/*
 * Imports new attribute values from the first worksheet of an Excel workbook into configurators,
 * and attaches an element to each one through the construction kit and an element rule. RunImport
 * maps header cells to column types and reads every later used row into an ImportRowData. It then
 * processes each row as a chain of steps in which any failed step logs an error and abandons the
 * row. Finally it writes each row's element ID and status back into the workbook. The row being
 * processed is kept in a field, so AddErrorToLog can stamp its status without the row being passed
 * around. The log text, any exception message and the annotated workbook bytes are returned
 * through ConfiguratorMaintenanceImportInfo.
 */
using ClosedXML.Excel;

using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;

internal class ConfiguratorMaintenanceDataImporter
{
   /// <summary>
   /// Culture codes used both to look up existing elements by description and to tag the dictionary
   /// entries of newly created elements.
   /// </summary>
   private const string LanguageGerman = "de-DE";
   private const string LanguageEnglish = "en-GB";

   /// <summary>
   /// Kept as a field rather than a local so RunImport can still save the workbook back after an
   /// exception thrown partway through.
   /// </summary>
   private IXLWorkbook _workbook;
   private readonly IConfiguratorMaintenanceService _configuratorMaintenanceService;
   private readonly IElementsService _elementsService;
   private readonly IConstructionKitService _constructionKitService;
   private readonly IIdentityService _identityService;
   private readonly byte[] _fileData;
   private StringBuilder _log;
   private List<ImportColumnDefinition> _importColumnDefinitions;
   private List<ImportRowData> _importRowDataList;
   /// <summary>
   /// The row that AddErrorToLog marks with an error status. It is null while no row is being
   /// processed, so file-level errors only reach the log.
   /// </summary>
   private ImportRowData _currentImportRowData;
   private readonly string _basicLanguage;
   /// <summary>
   /// Loaded once per run and searched by name for each row. Configurator items found here also
   /// cache rule headers and the construction kit header, so later rows reuse the state that
   /// earlier rows changed.
   /// </summary>
   private List<ConfiguratorItem> _allConfiguratorItems;

   /// <summary>
   /// Result of a run: the error message of an aborting exception, the full log text, and the
   /// workbook bytes with the status and element ID columns filled in.
   /// </summary>
   public ConfiguratorMaintenanceImportInfo ConfiguratorMaintenanceImportInfo { get; set; }

   public ConfiguratorMaintenanceDataImporter(IConfiguratorMaintenanceService configuratorMaintenanceService, IElementsService elementsService, IConstructionKitService constructionKitService, IIdentityService identityService, string basicLanguage, byte[] fileData)
   {
      _configuratorMaintenanceService = configuratorMaintenanceService;
      _elementsService = elementsService;
      _fileData = fileData;
      _constructionKitService = constructionKitService;
      _identityService = identityService;
      _basicLanguage = basicLanguage;
      ConfiguratorMaintenanceImportInfo = new ConfiguratorMaintenanceImportInfo();
   }

   /// <summary>
   /// The order is fixed: column definitions must exist before rows are read, rows must be read
   /// before processing, and processing sets the ElementID and Status values that SaveImportData
   /// writes back. Any exception aborts the remaining steps, but the finishing log line and the
   /// workbook save still run.
   /// </summary>
   public void RunImport()
   {
      ClearLog();
      AddInfoToLog("Import started");

      var stream = new MemoryStream(_fileData);
      _currentImportRowData = null;
      var rowCount = 0;

      try
      {
         _workbook = new XLWorkbook(stream);
         // Only the first worksheet is read; any other sheets are carried along unchanged in the
         // saved copy.
         var worksheet = _workbook.Worksheets.FirstOrDefault();
         if (worksheet != null)
         {
            BuildImportColumnDefinitions(worksheet.FirstRow());
            FillImportData(worksheet);
         }
			
         // Counts only rows that got all the way to a saved element rule; rows that stopped at an
         // "already exists" warning and then failed later are not counted.
         rowCount = ProcessImportData();
			
         SaveImportData(worksheet);
      }
      catch (Exception ex)
      {
         Console.WriteLine(ex);
         ConfiguratorMaintenanceImportInfo.ErrorMessage = ex.Message;
         AddErrorToLog(ex.Message);
      }

      AddInfoToLog($"Import finished, {rowCount} row(s) imported");
      ConfiguratorMaintenanceImportInfo.Log = _log.ToString();

      // The workbook is null only when the bytes could not be opened as a workbook; otherwise the
      // caller gets the sheet back with status and element IDs filled in, even after a failure.
      if (_workbook != null)
      {
         var workbookStream = new MemoryStream();
         _workbook.SaveAs(workbookStream);
         ConfiguratorMaintenanceImportInfo.FileData = workbookStream.ToArray();
      }
   }

   private void AddToLog(string text)
   {
      _log.AppendLine(text);
   }

   /// <summary>
   /// Each call overwrites the current row's status, so a row whose processing logged several
   /// errors keeps only the text of the last one.
   /// </summary>
   private void AddErrorToLog(string errorText)
   {
      AddToLog("ERROR: " + errorText);
      if (_currentImportRowData != null)
      {
         _currentImportRowData.Status = "ERROR [" + errorText + "]";
      }
   }

   private void AddInfoToLog(string infoText)
   {
      AddToLog("INFO: " + infoText);
   }

   private void AddWarningToLog(string infoText)
   {
      AddToLog("WARNING: " + infoText);
   }

   private void AddSeparatorToLog()
   {
      AddToLog(new string('-', 50));
   }

   private void ClearLog()
   {
      _log = new StringBuilder();
   }

   /// <summary>
   /// The first row is the header. Each used cell becomes a column definition keyed by its column
   /// number, which is how data cells are matched to meanings later on.
   /// </summary>
   private void BuildImportColumnDefinitions(IXLRow headerRow)
   {
      AddInfoToLog("Build Column Definitions");

      if (headerRow == null)
      {
         return;
      }

      _importColumnDefinitions = new List<ImportColumnDefinition>();
      var cells = headerRow.CellsUsed();
      foreach (var cell in cells)
      {
         var header = cell.GetString();

         var importColumnDefinition = new ImportColumnDefinition
         {
            Header = header,
            ColumnNumber = cell.WorksheetColumn().ColumnNumber()
         };

         // Matching ignores case because of ToUpper, but only whole cell texts count. Any
         // unrecognized header becomes a calculation-data column under its original text. For
         // example, a header "Weight" in column 9 yields a CalculationData definition named
         // "Weight" for column 9.
         switch (importColumnDefinition.Header.ToUpper())
         {
            case "LFD":
               importColumnDefinition.ImportColumnType = ImportColumnType.SequentialNumber;
               break;

            case "KONFIGURATOR":
               importColumnDefinition.ImportColumnType = ImportColumnType.ConfiguratorName;
               break;

            case "MERKMALSNAME":
               importColumnDefinition.ImportColumnType = ImportColumnType.AttributeName;
               break;

            case "NEUERWERT":
               importColumnDefinition.ImportColumnType = ImportColumnType.NewAttributeValue;
               break;

            case "BAUSTEINID":
               importColumnDefinition.ImportColumnType = ImportColumnType.ElementID;
               break;

            case "BENENNUNG-D":
               importColumnDefinition.ImportColumnType = ImportColumnType.ElementDescriptionGerman;
               break;

            case "BENENNUNG-E":
               importColumnDefinition.ImportColumnType = ImportColumnType.ElementDescriptionEnglish;
               break;

            case "STATUS":
               importColumnDefinition.ImportColumnType = ImportColumnType.Status;
               break;

            default:
               importColumnDefinition.ImportColumnType = ImportColumnType.CalculationData;
               break;
         }

         _importColumnDefinitions.Add(importColumnDefinition);
      }
   }

   private void FillImportData(IXLWorksheet worksheet)
   {
      AddInfoToLog("Fill Import Data");

      // Rebuilt on every run, so a reused importer never mixes in rows from an earlier file.
      _importRowDataList = [];

      // Skip(1) drops the first used row, treated as the header; rows with no used cells are not
      // returned and so never get a status.
      var lines = worksheet.RowsUsed().Skip(1);
      foreach (var row in lines)
      {
         FillImportRowData(row);
      }
   }

   /// <summary>
   /// Every row passed in gets an entry, even if none of its cells match a known column, so it is
   /// still processed and reported.
   /// </summary>
   private void FillImportRowData(IXLRow row)
   {
      if (row == null)
      {
         return;
      }

      var importRowData = new ImportRowData
      {
         RowNumber = row.RowNumber()
      };

      _importRowDataList.Add(importRowData);

      var cells = row.CellsUsed();
      foreach (var cell in cells)
      {
         // Cells in columns without a header cell have no definition and are ignored.
         // SequentialNumber and Status columns are matched but have no case below, so their
         // contents are not read.
         var columnDefinition = _importColumnDefinitions.Find(item => item.ColumnNumber == cell.WorksheetColumn().ColumnNumber());
         if (columnDefinition != null)
         {
            switch (columnDefinition.ImportColumnType)
            {
               case ImportColumnType.ConfiguratorName:
                  importRowData.ConfiguratorName = cell.Value.ToString();
                  break;

               case ImportColumnType.AttributeName:
                  importRowData.AttributeName = cell.Value.ToString();
                  break;

               case ImportColumnType.NewAttributeValue:
                  // Kept as the raw cell value; it is converted to text only when the row is
                  // processed.
                  importRowData.NewAttributeValue = cell.Value;
                  break;

               case ImportColumnType.ElementID:
                  importRowData.ElementID = cell.Value.ToString();
                  break;

               case ImportColumnType.ElementDescriptionGerman:
                  importRowData.ElementDescriptionGerman = cell.Value.ToString();
                  break;

               case ImportColumnType.ElementDescriptionEnglish:
                  importRowData.ElementDescriptionEnglish = cell.Value.ToString();
                  break;

               case ImportColumnType.CalculationData:
                  // Dictionary.Add throws if two calculation columns share the same header text.
                  // That exception reaches RunImport's catch and ends the whole import.
                  importRowData.CalculationDataValues.Add(columnDefinition.Header, cell.Value);
                  break;
            }
         }
      }
   }

   /// <summary>
   /// Writes results into the same worksheet that was read, in the rows recorded as RowNumber. The
   /// element ID written back is the one resolved or created during processing, which lets a later
   /// run address the element directly.
   /// </summary>
   private void SaveImportData(IXLWorksheet worksheet)
   {
      if (worksheet == null)
      {
         return;
      }

      // Null when the sheet has no such header column, in which case that value is not written
      // back.
      var elementIDColumnNumber = _importColumnDefinitions.Find(item => item.ImportColumnType == ImportColumnType.ElementID)?.ColumnNumber;
      var statusColumnNumber = _importColumnDefinitions.Find(item => item.ImportColumnType == ImportColumnType.Status)?.ColumnNumber;

      foreach (var importRowData in _importRowDataList)
      {
         var row = worksheet.Row(importRowData.RowNumber);
         if (elementIDColumnNumber != null)
         {
            row.Cell(elementIDColumnNumber.Value).SetValue(importRowData.ElementID);
         }

         if (statusColumnNumber != null)
         {
            row.Cell(statusColumnNumber.Value).Value = importRowData.Status;
         }
      }
   }

   /// <summary>
   /// Each row runs a fixed chain: configurator, string attribute, predecessor kit item, attribute
   /// value, element, new kit item, element rule. Each step returns null or false after logging its
   /// own error, which ends the row without touching later steps. The predecessor is looked up
   /// before the new value is added, so it refers to the attribute's last value before this import
   /// changes it.
   /// </summary>
   private int ProcessImportData()
   {
      var rowCount = 0;

      _allConfiguratorItems = _configuratorMaintenanceService.LoadAllConfigurators().ToList();

      foreach (var importRowData in _importRowDataList)
      {
         AddSeparatorToLog();
         AddInfoToLog($"Processing row {importRowData.RowNumber} ...");

         // Set before the first lookup so every error logged for this row, at any depth, marks
         // this row's status.
         _currentImportRowData = importRowData;

         var attributeName = importRowData.AttributeName;
         var configurator = GetConfigurator(importRowData.ConfiguratorName);
         if (configurator != null)
         {
            var configuratorAttribute = GetAttribute(configurator, attributeName);
            if (configuratorAttribute != null)
            {
               var predecessorConstructionKitItem = GetPredecessorConstructionKitItem(configurator, configuratorAttribute);
               if (predecessorConstructionKitItem != null)
               {
                  // Converts the raw cell value to text; a missing cell leaves null, which
                  // BuildAttributeValue rejects as not specified.
                  var newAttributeValue = importRowData.NewAttributeValue?.ToString();

                  if (BuildAttributeValue(importRowData.AttributeName, newAttributeValue, configurator, configuratorAttribute))
                  {
                     var element = GetElement(importRowData, predecessorConstructionKitItem.Element);
                     if (element != null)
                     {
                        var constructionKitItem = GetConstructionKitItem(element, configurator.ConstructionKitHeader, predecessorConstructionKitItem);
                        if (constructionKitItem != null)
                        {
                           var ruleHeader = CreateElementRule(configurator, constructionKitItem, configuratorAttribute, newAttributeValue);
                           if (ruleHeader != null)
                           {
                              importRowData.Status = "SUCCESS";
                              AddInfoToLog($"Row {importRowData.RowNumber} successfully imported");
                              rowCount++;
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      AddSeparatorToLog();

      return rowCount;
   }

   private ConfiguratorItem GetConfigurator(string configuratorName)
   {
      if (string.IsNullOrEmpty(configuratorName))
      {
         AddErrorToLog("Configurator not specified");
         return null;
      }

      // Matches the name exactly, with case sensitivity, against the list loaded at the start; if
      // names repeat, the first match wins.
      var configurator = _allConfiguratorItems.FirstOrDefault(item => item.Name == configuratorName);

      if (configurator == null)
      {
         AddErrorToLog("Configurator '" + configuratorName + "' does not exist.");
      }

      return configurator;
   }

   /// <summary>
   /// Loads the attribute by configurator ID and name, together with its values and dictionaries,
   /// in the basic language. Non-string attributes are rejected, because the rule condition built
   /// later compares text.
   /// </summary>
   private ConfiguratorAttribute GetAttribute(ConfiguratorItem configuratorItem, string attributeName)
   {
      if (string.IsNullOrEmpty(attributeName))
      {
         AddErrorToLog("Attribute not specified");
         return null;
      }

      var configuratorAttribute = _identityService.Repository<IConfiguratorAttributesRepository>().LoadByNameWithValuesAndDictionaries(configuratorItem.ConfiguratorID, attributeName, _basicLanguage);

      if (configuratorAttribute == null)
      {
         AddErrorToLog("Attribute '" + attributeName + "' does not exist in the configurator.");
      }
      else
      {
         if (!configuratorAttribute.IsStringAttribute)
         {
            AddErrorToLog("Attribute '" + attributeName + "' is not of type String (S).");
            return null;
         }
      }

      return configuratorAttribute;
   }

   /// <summary>
   /// Uses the same repository call as GetAttribute, but with the attribute definition's ID in
   /// place of a configurator's ID.
   /// </summary>
   private ConfiguratorAttribute GetAttributeFromAttributeDefinition(Guid? attributeDefinitionID, string attributeName)
   {
      if (!attributeDefinitionID.HasValue)
      {
         AddErrorToLog("Attribute definition for Attribute not set.");
         return null;
      }

      var configuratorAttribute = _identityService.Repository<IConfiguratorAttributesRepository>().LoadByNameWithValuesAndDictionaries(attributeDefinitionID.Value, attributeName, _basicLanguage);

      if (configuratorAttribute == null)
      {
         AddErrorToLog("Attribute '" + attributeName + "' does not exist in the attribute definition.");
      }

      return configuratorAttribute;
   }

   /// <summary>
   /// Creates a value together with its dictionary entry, using the imported text as both the value
   /// and the description. The value is also added to the in-memory attribute, so lookups later in
   /// the same run can find it without reloading.
   /// </summary>
   private CoreErrorInfo CreateAttributeValue(ConfiguratorAttribute configuratorAttribute, string newAttributeValue)
   {
      var configuratorAttributeValue = _configuratorMaintenanceService.CreateConfiguratorAttributeValue(configuratorAttribute.ConfiguratorAttributeID, null, out var dictionaryEntry);

      configuratorAttributeValue.AttributeValue = newAttributeValue;
      dictionaryEntry.Description = newAttributeValue;
      configuratorAttributeValue.Dictionary = new ConfiguratorAttributeValueDictionary
      {
         dictionaryEntry
      };

      // Numbers the new value one past the highest existing number. For example, existing numbers
      // 1, 2 and 5 give 6. With no values, or only null numbers, Max returns null and the value
      // gets 1.
      var sequentialNumber = configuratorAttribute.ConfiguratorAttributeValues.Max(item => item.SequentialNumber);
      configuratorAttributeValue.SequentialNumber = sequentialNumber == null ? 1 : sequentialNumber + 1;
      configuratorAttribute.ConfiguratorAttributeValues.Add(configuratorAttributeValue);

      var errorInfo = _identityService.Repository<IConfiguratorAttributeValuesRepository>().Save(configuratorAttributeValue);
      // The dictionary entry is saved only if saving the value reported no error; the first error
      // found is the one returned.
      errorInfo ??= _identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Save(dictionaryEntry);

      return errorInfo;
   }

   /// <summary>
   /// Returns true when the value exists in the configurator afterwards. That includes values that
   /// already existed, which only log a warning and let the row go on to create an element and
   /// rule.
   /// </summary>
   public bool BuildAttributeValue(string attributeName, string newAttributeValue, ConfiguratorItem configuratorItem, ConfiguratorAttribute configuratorAttribute)
   {
      if (string.IsNullOrEmpty(newAttributeValue))
      {
         AddErrorToLog("Attribute value not specified.");
         return false;
      }

      var attributeValueExists = configuratorAttribute.ConfiguratorAttributeValues.Any(item => item.AttributeValue == newAttributeValue);

      if (attributeValueExists)
      {
         AddWarningToLog($"Attribute value '{newAttributeValue}' already exists in the configurator.");
         return true;
      }

      // 1. Create new value in the AttributeDefinition
      var attributeDefinitionID = configuratorAttribute.SourceConfiguratorID ?? configuratorItem.AttributeDefinitionID;
      var configAttributeFromDefinition = GetAttributeFromAttributeDefinition(attributeDefinitionID, attributeName);
      if (configAttributeFromDefinition == null)
      {
         return false;
      }

      attributeValueExists = configAttributeFromDefinition.ConfiguratorAttributeValues.Any(item => item.AttributeValue == newAttributeValue);

      if (attributeValueExists)
      {
         AddWarningToLog($"Attribute value '{newAttributeValue}' already exists in the attribute definition.");
      }
      else
      {
         var createErrorInfo = CreateAttributeValue(configAttributeFromDefinition, newAttributeValue);
         if (createErrorInfo != null)
         {
            AddErrorToLog($"Attribute value '{newAttributeValue}' cannot be created in the attribute definition  - {createErrorInfo.Message}");
            return false;
         }
      }

      // 2. Copy new value from AttributeDefinition to configurator
      const string configuratorVersionTemplate = "01.00";
      var attributesCreator = new AttributesCreator(configuratorItem, configuratorVersionTemplate);

      // Always found at this point, because the value either already existed in the definition or
      // was just added to its in-memory list by CreateAttributeValue.
      var configAttributeValueFromDefinition = configAttributeFromDefinition.ConfiguratorAttributeValues.First(item => item.AttributeValue == newAttributeValue);

      // Copies only the one value, identified by its ID, from the definition attribute into the
      // configurator attribute.
      var errorInfo = attributesCreator.CopyAttributeValuesFromAttributeDefinition(_identityService, configAttributeFromDefinition, configuratorAttribute, [configAttributeValueFromDefinition.AttributeValueID]);
      if (errorInfo != null)
      {
         AddErrorToLog($"Attribute value '{newAttributeValue}' cannot be created in the configurator - {errorInfo.Message}");
         return false;
      }

      return true;
   }

   /// <summary>
   /// Resolution order: an explicit ElementID must exist, otherwise the German description is
   /// searched, then the English one, and only if both miss is a new element created. An ambiguous
   /// description stops the row instead of falling through to the next step.
   /// </summary>
   private Element GetElement(ImportRowData importRowData, Element sourceElement)
   {
      Element element;

      if (!string.IsNullOrEmpty(importRowData.ElementID))
      {
         element = GetElementByElementID(importRowData.ElementID);
         if (element == null)
         {
            AddErrorToLog($"Element '{importRowData.ElementID}' does not exist.");
            return null;
         }
      }
      else
      {
         var result = FindElementByDescription(importRowData.ElementDescriptionGerman, LanguageGerman, out element);
         if (result == false)
         {
            return null;
         }

         if (element == null)
         {
            result = FindElementByDescription(importRowData.ElementDescriptionEnglish, LanguageEnglish, out element);
            if (result == false)
            {
               return null;
            }
         }

         if (element == null)
         {
            element = CreateElement(importRowData, sourceElement);
         }
      }

      // Writes the resolved or newly created ID back into the row so SaveImportData puts it in the
      // sheet.
      importRowData.ElementID = element?.ElementID;

      return element;
   }

   private Element GetElementByElementID(string elementID)
   {
      if (string.IsNullOrEmpty(elementID))
      {
         return null;
      }

      return _elementsService.LoadByElementID(elementID);
   }

   /// <summary>
   /// Three outcomes: true with the element when exactly one entry matches and its element loads;
   /// false after logging when several entries match; null when the description is empty, nothing
   /// matches, or the element cannot be loaded. Null lets the caller try the next language.
   /// </summary>
   private bool? FindElementByDescription(string description, string language, out Element element)
   {
      element = null;

      if (!string.IsNullOrEmpty(description))
      {
         var dictionaryEntries = _identityService.Repository<IElementDictionaryEntriesRepository>().LoadElementDictionaryByDescription(description, language);

         if (dictionaryEntries.Count > 1)
         {
            AddErrorToLog($"Multiple elements with specified description ({description} [{language}]) found.");
            return false;
         }

         var internalElementID = dictionaryEntries.FirstOrDefault()?.InternalElementID;
         if (internalElementID != null)
         {
            element = _elementsService.LoadByInternalElementID(internalElementID.Value);
            if (element != null)
            {
               return true;
            }
         }
      }

      return null;
   }

   /// <summary>
   /// The entry is attached to the element's dictionary before the element is saved in
   /// CreateElement; an empty description adds nothing, so a one-language row gets one entry.
   /// </summary>
   private void CreateElementDictionary(Element element, string description, string language)
   {
      if (string.IsNullOrEmpty(description))
      {
         return;
      }

      var elementDictionary = _identityService.Repository<IElementDictionaryEntriesRepository>().NewDictionaryEntry(element.InternalElementID);
      element.Dictionary.Add(elementDictionary);
      elementDictionary.Description = description;
      elementDictionary.Language = language;
   }

   /// <summary>
   /// Stores the row's calculation columns as String fields on a record valid from today to the
   /// last representable date. Cells without a value are skipped. A save failure is only a warning,
   /// because the element has already been saved by then.
   /// </summary>
   private void CreateElementCalculationData(ImportRowData importRowData, Element element)
   {
      var ruleAssignment = new StammCalculationDataItem
      {
         ElementCalculationDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
         ElementID = element.ElementID,
         InternalElementID = element.InternalElementID,
         ValidFrom = DateTime.Today,
         ValidTo = DateTime.MaxValue.Date
      };

      foreach (var importCalcItem in importRowData.CalculationDataValues.Where(importCalcItem => importCalcItem.Value != null))
      {
         var calculationField = new CalculationField(importCalcItem.Key, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType.String, null) { Value = importCalcItem.Value };
         ruleAssignment.CalculationFields.Add(importCalcItem.Key, calculationField);
      }

      var errorInfo = _identityService.Repository<IStammCalculationDataRepository>().Save(ruleAssignment);
      if (errorInfo != null)
      {
         AddWarningToLog("Calculationdata cannot be inserted - " + errorInfo.Message);
      }
   }

   private Element CreateElement(ImportRowData importRowData, Element sourceElement)
   {
      // At least one description is needed, because it is the only way the element can be found
      // again by description.
      if (string.IsNullOrEmpty(importRowData.ElementDescriptionGerman) && string.IsNullOrEmpty(importRowData.ElementDescriptionEnglish))
      {
         AddErrorToLog($"Element cannot be created - Description is not specified");
         return null;
      }

      var element = _elementsService.NewElement(true);

      // Copies the product group and priced flag from the element of the predecessor kit item, so
      // the new element is set up like the one it follows.
      if (sourceElement != null)
      {
         element.ProductGroupID = sourceElement.ProductGroupID;
         element.IsPricedItem = sourceElement.IsPricedItem;
      }

      CreateElementDictionary(element, importRowData.ElementDescriptionGerman, LanguageGerman);
      CreateElementDictionary(element, importRowData.ElementDescriptionEnglish, LanguageEnglish);

      var errorInfo = _identityService.Repository<IElementsRepository>().Save(element);
      if (errorInfo != null)
      {
         AddErrorToLog("Element cannot be created - " + errorInfo.Message);
         return null;
      }

      // Runs only after the element saved, since the calculation data references its IDs.
      CreateElementCalculationData(importRowData, element);

      return element;
   }

   /// <summary>
   /// Finds the kit item of the attribute's highest-numbered value by locating the single element
   /// rule whose condition tests that value. For example, if the values are A (1) and B (2), the
   /// rule testing B gives the predecessor item. No rule, or more than one, stops the row.
   /// </summary>
   private ConstructionKitItem GetPredecessorConstructionKitItem(ConfiguratorItem configuratorItem, ConfiguratorAttribute configuratorAttribute)
   {
      var lastAttributeValue = configuratorAttribute.ConfiguratorAttributeValues.OrderBy(item => item.SequentialNumber).LastOrDefault();
      if (lastAttributeValue == null)
      {
         AddErrorToLog($"Attribute {configuratorAttribute.Name} has no values");
         return null;
      }

      const string configuratorVersionTemplate = "01.00";
      var conditionAttributeName = configuratorAttribute.Name;
      // Replaces the configurator's cached rule headers with a fresh load; CreateElementRule later
      // checks for duplicates against this list, so this call must come first.
      configuratorItem.RuleHeaders = _identityService.Repository<IRuleHeadersRepository>().Load(configuratorItem.ConfiguratorID, configuratorVersionTemplate, RuleHeaderLogicType.ElementRule);

      var logicExpressionSearcher = new LogicExpressionSearcher(configuratorItem);
      var ruleHeaders = logicExpressionSearcher.FindRuleHeadersForAttributeValue(conditionAttributeName, lastAttributeValue.AttributeValue);

      if (!ruleHeaders.Any())
      {
         AddErrorToLog($"Element rule for condition attribute {conditionAttributeName} and predecessor value '{lastAttributeValue.AttributeValue}' not found");
         return null;
      }

      if (ruleHeaders.Count > 1)
      {
         AddErrorToLog($"Multiple element rules for condition attribute {conditionAttributeName} and predecessor value '{lastAttributeValue.AttributeValue}' found");
         return null;
      }

      var lastElementRuleHeader = ruleHeaders.Last();
      if (lastElementRuleHeader?.MasterStructureItemID == null)
      {
         AddErrorToLog("ID for predecessor element rule not valid");
         return null;
      }

      // Loaded once per configurator and kept on the shared item, so later rows insert into the
      // same in-memory tree and see items added by earlier rows.
      configuratorItem.ConstructionKitHeader ??= _identityService.Repository<IConstructionKitHeadersRepository>().Load(configuratorItem.MasterStructureID, _basicLanguage);

      return configuratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.MasterStructureItemID == lastElementRuleHeader.MasterStructureItemID.Value);
   }

   /// <summary>
   /// Refuses an element already present anywhere in the kit. Otherwise it inserts a new mandatory
   /// item at the predecessor's tree position, in the same alternative group, and saves the items
   /// listed as the predecessor node's siblings.
   /// </summary>
   private ConstructionKitItem GetConstructionKitItem(Element element, ConstructionKitHeader constructionKitHeader, ConstructionKitItem predecessorConstructionKitItem)
   {
      var constructionKitItem = constructionKitHeader.ConstructionKit.FindInDepth(item => item.InternalElementID == element.InternalElementID);
      if (constructionKitItem != null)
      {
         AddErrorToLog($"Element {element.ElementID} [{element.Description(_basicLanguage)}] already exists in construction kit");
         return null;
      }

      constructionKitItem = _constructionKitService.NewConstructionKitItem();

      constructionKitItem.Element = element;
      constructionKitItem.ConstructionKitHeader = constructionKitHeader;
      constructionKitItem.StatusType = ConstructionKitStatusType.Must;
      constructionKitItem.AlternativeItemID = predecessorConstructionKitItem.AlternativeItemID;
      // The insert changes only the in-memory tree; nothing is stored until the sibling items are
      // saved below.
      constructionKitHeader.ConstructionKit.Insert(constructionKitItem, predecessorConstructionKitItem.TreeItem);

      var constructionKitItemsToSave = new List<ConstructionKitItem>();

      foreach (var item in predecessorConstructionKitItem.TreeItem.Siblings)
      {
         constructionKitItemsToSave.Add(item.Value);
      }

      var errorInfo = _constructionKitService.Save(constructionKitItemsToSave);
      if (errorInfo != null)
      {
         AddErrorToLog("New construction kit item cannot be saved - " + errorInfo.Message);
         return null;
      }

      return constructionKitItem;
   }

   /// <summary>
   /// Creates a rule for the new kit item whose first condition is attribute = new value, so
   /// choosing that value selects the element. The header, condition attribute, condition value and
   /// assignments are saved in that order, and a failure stops the later saves.
   /// </summary>
   private RuleHeader CreateElementRule(ConfiguratorItem configuratorItem, ConstructionKitItem constructionKitItem, ConfiguratorAttribute configuratorAttribute, string newAttributeValue)
   {
      if (constructionKitItem == null)
      {
         AddErrorToLog("Construction kit item not specified");
         return null;
      }

      // Checked against the rule headers loaded in GetPredecessorConstructionKitItem.
      var ruleHeader = configuratorItem.RuleHeaders.FirstOrDefault(item => item.MasterStructureItemID == constructionKitItem.MasterStructureItemID);
      if (ruleHeader != null)
      {
         AddErrorToLog($"Rule header for new construction kit item already exists");
         return null;
      }

      const string configuratorVersionTemplate = "01.00";
      // The same version template is used here as when loading rule headers and copying attribute
      // values.
      ruleHeader = AttributeRuleBuilder.GetNewRuleHeader(constructionKitItem.MasterStructureItemID, false, configuratorItem, configuratorVersionTemplate);

      var ruleConditionAttribute = ruleHeader.RuleConditionAttributes.FirstOrDefault();
      if (ruleConditionAttribute != null)
      {
         ruleConditionAttribute.AttributeName = configuratorAttribute.Name;
      }

      var ruleConditionValue = ruleHeader.RuleConditionValues.FirstOrDefault();
      if (ruleConditionValue != null)
      {
         ruleConditionValue.Operator = "=";
         ruleConditionValue.Value = newAttributeValue;
      }

      var errorInfo = _identityService.Repository<IRuleHeadersRepository>().Save(ruleHeader);
      if (errorInfo != null)
      {
         AddErrorToLog("Cannot save rule header - " + errorInfo.Message);
         return null;
      }

      errorInfo = _identityService.Repository<IRuleConditionAttributesRepository>().Save(ruleConditionAttribute);
      if (errorInfo != null)
      {
         AddErrorToLog("Cannot save rule condition attribute - " + errorInfo.Message);
         return null;
      }

      errorInfo = _identityService.Repository<IRuleConditionValuesRepository>().Save(ruleConditionValue);
      if (errorInfo != null)
      {
         AddErrorToLog("Cannot save rule condition value - " + errorInfo.Message);
         return null;
      }

      errorInfo = _identityService.Repository<IStructureItemRuleAssignmentsRepository>().Save(ruleHeader.StructureItemRuleAssignments);
      if (errorInfo != null)
      {
         AddErrorToLog("Cannot save rule assignments - " + errorInfo.Message);
         return null;
      }

      return ruleHeader;
   }

   private class ImportColumnDefinition
   {
      public string Header { get; set; }
      public ImportColumnType ImportColumnType { get; set; }
      public int ColumnNumber { get; set; }
   }

   private class ImportRowData
   {
      public int RowNumber { get; set; }
      public string ConfiguratorName { get; set; }
      public string AttributeName { get; set; }
      public object NewAttributeValue { get; set; }
      public string ElementID { get; set; }
      public string ElementDescriptionGerman { get; set; }
      public string ElementDescriptionEnglish { get; set; }
      /// <summary>
      /// Keyed by the header text of each calculation column, holding the raw cell value; filled
      /// only for cells that are used.
      /// </summary>
      public Dictionary<string, object> CalculationDataValues { get; }
      public string Status { get; set; }

      public ImportRowData()
      {
         CalculationDataValues = [];
      }
   }

   /// <summary>
   /// SequentialNumber and Status are listed so those headers are recognized and kept out of
   /// calculation data, even though their cell contents are not read.
   /// </summary>
   private enum ImportColumnType
   {
      SequentialNumber = 0,
      ConfiguratorName,
      AttributeName,
      NewAttributeValue,
      ElementID,
      ElementDescriptionGerman,
      ElementDescriptionEnglish,
      Status,
      CalculationData
   }
}
