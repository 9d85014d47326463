using System.Reflection;
using ClosedXML.Excel;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ServersideDialogInvokeHelper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions
{
    /// <summary>
    /// Provides helper methods for importing elements from Excel files into the LeegooBuilder system.
    /// </summary>
    /// <remarks>This class extends the HelperBase functionality to facilitate the import of element data from
    /// Excel spreadsheets. It supports loading workbooks and worksheets, configuring import settings and column
    /// definitions, and processing data rows to create or update elements accordingly. The helper is typically used
    /// within scripting contexts where automated import and validation of large sets of element data is required. Thread
    /// safety is not guaranteed; instances should not be shared across concurrent threads without explicit
    /// synchronization.</remarks>
    [IsScriptRelevant]
    public class ImportElementHelper : HelperBase
    {
        /// <summary>
        /// Loaded by LoadWorkbook; ImportElementsFromExcel fails without it.
        /// </summary>
        public XLWorkbook? Workbook { get; set; }
        /// <summary>
        /// Set by SetWorksheet, OpenSheetSelector or LoadFirstWorksheet; must be set before
        /// ImportElementsFromExcel runs.
        /// </summary>
        public IXLWorksheet? Worksheet { get; set; }
        public ImportElementHelperSettings Settings { get; set; }
        /// <summary>
        /// Property names have the form "Group|Field", for example "Element|DescriptionD" or
        /// "CalculationData|GUEVON". Both CreateElement and UpdateElement split on "|" and read
        /// index 1, so a name with no "|" throws at that point.
        /// </summary>
        public List<ImportElementColumnDefinition> ColumnDefinitions { get; set; }
        /// <summary>
        /// Entries are matched by attribute name, ignoring case, against the element's existing
        /// attribute values. No attribute is ever created from them here.
        /// </summary>
        public List<ImportElementColumnDefinition> ColumnDefinitionsLocalAttributes { get; set; }

        /// <summary>
        /// Holds the German description of the element being processed, cut to 50 characters. It is
        /// written as the Remark of each new calculation data record. It is set only by a
        /// "DescriptionD" column, so a row without one reuses the previous row's value.
        /// </summary>
        private string _calculationDataElementName = string.Empty;

        public ImportElementHelper(ScriptContext context, CustomScriptArgs args) : base(context, args)
        {
            Workbook = null;
            Worksheet = null;
            ColumnDefinitions = new List<ImportElementColumnDefinition>();
            ColumnDefinitionsLocalAttributes = new List<ImportElementColumnDefinition>();
            Settings = new ImportElementHelperSettings();
        }

        public ImportElementHelper(ScriptContext context) : base(context, null)
        {
            Workbook = null;
            Worksheet = null;
            ColumnDefinitions = new List<ImportElementColumnDefinition>();
            ColumnDefinitionsLocalAttributes = new List<ImportElementColumnDefinition>();
            Settings = new ImportElementHelperSettings();
        }

        /// <summary>
        /// Imports element data from an Excel workbook.
        /// </summary>
        /// <returns>An <see cref="OperationResult"/> indicating success or failure of the import operation.</returns>
        public OperationResult ImportElementsFromExcel()
        {
            // Check if the workbook and worksheet are loaded.
            if (Workbook == null)
                return new OperationResult("The workbook needs to be loaded before access");

            if (Worksheet == null)
                return new OperationResult("The worksheet needs to be loaded before access");

            // Get the last used row number.
            IXLRow? lastRow = Worksheet?.RowsUsed()?.Skip(1).LastOrDefault();
            // Skip(1) drops the first used row. A sheet whose only used row is its header
            // therefore counts as empty and fails here.
            if (lastRow == null)
                return new OperationResult("Could not detect last used row");

            // The last data row is taken from the used range, so trailing formatted but empty rows
            // are not counted.
            int rowCount = lastRow.RowNumber();

            // 1. Element detection (Workbook - Element ID)
            var rows = Worksheet?.Rows(Settings.StartRow, rowCount);
            // The enumerable is built lazily. It is read by the Intersect below, before the loop
            // runs.
            IEnumerable<string> elementIds = rows!.Select(row => row.Cell(Settings.ElementIdColumn).GetValue<string>());

            List<string> existingElementIds;
            // This context only loads the IDs that already exist. Elements are loaded and saved
            // through Context.ElementsService, not through this context.
            using (Entity entity = new Entity())
            {
                // Select IDs from database that are also in the workbook.
                existingElementIds = entity.Element.Select(x => x.ElementID).ToList().Intersect(elementIds.Concat(elementIds.Select(PadElementId))).ToList();

                // 2. Iterate through rows.
                foreach (IXLRow row in rows!)
                {
                    WriteLog(string.Format("Processing row {0}.", row.RowNumber()));

                    // Is element in database?
                    string elementId = ClosedXmlExtensions.GetCellStringValue(row, Settings.ElementIdColumn);
                    // The raw cell text is tried first, then the form CreateElement stores, which
                    // pads a numeric ID to Settings.ElementIdLength digits. For example, with
                    // length 6, a cell "42" matches an existing "000042".
                    if (!existingElementIds.Contains(elementId))
                        elementId = PadElementId(elementId);
                    if (existingElementIds.Contains(elementId))
                    {
                        // Update existing element.
                        Element element = Context.ElementsService.LoadByElementID(elementId);
                        // Any failure stops the whole import. Rows before this one are already
                        // saved, and nothing is rolled back.
                        OperationResult updateResult = UpdateElement(row, element);
                        if (updateResult.Successful)
                        {
                            Context.ElementsService.Save(element);
                        }
                        else
                        {
                            return updateResult;
                        }
                    }
                    else
                    {
                        // Create new element
                        OperationResult createResult = CreateElement(row, out Element element);
                        if (createResult.Successful)
                        {
                            // UpdateElement works on the element before it has been saved for the
                            // first time. Its calculation data and description steps call Save on
                            // their own, so the element may be saved more than once during this
                            // step.
                            OperationResult updateResult = UpdateElement(row, element);
                            if (updateResult.Successful)
                            {
                                Context.ElementsService.Save(element);
                            }
                            else
                            {
                                return updateResult;
                            }
                        }
                        else
                        {
                            return createResult;
                        }
                    }
                }
            }

            return new OperationResult();
        }

        /// <summary>
        /// Adds a column definition to the list using the provided property name and column number.
        /// </summary>
        /// <param name="propertyName">The name of the property for which the column definition is created.</param>
        /// <param name="columnNumber">The one-based number of the column to which the property will be assigned. Must be 1 or greater.</param>
        /// <returns>An <see cref="OperationResult"/> indicating whether the column definition was added successfully. Returns a
        /// failure result if the property name is null, empty, or consists only of white-space, or if the column number
        /// is less than 1.</returns>
        public OperationResult AddColumnDefinition(string propertyName, int columnNumber)
        {
            // Validation happens here because a bad definition would otherwise only surface as an
            // error in the middle of the import.
            if (string.IsNullOrWhiteSpace(propertyName))
                return new OperationResult("Property name cannot be empty");

            // Column numbers are one-based, as ClosedXML expects.
            if (columnNumber < 1)
                return new OperationResult("The minimum value for columnNumber is 1 (A = 1, B = 2...)");

            try
            {
                ImportElementColumnDefinition columnDefinition = new ImportElementColumnDefinition(propertyName, columnNumber);
                ColumnDefinitions.Add(columnDefinition);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Adds a local attribute definition for a column at the specified number to the import element column
        /// definitions.
        /// </summary>
        /// <param name="attributeName">The name of the attribute to define for the column. Cannot be null, empty, or consist only of
        /// whitespace.</param>
        /// <param name="columnNumber">The one-based number of the column to which the attribute definition applies. Must be greater than or equal
        /// to 1.</param>
        /// <returns>An OperationResult indicating whether the attribute definition was added successfully. Returns a failure if
        /// the attribute name is null, empty, or consists only of whitespace, or if the column number is less than 1.</returns>
        public OperationResult AddLocalAttributeDefinition(string attributeName, int columnNumber)
        {
            if (string.IsNullOrWhiteSpace(attributeName))
                return new OperationResult("Attribute name cannot be empty");

            if (columnNumber < 1)
                return new OperationResult("The minimum value for columnNumber is 1 (A = 1, B = 2...)");

            try
            {
                ImportElementColumnDefinition columnDefinition = new ImportElementColumnDefinition(attributeName, columnNumber);
                ColumnDefinitionsLocalAttributes.Add(columnDefinition);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Loads a workbook from the specified file path.
        /// </summary>
        /// <remarks>This method checks the validity of the file path and the existence of the file before loading the workbook.
        /// Make sure to handle the returned <see cref="OperationResult"/> appropriately to ensure successful operations.</remarks>
        /// <param name="filePath">The path to the Excel file to be loaded. Cannot be null or empty, and must point to an existing file.</param>
        /// <returns>An OperationResult indicating the success or failure of the operation. If successful, returns a result with
        /// no errors; otherwise, returns an error message.</returns>
        public OperationResult LoadWorkbook(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                return new OperationResult("File path empty");

            // An existing file is still opened inside the try block, because a locked or non-xlsx
            // file throws from the XLWorkbook constructor.
            if (!File.Exists(filePath))
                return new OperationResult("File does not exist");

            try
            {
                Workbook = new XLWorkbook(filePath);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Sets the current worksheet to the one with the specified name in the loaded workbook.
        /// </summary>
        /// <remarks>The workbook must be loaded before calling this method. If the specified worksheet does not exist, the
        /// operation fails without changing the current worksheet.</remarks>
        /// <param name="name">The name of the worksheet to activate.</param>
        /// <returns>An <see cref="OperationResult"/> indicating whether the operation was successful. Returns a failure result if
        /// the workbook is null or if the specified worksheet does not exist.</returns>
        public OperationResult SetWorksheet(string name)
        {
            if (Workbook == null)
                return new OperationResult("The workbook needs to be loaded before access");

            try
            {
                // ClosedXML throws for a name it does not know, so that case reaches the catch
                // block rather than the null check. The current Worksheet is left unchanged in
                // either case.
                IXLWorksheet? worksheet = Workbook.Worksheet(name);
                if (worksheet == null)
                    return new OperationResult("Unknown worksheet name");

                Worksheet = worksheet;
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Opens a dialog to prompt the user to select a worksheet from the loaded workbook and set it as the active
        /// worksheet for import operations.
        /// </summary>
        /// <param name="selectedStartRow">When this method returns, contains the index of the first data row on the selected worksheet. This value
        /// is set only if the operation completes successfully.</param>
        /// <returns>An <see cref="OperationResult"/> indicating whether the worksheet selection and dialog operation completed
        /// successfully. If successful, the selected worksheet is set as active and <paramref name="selectedStartRow"/>
        /// contains the user-specified start row.</returns>
        public OperationResult OpenSheetSelector(out int selectedStartRow)
        {
            // -1 tells the caller that no start row was chosen. The value is overwritten only
            // after the dialog succeeds.
            selectedStartRow = -1;
            if (Workbook == null)
                return new OperationResult("The workbook needs to be loaded before access");

            // Get the worksheets from the workbook.
            List<string>? worksheets = Workbook.Worksheets?.Select(x => x.Name).ToList();
            if (worksheets == null || !worksheets.Any())
                return new OperationResult("Could not load worksheets from workbook");

            // Let the user select the worksheet to import.
            try
            {
                UserDialogRequestForm request = new UserDialogRequestForm()
                {
                    Title = "Bausteinimport",
                    Message = "Bitte wählen Sie das Excelblatt für den Import aus",
                    Items = new List<UserDialogRequestFormItem>()
                    {
                        new UserDialogRequestFormItem()
                        {
                            // The ids "type" and "startRow" are the keys used to read the response
                            // below. They must stay in step with the GetString and GetInt calls.
                            Id = "type",
                            Label = "Name des Excelblattes:",
                            FormItemType = FormItemType.DropdownList,
                            SelectionValues = worksheets,
                            Value = worksheets.First()
                        },
                        new UserDialogRequestFormItem()
                        {
                            Id = "startRow",
                            Label = "Erste Datenzeile:",
                            ValueType = FormItemValueType.Int,
                            Value = 2
                        }
                    }
                };

                var response = Context.ClientCommunicationService.ShowDialog(request);
                if (response.OperationResult.Successful == false)
                    return new OperationResult(response.OperationResult.ToString());

                // The start row is returned to the caller and is not written to Settings.StartRow.
                // The caller has to apply it before the import.
                selectedStartRow = response.GetInt("startRow");
                string value = response.GetString("type");
                // A name that is not found throws in ClosedXML and is reported by the catch block.
                Worksheet = Workbook.Worksheet(value);
                if (Worksheet == null)
                    return new OperationResult("Could not load worksheet from workbook");
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        public OperationResult LoadFirstWorksheet()
        {
            // Check if the workbook is loaded.            
            if (Workbook == null)
                return new OperationResult("The workbook needs to be loaded before access");

            // Get the first worksheet from the workbook.
            IXLWorksheet? worksheet = Workbook?.Worksheets?.FirstOrDefault();
            if (worksheet == null)
                return new OperationResult("Could not load worksheet from workbook");

            Worksheet = worksheet;

            return new OperationResult();
        }

        /// <summary>
        /// Adds a price validity period starting at validFrom, unless a record with the same start
        /// date already exists. If the latest existing record overlaps, it is shortened so that it
        /// ends the day before validFrom.
        /// </summary>
        private OperationResult ApplyCalculationData(Element element, DateTime validFrom, DateTime validTo)
        {
            if (element == null)
                return new OperationResult("The element cannot be null.");

            WriteLog(string.Format("Updating calculation data for element {0}.", element.ElementID));

            try
            {
                StammCalculationData? elementCalculationDataFromDatabase = Context.ElementsService.GetStammCalculationData(element.InternalElementID);

                // With no records yet, the new period is stored as it is.
                if (elementCalculationDataFromDatabase == null || elementCalculationDataFromDatabase.Count <= 0)
                {
                    StammCalculationDataItem newCalculationData = new StammCalculationDataItem();
                    newCalculationData.SetValue(nameof(StammCalculationDataItem.ValidFrom), validFrom);
                    newCalculationData.SetValue(nameof(StammCalculationDataItem.ValidTo), validTo);
                    newCalculationData.SetValue(nameof(StammCalculationDataItem.Remark), _calculationDataElementName);
                    newCalculationData.ElementID = element.ElementID;
                    newCalculationData.InternalElementID = element.InternalElementID;
                    newCalculationData.IsPassiv = 0;
                    newCalculationData.ElementCalculationDataID = Guid.NewGuid();
                    if (element.StammCalculationdata == null)
                        element.StammCalculationdata = new StammCalculationData();
                    element.StammCalculationdata.Add(newCalculationData);
                    var saveError = Context.CalculationDataService.SaveElementCalculationData(element.StammCalculationdata);
                    if (saveError != null)
                        return new OperationResult(saveError.Message);
                }
                else if (elementCalculationDataFromDatabase.Count > 0
                    && elementCalculationDataFromDatabase.FirstOrDefault(x => x.ValidFrom.HasValue && x.ValidFrom.Value.ToShortDateString("en-GB") == validFrom.ToShortDateString("en-GB")) == null)
                {
                    // Find the calc data with the highest "ValidTo" date.
                    StammCalculationDataItem item = elementCalculationDataFromDatabase.OrderBy(x => x.ValidTo).Last();

                    // Only an overlapping period is shortened. For example, if validFrom is 01.03
                    // and the last ValidTo is 31.12.9999, the old ValidTo becomes 28.02.
                    if (item.ValidTo >= validFrom)
                    {
                        DateTime previousValidTo = validFrom.AddDays(-1);
                        // Unlike the other SetValue calls, this one is passed a date string rather
                        // than a DateTime.
                        item.SetValue(nameof(StammCalculationDataItem.ValidTo), previousValidTo.ToShortDateString());
                    }

                    // The shortened existing records are saved before the new record is added.
                    Context.CalculationDataService.SaveElementCalculationData(elementCalculationDataFromDatabase);

                    // Save new item.
                    StammCalculationDataItem newCalculationData = new StammCalculationDataItem();
                    newCalculationData.SetValue(nameof(StammCalculationDataItem.ValidFrom), validFrom);
                    newCalculationData.SetValue(nameof(StammCalculationDataItem.ValidTo), validTo);
                    newCalculationData.SetValue(nameof(StammCalculationDataItem.Remark), _calculationDataElementName);
                    newCalculationData.ElementID = element.ElementID;
                    newCalculationData.InternalElementID = element.InternalElementID;
                    newCalculationData.IsPassiv = 0;
                    newCalculationData.ElementCalculationDataID = Guid.NewGuid();
                    if (element.StammCalculationdata == null)
                        element.StammCalculationdata = new StammCalculationData();
                    element.StammCalculationdata.Add(newCalculationData);
                    var saveError = Context.CalculationDataService.SaveElementCalculationData(element.StammCalculationdata);
                    if (saveError != null)
                        return new OperationResult(saveError.Message);
                }

                // The element is saved even when no new period was added.
                Context.ElementsService.Save(element);
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        private OperationResult ApplyLocalAttributes(Element element, IXLRow row)
        {
            if (element == null)
                return new OperationResult("The element cannot be null.");

            if (row == null)
                return new OperationResult("The row cannot be null.");

            WriteLog(string.Format("Processing local attributes for element {0}.", element.ElementID));

            try
            {
                foreach (ImportElementColumnDefinition columnDefinition in ColumnDefinitionsLocalAttributes)
                {
                    // Attribute values are always read in German. The lookup is repeated for every
                    // defined attribute.
                    ElementAttributeValue? attribute = Context.ElementsService.GetElementAttributeValues(element.InternalElementID, "de-DE")
                                            .FirstOrDefault(item => item.AttributeName.Equals(columnDefinition.PropertyName, StringComparison.InvariantCultureIgnoreCase));
                    if (attribute != null)
                    {
                        // Values are stored in upper case. A missing cell gives a null value.
                        attribute.Value = ClosedXmlExtensions.GetCellStringValue(row, columnDefinition.ColumnNumber)?.ToUpper();
                        var result = Context.ElementsService.Save(attribute);
                        // Only the first failing save is reported. Attributes saved earlier in the
                        // loop keep their new values.
                        if (result.ErrorInfo != null)
                        {
                            return new OperationResult(result.ErrorInfo.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        /// <summary>
        /// Adds an empty dictionary entry for the language if none exists yet. If an entry exists,
        /// it is left as it is.
        /// </summary>
        private OperationResult CreateDescription(Element element, string language)
        {
            if (element == null)
                return new OperationResult("The element cannot be null.");
            
            WriteLog(string.Format("Creating description for element {0}.", element.ElementID));

            bool languageFound = false;

            if (element.Dictionary == null)
                element.Dictionary = new ElementDictionaryEntries();

            foreach (ElementDictionaryEntry item in element.Dictionary)
            {
                if (item.Language == language)
                    languageFound = true;
            }

            if (languageFound)
                return new OperationResult();

            try
            {
                ElementDictionaryEntry description = new ElementDictionaryEntry
                {
                    StammDictionaryID = Guid.NewGuid(),
                    InternalElementID = element.InternalElementID,
                    Description = string.Empty,
                    Language = language
                };

                element.Dictionary.Add(description);
                // The element is saved as soon as the entry is added, even though the caller sets
                // the description text afterwards.
                var result = Context.ElementsService.Save(element);
                if (result.ErrorInfo != null)
                    return new OperationResult(result.ErrorInfo.Message);
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        private OperationResult CreateElement(IXLRow row, out Element element)
        {
            element = new Element();
            if (row == null)
                return new OperationResult("The row cannot be null.");

            WriteLog(string.Format("Creating Element from row {0}.", row.RowNumber()));

            // 1. Create element
            element.BeginUpdate();
            // A fresh internal ID is always generated. ElementID is the business key, taken from
            // the sheet or generated.
            element.InternalElementID = Guid.NewGuid();
            try
            {
                // 1. ElementID
                string excelElementId = ClosedXmlExtensions.GetCellStringValue(row, Settings.ElementIdColumn);
                if (!string.IsNullOrWhiteSpace(excelElementId))
                {
                    // The cell must be an integer. Text such as "A12" throws and is returned as a
                    // failure. The value is zero-padded, so "42" with length 6 becomes "000042". A
                    // number longer than ElementIdLength is not cut.
                    element.ElementID = int.Parse(excelElementId).ToString($"D{Settings.ElementIdLength}");
                }
                else
                {
                    // An empty ID cell means the next free number is used.
                    var getNewElementIdResult = TryGetNewElementId(out string newElementId);
                    if (getNewElementIdResult.Successful == false)
                        return getNewElementIdResult;
                    element.ElementID = newElementId;
                }

                // 2. Default values
                element.IsFixed = Settings.DefaultValues.IsFixed;
                element.Flags = Settings.DefaultValues.Flags;
                element.ElementType = Settings.DefaultValues.ElementType;
                element.IsFreeItem = Settings.DefaultValues.IsFreeItem;
                element.IsSumItem = Settings.DefaultValues.IsSumItem;
                element.IsLongLeadItem = Settings.DefaultValues.IsLongLeadItem;
                element.IsExternalSupply = Settings.DefaultValues.IsExternalSupply;
                element.GroupCharacteristics = Settings.DefaultValues.GroupCharacteristics;

                // 3. Other values which need to be set on creation to avoid errors.
                foreach (ImportElementColumnDefinition columnDefinition in ColumnDefinitions)
                {
                    string[] properties = columnDefinition.PropertyName.Split("|");
                    // "Element" is matched with case, "Productgroup" without.
                    if (properties[0].Equals("Element") || properties[0].Equals("Productgroup", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // 3.1. Is priced (calculation required?)
                        if (properties[1].Equals("IsPriced", StringComparison.InvariantCultureIgnoreCase)
                            && ClosedXmlExtensions.GetCellStringValue(row, columnDefinition.ColumnNumber) != string.Empty)
                            element.IsPricedItem = 1;

                        // 3.2. Product group ID
                        if (properties[1].Equals("ProductGroup", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string productGroup = ClosedXmlExtensions.GetCellStringValue(row, columnDefinition.ColumnNumber);
                            // Get StammProdgrp by using SYS_CODES.LFD and STAMM_PRODGRP.PRODGRP.
                            if (!string.IsNullOrWhiteSpace(productGroup))
                            {
                                using (Entity dbContext = new Entity())
                                {
                                    // When no code entry is found, product group number 1 is used.
                                    int productGroupNumber = 1;

                                    // The cell text is matched against the German code text of the
                                    // PRODGRP data group.
                                    var sysCodesEntity = dbContext.SYS_CODES.FirstOrDefault(item => item.DEVAL == productGroup && item.SPRACHE == "de-DE" && item.DATAGRP == "PRODGRP");
                                    if (sysCodesEntity != null)
                                    {
                                        if (sysCodesEntity.LFD.HasValue)
                                            productGroupNumber = sysCodesEntity.LFD.Value;
                                    }

                                    var stammProdGroupEntity = dbContext.STAMM_PRODGRP.FirstOrDefault(item => item.PRODGRP == productGroupNumber);
                                    // When no product group row matches, ProductGroupID is left
                                    // unset.
                                    if (stammProdGroupEntity != null)
                                        element.ProductGroupID = stammProdGroupEntity.STAMM_PRODGRP_ID;
                                }
                            }
                        }
                    }
                }
                // EndUpdate is skipped on every early return and exception path above.
                element.EndUpdate();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        /// <summary>
        /// Returns the LFD of the code entry whose text matches deVal. When none matches, a new
        /// entry is created with the next number and its id is returned.
        /// </summary>
        private int? GetSysCodeId(string deVal, string dataGroup, string language)
        {
            int? SysCodeId = 0;
            using (Entity entity = new Entity())
            {
                // This is the only lookup that compares the text without regard to case.
                var sysCodeForDeValue = entity.SYS_CODES.FirstOrDefault(item => item.DATAGRP == dataGroup && item.SPRACHE == language && item.DEVAL.ToUpper() == deVal.ToUpper());
                if (sysCodeForDeValue != null)
                    return sysCodeForDeValue.LFD;

                // Create new entry.
                var SysCodeData = Context.SysCodesService.GetSysCodesByDataGroupAndLanguage(language, dataGroup);
                // The next code is the last entry's Code plus one. For example, with codes 1 to 7
                // the new code is 8; with no entries it is 1. This assumes the list is ordered by
                // Code.
                if (SysCodeData.Count > 0)
                {
                    SysCodeId = SysCodeData.Last().Code;
                }

                SysCodeId = SysCodeId + 1;

                SysCodeItemDataGroup newSysCode = Context.SysCodesService.NewSysCodeItemDataGroup(dataGroup, false, SysCodeId, SysCodeId);
                // This throws if the new data group has no entry for the language.
                newSysCode.DicOfSysCodes.FirstOrDefault(item => item.Key.Equals(language)).Value.Text = deVal;
                newSysCode.DicOfSysCodes.FirstOrDefault(item => item.Key.Equals(language)).Value.ShortText = deVal;
                SysCodeData.Add(newSysCode);

                Context.SysCodesService.Save(SysCodeData);


                // The re-read always filters on en-GB, whatever the language passed in. When it
                // finds nothing, the computed code is returned instead.
                sysCodeForDeValue = entity.SYS_CODES.FirstOrDefault(item => item.DATAGRP == dataGroup
                                            && item.SPRACHE == "en-GB" // Always only english.
                                            && item.DEVAL.ToUpper() == deVal.ToUpper());
                if (sysCodeForDeValue != null)
                    SysCodeId = sysCodeForDeValue.LFD;
            }

            return SysCodeId;
        }

        private OperationResult InsertCalculationDataItems(StammCalculationDataItem calculationDataItem, IXLRow row,
            string calculationFieldName, int column)
        {
            if (calculationDataItem == null)
                return new OperationResult("StammCalculationDataItem empty");

            WriteLog(string.Format("Writing calculation data for Element {0}.", calculationDataItem.ElementID));

            try
            {
                // The dynamic entity type decides how the cell is read. Fields not on
                // STAMM_CALCULATIONDATA are ignored.
                List<PropertyInfo> propertyList = Context.DynamicEntitiesService.GetType("STAMM_CALCULATIONDATA").GetProperties().ToList();
                // The indexer throws for an unknown field name, and that failure is caught below.
                CalculationField calculationField = calculationDataItem.CalculationFields[calculationFieldName];
                PropertyInfo? propertyInfo = propertyList.FirstOrDefault(x => x.Name == calculationFieldName);

                if (propertyInfo != null)
                {
                    if (propertyInfo.PropertyType == typeof(double?))
                    {
                        calculationField.Value = ClosedXmlExtensions.GetCellDoubleValue(row, column);
                    }

                    if (propertyInfo.PropertyType == typeof(int?))
                    {
                        calculationField.Value = ClosedXmlExtensions.GetCellIntValue(row, column);
                    }

                    if (propertyInfo.PropertyType == typeof(string))
                    {
                        calculationField.Value = ClosedXmlExtensions.GetCellStringValue(row, column);
                    }

                    // Only a non-nullable DateTime is matched here; a DateTime? property is not.
                    if (propertyInfo.PropertyType == typeof(DateTime))
                    {
                        calculationField.Value = ClosedXmlExtensions.GetCellDateValue(row, column);
                    }
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        private OperationResult TryGetNewElementId(out string elementId)
        {
            // Get last element ID.
            int newElementId = 1;
            try
            {
                using (Entity dbEntity = new Entity())
                {
                    // The IDs are ordered as strings, which matches numeric order only while all
                    // IDs have the same zero-padded length.
                    var element = dbEntity.Element.OrderByDescending(x => x.ElementID).FirstOrDefault();
                    if (element != null)
                    {
                        // An empty ID sorts as the highest value under descending string order.
                        // This element is given an all-zero ID.
                        if (element.ElementID == string.Empty)
                        {
                            // In case there is an element with an empty ID, we have delete or change it because the import goes blind as the element should not exist.
                            var emptyIdElement = Context.ElementsService.LoadByElementID(string.Empty);
                            if (emptyIdElement != null)
                            {
                                emptyIdElement.ElementID = new string('0', Settings.ElementIdLength);
                                Context.ElementsService.Save(emptyIdElement);
                            }
                        }

                        // Non-numeric IDs are skipped; the next number follows the highest numeric ID.
                        newElementId = dbEntity.Element.Select(x => x.ElementID).AsEnumerable()
                            .Select(id => int.TryParse(id, out int number) ? number : 0).Max() + 1;
                    }
                }
                // The result is zero-padded to Settings.ElementIdLength, for example 43 with
                // length 6 becomes "000043".
                elementId = newElementId.ToString($"D{Settings.ElementIdLength}");
            }
            catch (Exception ex)
            {
                elementId = null!;
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        private OperationResult UpdateElement(IXLRow row, Element element)
        {
            if (element == null)
                return new OperationResult("The element cannot be null.");

            WriteLog("Updating Element " + element.ElementID);

            if (row == null)
                return new OperationResult("The row cannot be null.");

            // validFrom starts as DateTime.MinValue. If "GUEBIS" comes before "GUEVON" in
            // ColumnDefinitions, a period is first applied from that date. The column order
            // therefore decides which periods are created.
            DateTime validFrom = new DateTime();
            DateTime? validTo = null;

            try
            {
                foreach (var columnDefinition in ColumnDefinitions)
                {
                    string[] properties = columnDefinition.PropertyName.Split("|");

                    // 1. Element properties
                    if (properties[0].Equals("Element", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // These columns are handled only by CreateElement.
                        if (properties[1] == "ElementID" || properties[1] == "IsPriced")
                            continue;

                        string value = ClosedXmlExtensions.GetCellStringValue(row, columnDefinition.ColumnNumber);

                        switch (properties[1])
                        {
                            case "DescriptionD":
                                // 1. Create the description for German language.
                                CreateDescription(element, "de-DE");

                                // 2. Set the value for the created description.
                                foreach (var item in element.Dictionary!)
                                {
                                    if (item.Language == "de-DE")
                                    {
                                        item.Description = value;

                                        _calculationDataElementName = item.Description;
                                        if (_calculationDataElementName.Length > 50)
                                        {
                                            // Truncate.
                                            _calculationDataElementName = _calculationDataElementName.Truncate(50);
                                        }
                                    }
                                }
                                break;
                            case "DescriptionE":
                                // 1. Create the description for English language.
                                CreateDescription(element, "en-GB");

                                // 2. Set the value for the created description.
                                foreach (var item in element.Dictionary!)
                                {
                                    if (item.Language == "en-GB")
                                        item.Description = value;
                                }
                                break;
                            case "MaterialNumber":
                                // Values longer than 20 characters are cut, so the longest stored
                                // value is 20 characters. The same pattern applies below with 24
                                // and 30.
                                if (value.Length < 21)
                                {
                                    element.MaterialNumber = value;
                                }
                                else // Truncate the value.
                                {
                                    element.MaterialNumber = value.Truncate(20);
                                }
                                break;
                            case "CatalogueID":
                                if (value.Length < 25)
                                {
                                    element.CatalogueID = value;
                                }
                                else // Truncate the value.
                                {
                                    element.CatalogueID = value.Truncate(24);
                                }
                                break;
                            case "TechnicalData":
                                element.TechnicalData = value;
                                break;
                            case "DrawingNumber":
                                if (value.Length < 31)
                                {
                                    element.DrawingNumber = value;
                                }
                                else // Truncate the value.
                                {
                                    element.DrawingNumber = value.Truncate(30);
                                }
                                break;
                            case "ElementGroup":
                                if (value.Trim(' ') != string.Empty)
                                    element.ElementGroup = GetSysCodeId(value, "MATART", Settings.SysCodeLanguage);
                                break;
                            case "CostGroup":
                                if (value.Trim(' ') != string.Empty)
                                    element.CostGroup = GetSysCodeId(value, "KSTGRP", "en-GB"); // Always only in english.
                                break;
                            case "TypeOfProcurement":
                                if (value.Trim(' ') != string.Empty)
                                    element.TypeOfProcurement = GetSysCodeId(value, "BESCHART", Settings.SysCodeLanguage);
                                break;
                        }
                        continue;
                    }

                    // 2. Group characteristics
                    if (properties[0].Equals("GroupCharacteristics", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The name must carry a fixed 21-character prefix and one closing
                        // character around the index. For example, "<21 chars>3]" gives index 3. A
                        // shorter name throws here and aborts the row.
                        if (!int.TryParse(properties[1].Substring(21, properties[1].Length - 22), out int charIndex))
                            continue;

                        if (element.GroupCharacteristics == null)
                            element.GroupCharacteristics = "      ";

                        if (element.GroupCharacteristics.Length < charIndex + 1)
                        {
                            string seed = "          ";
                            string newGroupCharacteristics = element.GroupCharacteristics + seed.Substring(0, charIndex + 1 - element.GroupCharacteristics.Length);
                            element.GroupCharacteristics = newGroupCharacteristics;
                        }

                        // Set the group characteristic.
                        if (ClosedXmlExtensions.GetCellStringValue(row, columnDefinition.ColumnNumber) != string.Empty)
                        {
                            // The flag is set, read and cleared at charIndex.
                            element.SetGroupCharacteristic(charIndex, true);
                        }
                        else // Clear the characteristic if the value was previously set and is now cleared.
                        {
                            if (element.GetGroupCharacteristic(charIndex))
                                element.SetGroupCharacteristic(charIndex, false);
                        }
                    }

                    // 3. Calculation data
                    if (properties[0].Equals("CalculationData", StringComparison.InvariantCultureIgnoreCase) && element.IsPriced)
                    {
                        var elementCalculationData = Context.ElementsService.GetStammCalculationData(element.InternalElementID);
                        string fieldValue = ClosedXmlExtensions.GetCellStringValue(row, columnDefinition.ColumnNumber);

                        switch (properties[1])
                        {
                            case "GUEVON":
                                // An empty start date means today.
                                validFrom = fieldValue == string.Empty
                                    ? DateTime.Today
                                    : ClosedXmlExtensions.GetCellDateValue(row, columnDefinition.ColumnNumber);
                                // A period is created only when the end date is already known, so
                                // the column order matters.
                                if (validTo.HasValue)
                                {
                                    var calculationDataResult = ApplyCalculationData(element, validFrom, validTo.Value);
                                    if (calculationDataResult.Successful == false)
                                        return calculationDataResult;
                                }
                                break;
                            case "GUEBIS":
                                if (fieldValue == string.Empty)
                                {
                                    System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("de-DE");
                                    // An empty end date means open-ended.
                                    DateTime maxValueTimeSpan = Convert.ToDateTime("31.12.9999", culture);
                                    validTo = maxValueTimeSpan;
                                }
                                else
                                    validTo = ClosedXmlExtensions.GetCellDateValue(row, columnDefinition.ColumnNumber);

                                if (!validTo.HasValue)
                                    continue;
                                var periodResult = ApplyCalculationData(element, validFrom, validTo.Value);
                                if (periodResult.Successful == false)
                                    return periodResult;
                                break;
                            case "LP":
                            case "EK":
                            case "HK":
                                // Price columns apply only to the record whose start date equals
                                // the current validFrom. Their column must therefore come after
                                // the date columns, or the values are dropped without notice.
                                StammCalculationDataItem? calculationDataItem = elementCalculationData == null ? null
                                    : elementCalculationData.FirstOrDefault(x => x.ValidFrom.HasValue && x.ValidFrom.Value.ToShortDateString() == validFrom.ToShortDateString());
                                if (calculationDataItem != null)
                                {
                                    // The result is ignored, so a price cell that cannot be read
                                    // does not stop the row.
                                    InsertCalculationDataItems(calculationDataItem, row, properties[1], columnDefinition.ColumnNumber);
                                    Context.CalculationDataService.SaveElementCalculationData(elementCalculationData);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }

            return new OperationResult();
        }

        private string PadElementId(string elementId)
        {
            return int.TryParse(elementId, out int number) ? number.ToString($"D{Settings.ElementIdLength}") : elementId;
        }

        private void WriteLog(string message)
        {
            // No log sink is set by default, so logging is off unless Settings.InfoLog is
            // assigned.
            Settings.InfoLog?.Invoke(new LogEntry()
            {
                Message = message,
                Type = LogEntry.LogType.Info
            });
        }
    }
}
