/*
 * Renders one repetition area of a document template for a proposal into a block of TX Text
 * Control content. ExecuteRepetitionArea runs the steps in order. It loads the area's RTF and
 * finds the entry component in the configuration tree. It then marks which components may print
 * and decides whether the area starts at all. Next it resolves one RTF entry per component or
 * table-of-contents child. It keeps only the non-empty table rows of each entry and inserts them
 * into a server-side text control. Finally it applies FORMAT[...] tokens and long-text
 * substitution, then stores the result as bytes in erap.repetitionAreaList under erap.WhbName.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Documents;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using TXTextControl;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
	/// <summary>
	/// Holds the collaborators that load, parse and resolve repetition areas, plus the header
	/// string that parsing produces and the row-cleanup step reuses. ExecuteRepetitionArea is the
	/// single public entry point; the private methods are its phases.
	/// </summary>
	internal class DocumentExecuteRepetitionArea
	{
		/// <summary>
		/// A table row whose RTF contains this marker is treated as empty by IsRowEmpty and is
		/// dropped from the output.
		/// </summary>
		private const string Keychar = "<*D*>";
		private const string Crunchcell = "$$? "; //$$? -> The end sign of the crunchcell. It is a space at the end
		private readonly DocumentsDataAccess _docDataAccess;
		private readonly DocumentResolveRepetitionArea _documentResolveRepetitionArea;
		private readonly DocumentParseRepetitionArea _documentParseRepetitionArea;
		private readonly DocumentSearchAndLoadRepetitionArea _documentSearchAndLoadRepetitionArea;
		private readonly DocumentSubstituteLongTextFields _documentSubstituteLongTextFields;
		private readonly IClientCommunicationService _client;
		private readonly IIdentityService _identityService;
		private readonly ISysCodesService _sysCodesService;
		/// <summary>
		/// Written by ParseRepetitionArea through a ref argument and then prepended to every
		/// entry's RTF in the row-cleanup loop, so parsing must run before that loop for the header
		/// to be current.
		/// </summary>
		private string _repetitionHeader;

		/// <summary>
		/// The resolve, search-and-load and long-text helpers all receive the same syntax checker
		/// and data access instance, so they see the same data during one generation run.
		/// </summary>
		public DocumentExecuteRepetitionArea(IClientCommunicationService client, Substitution.ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess, IIdentityService identityService, ISysCodesService sysCodesService)
		{
			_client = client;
			_docDataAccess = documentsDataAccess;
			_identityService = identityService;
			_sysCodesService = sysCodesService;
			_documentResolveRepetitionArea = new DocumentResolveRepetitionArea(checkSubstitutionFieldSyntax, documentsDataAccess,
				identityService, sysCodesService);
			_documentParseRepetitionArea = new DocumentParseRepetitionArea();
			_documentSearchAndLoadRepetitionArea = new DocumentSearchAndLoadRepetitionArea(checkSubstitutionFieldSyntax, documentsDataAccess, identityService, sysCodesService);
			_documentSubstituteLongTextFields = new DocumentSubstituteLongTextFields(checkSubstitutionFieldSyntax, documentsDataAccess);
			_ = new QueryConditions(checkSubstitutionFieldSyntax, documentsDataAccess);
			_ = new DocumentSubstituteFields(checkSubstitutionFieldSyntax, documentsDataAccess);
		}

		/// <summary>
		/// The result goes into erap.repetitionAreaList, and nothing is returned. Time spent on the
		/// text control is measured by textControlStopwatch and added to textControlTimeSpan at the
		/// end, after the using block. The early return for a missing area exits before that
		/// addition. A brace mismatch or a failed row insert throws DocumentGeneratingException. A
		/// missing entry component only produces a warning, and that warning goes only to users
		/// with template-management rights.
		/// </summary>
		public void ExecuteRepetitionArea(ExcecuteRepetitionAreaParameterClass erap, ref TimeSpan textControlTimeSpan)
		{
			var documentRepresentationFlag = new DocumentRepresentationFlag(_identityService);
			var stopwatch = new Stopwatch();
			DocumentShowMessages.DocGenMessageUserGenerate(_client, "ExecuteRepetitionArea Begin: (Repetition area: " + erap.WhbName + ")");
			stopwatch.Start();

			var textControlStopwatch = new Stopwatch();
			textControlStopwatch.Start();
			// The ServerTextControl is disposed when the using block ends, including on the early
			// return and on exceptions.
			using (var repetitionAreaTextControl = new ServerTextControl())
			{
				// Create a TX Text Control instance.
				textControlStopwatch.Start();
				DocumentShowMessages.DocGenMessageAll(_client, "Create ServerTextControl in DocumentExecuteRepetitionArea.ExecuteRepetitionArea. ThreadName: " + Thread.CurrentThread.Name);
				repetitionAreaTextControl.Create();

				// check if the text control was successful created
				while (!repetitionAreaTextControl.IsCreated)
				{
					// This loop waits in 50 ms steps while IsCreated is false, logging an error on
					// each pass; nothing inside it calls Create again.
					DocumentShowMessages.DocGenMessageOnlyTextControl(_client, "Create ServerTextControl in DocumentExecuteRepetitionArea.ExecuteRepetitionArea ");
					DocumentShowMessages.DocGenMessageError(_client,
							  "(ExecuteRepetitionArea) TextControl was not created (Template:" + erap.WhbName + ")");
					Thread.Sleep(50);
				}

				// textControlStopwatch is stopped here and restarted around each row insert below,
				// so it sums only control creation and those inserts.
				textControlStopwatch.Stop();
				// Create Lists
				var wbList = new List<string>();
				// The item is passed by ref to GetRepetitionArea, which may replace it with the
				// loaded definition (type, options, filter settings) used by all later steps.
				var textRepetitionAreaItem = new TextRepetitionAreaItem(erap.proposal.Configuration)
				{
					Description = erap.repititionAreaDescription
				};

				DocumentShowMessages.DocGenMessageAll(_client, "LoadRepetitionArea Begin: (Repetition area:" + erap.WhbName + ")");
				var stopwatcher = new Stopwatch();
				stopwatcher.Start();
				string repetitionAreaRtf = _documentSearchAndLoadRepetitionArea.GetRepetitionArea(_client,
					repetitionAreaTextControl, ref textRepetitionAreaItem, erap.repititionAreaDescription, ref textControlTimeSpan);

				// A null or empty RTF means the named area was not found; the user is told and
				// nothing is added to repetitionAreaList.
				if (repetitionAreaRtf.IsNullOrEmpty())
				{
					DocumentShowMessages.DocGenMessageRepetitionArea(_client,
						"Repetition area '" + erap.WhbName + "' does not extist.");
					return;
				}
				else
				{
					DocumentShowMessages.DocGenMessageAll(_client, "LoadRepetitionArea Begin: (Repetition area:" + erap.WhbName + ")");
					// The control is cleared before the load, so the brace count and the
					// track-changes edit below see only this area's text.
					repetitionAreaTextControl.ResetContents();
					if (!string.IsNullOrEmpty(repetitionAreaRtf))
					{
						repetitionAreaTextControl
							.Load(repetitionAreaRtf, StringStreamType.RichTextFormat, new LoadSettings() { ValidateFormat = true });
					}

					string oldRepetitionArea;
					// Braces are counted in the plain text, not the RTF. For example, a text
					// "{Name} {Price" gives open 2 and close 1, which aborts generation with an
					// error naming the area's description.
					var open = repetitionAreaTextControl.Text.Count(x => x == '{');
					var close = repetitionAreaTextControl.Text.Count(x => x == '}');

					if (open != close)
					{
						oldRepetitionArea = "ERROR The number of curly braces do not match in the repetition area (" + textRepetitionAreaItem.Description + ")";
						DocumentShowMessages.DocGenMessageError(_client, oldRepetitionArea);
						throw new DocumentGeneratingException(oldRepetitionArea);
					}

					var multiModelingTrackChangedInTableExits = !string.IsNullOrEmpty(erap.proposal.ProposalIDOrigin);

					string hashtable;
					// Change-status markers are added only when all of these hold. The system
					// setting UseTrackChanges is "1". The proposal has a ProposalIDOrigin.
					// Option10 is exactly two characters with "1" as its second one, e.g. "01".
					// DocumentNewOrChangedQuantityComponentsClass.ApplyAllTrackedChanges is false.
					if (_docDataAccess.IdentityService
						.Repository<ISysSettingsRepository>()
						.GetParameterValue(SysSettingsParameter.DocumentGenerationFlags_UseTrackChanges) == "1"
						&& multiModelingTrackChangedInTableExits
						&& !string.IsNullOrEmpty(textRepetitionAreaItem.Option10)
						&& textRepetitionAreaItem.Option10.Length == 2
						&& textRepetitionAreaItem.Option10.Substring(1, 1) == "1"
						&& !DocumentNewOrChangedQuantityComponentsClass.ApplyAllTrackedChanges)
					{
						// For every row of every table, the text " :ComponentChangedStatus" is
						// inserted just before the last character of the row's first cell, so each
						// row carries that field when it is resolved later.
						foreach (Table tableDependencies in repetitionAreaTextControl.Tables)
						{
							for (var i = 1; i <= tableDependencies.Rows.Count; i++)
							{
								repetitionAreaTextControl.Selection.Length = 0;
								repetitionAreaTextControl.Selection.Start = tableDependencies.Cells.GetItem(i, 1).Start + tableDependencies.Cells.GetItem(i, 1).Length - 1;
								repetitionAreaTextControl.Selection.Text = " :ComponentChangedStatus";
								_ = tableDependencies.Cells.GetItem(i, 1).Text;
							}
						}

						// The edited document is saved back as RTF and replaces repetitionAreaRtf,
						// so parsing below works on the version that contains the inserted fields.
						repetitionAreaTextControl.Save(out hashtable, StringStreamType.RichTextFormat);
						repetitionAreaRtf = hashtable;
					}

					// The control is emptied again; the area now lives only in repetitionAreaRtf,
					// and the control is reused as the target for the cleaned rows inserted later.
					repetitionAreaTextControl.ResetContents();
					stopwatcher.Stop();
					DocumentShowMessages.DocGenMessageAll(_client, "LoadRepetitionArea End: (Repetition area:" + erap.WhbName + "/"
						+ stopwatcher.ElapsedMilliseconds + ")");
					var findScopeOfServiceStopwatch = new Stopwatch();
					findScopeOfServiceStopwatch.Start();
					DocumentShowMessages.DocGenMessageAll(_client, "Find ScopeOfSupplyStructureItem Begin: (Repetition area:" + erap.WhbName + ")");

					// Find first ScopeOfSupplyStructureItem with given ScopeOfServiceIndex
					var textRepetitionAreaItem1 = textRepetitionAreaItem;
					TreeStructureItem<ConfigurationItem> scopeOfSupplyStructureItem = null;
					// entryId is only filled on the system-code path below; on the other paths the
					// warning text shows it as empty.
					string entryId = "";

					// A set global ScopeOfServiceIndex takes precedence when the area uses one;
					// the tree is searched breadth-first, so the match nearest the root wins.
					if (textRepetitionAreaItem.HasScopeOfServiceIndex && !string.IsNullOrEmpty(DocumentHelperClass.ScopeOfServiceIndex))
					{
						scopeOfSupplyStructureItem = erap.proposal.Configuration
							.FindInBreadth(x => x.Value.ScopeOfServiceIndex == DocumentHelperClass.ScopeOfServiceIndex);
					}
					else
					{
						int entryPointCode;
						// Without an explicit entry point, a numeric Option1 is looked up as a
						// code in the system-code group "EINSTIEGSKOMPONENTEN". That code's text
						// in the default language is then used as the ElementID to search for. If
						// the code does not exist, entryId becomes null.
						if (erap.entryPointConfigItem == null && int.TryParse(textRepetitionAreaItem1.Option1, out entryPointCode))
						{
							var keyvalues = _sysCodesService.GetSysCodesByDataGroup("EINSTIEGSKOMPONENTEN");
							var action = keyvalues.FirstOrDefault(x => x.Code == entryPointCode);
							entryId = action?.GetText(_docDataAccess.GetDefaultLanguage());

							scopeOfSupplyStructureItem = erap.proposal.Configuration.FindInBreadth(x => x.Value.ElementID == entryId);
						}
						else
						{
							// When an entry point item is given, or Option1 is not an integer, the
							// search matches the entry point's ElementID.
							scopeOfSupplyStructureItem = erap.proposal.Configuration.FindInBreadth(x => x.Value.ElementID == erap.entryPointConfigItem?.ElementID);
						}
					}

					// Table-of-contents areas do not need an entry component, so they never
					// produce this warning.
					if ((scopeOfSupplyStructureItem == null) && (textRepetitionAreaItem.Type != (int)RepetitionAreaTypes.InhaltsVerzeichnis))
					{
						if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(_identityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage)
							|| LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(_identityService.ClaimsPrincipal, () => SecurityAction.TemplateSetHeaderItem.Manage))
						{
							var warning = "WARNING Entry component '" + entryId + "' not found for " + textRepetitionAreaItem.Description;
							DocumentShowMessages.DocGenMessageError(_client, warning);
						}
					}
					findScopeOfServiceStopwatch.Stop();
					DocumentShowMessages.DocGenMessageAll(_client, "Find ScopeOfSupplyStructureItem End: (Repetition area:" + erap.WhbName + "/"
						+ findScopeOfServiceStopwatch.ElapsedMilliseconds + ")");
					// The area starts only if an entry component was found. The representation
					// checks, start conditions and area type below can still change this value.
					bool? bWdhStart = scopeOfSupplyStructureItem != null;

					// Calculate Splitcount
					var splitWdhStart = 100; // default value
					// Every returned row overwrites splitWdhStart, so the value kept comes from
					// the last row the reader yields. With no rows the default 100 remains, and a
					// DATA_1 value that is not an integer makes Convert.ToInt32 throw.
					using (var dataReader = DataRepository.Provider.ExecuteReader(CommandType.Text,
						"select DATA_1 from SYS_LOG where EVENT = 'SPLITWDHCOUNT' order by REC_DATE desc"))
					{
						while (dataReader.Read())
						{
							splitWdhStart = Convert.ToInt32((string)dataReader[0]);
						}
					}
					textRepetitionAreaItem.whbSplitCount = splitWdhStart;

					var setRepFlagStopwatch = new Stopwatch();
					setRepFlagStopwatch.Start();
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "SetRepresentationFlag Begin: (Repetition area:" + erap.WhbName + ")");
					bool andLinking;
					// Configuration areas pick one of two initial flag states for all items before
					// the per-filter methods run. Attribute areas use the plain initialisation and
					// always start. Other types skip flags entirely.
					if (textRepetitionAreaItem.Type == (int)RepetitionAreaTypes.Konfiguration)
					{
						// ShowIfPriceFlag = 1, ShowIfPosno = 1, ShowIfLangTextExists = 1, ShowSubDescription = 1
						if ((textRepetitionAreaItem.ShowIfPriceFlag.HasValue && textRepetitionAreaItem.ShowIfPriceFlag == 1) ||
							(textRepetitionAreaItem.ShowIfPosno.HasValue && textRepetitionAreaItem.ShowIfPosno == 1) ||
							(textRepetitionAreaItem.ShowIfLangTextExists.HasValue && textRepetitionAreaItem.ShowIfLangTextExists == 1) ||
							(textRepetitionAreaItem.ShowSubDescription.HasValue && textRepetitionAreaItem.ShowSubDescription == 1) ||
							((textRepetitionAreaItem.ShowAOSelect != null
								&& !string.IsNullOrEmpty(textRepetitionAreaItem.ShowAOSelect))
							 || (!string.IsNullOrEmpty(textRepetitionAreaItem.ShowIfGroupCharacteristic) &&
								 textRepetitionAreaItem.ShowIfGroupCharacteristic != "0|")
							 || (!string.IsNullOrEmpty(textRepetitionAreaItem.CalculationField) ||
								 !string.IsNullOrEmpty(textRepetitionAreaItem.Option2))))
						{
							documentRepresentationFlag.SetRepresentationNonFlagForAllItems(_client, textRepetitionAreaItem, erap.proposal.Configuration);
						}
						else
						{
							documentRepresentationFlag.SetRepresentationFlagForAllItems(_client, textRepetitionAreaItem, erap.proposal.Configuration);
						}

						// Proposal-level conditions (incoterms, tax, discount, proposal type,
						// foreign currency) can only turn the start off here.
						bWdhStart = CheckRepresentationFlagConditions(erap, textRepetitionAreaItem, bWdhStart);

						// andLinking is true when Linking is unset or 0, and it is passed to each
						// filter method in CallRepresentationFlagMethods.
						andLinking = !textRepetitionAreaItem.Linking.HasValue || textRepetitionAreaItem.Linking == 0;
						textRepetitionAreaItem = CallRepresentationFlagMethods(_client, erap, textRepetitionAreaItem, documentRepresentationFlag, scopeOfSupplyStructureItem, andLinking);
					}
					else if (textRepetitionAreaItem.Type == (int)RepetitionAreaTypes.Attribute)
					{
						documentRepresentationFlag.SetRepresentationFlagForAllItems(_client, textRepetitionAreaItem, erap.proposal.Configuration);
						// An attribute area starts even when no entry component was found; the
						// root component is used as its scope later.
						bWdhStart = true;
					}
					else
					{
						// No representation necessary
					}

					// WhbStartConditions is split on "|" into at least three parts, and the first
					// part is split on "." into two names for a global attribute lookup. For
					// "A.B|x|y" the parts are "A.B", "x" and "y", and the value of attribute B in
					// A is checked with "x" and "y". Fewer than three parts turn the start off.
					// Empty conditions, "||" or an already false start skip the check.
					if (!string.IsNullOrEmpty(textRepetitionAreaItem.WhbStartConditions) && !textRepetitionAreaItem.WhbStartConditions.Equals("||") && bWdhStart.GetValueOrDefault())
					{
						var whbAllConditions = textRepetitionAreaItem.WhbStartConditions.Split("|");
						var splittedWhbStartCondition = new string[] { };
						if (whbAllConditions.Length > 0)
						{
							splittedWhbStartCondition = whbAllConditions[0].Split(".");
						}
						var attributeValue = string.Empty;
						if (splittedWhbStartCondition.Length > 1)
						{
							attributeValue = _docDataAccess.GetGlobalAttributValue(erap.proposal, splittedWhbStartCondition[0], splittedWhbStartCondition[1], _docDataAccess.GetDefaultLanguage());
						}
						if (whbAllConditions.Length > 2)
						{
							bWdhStart = DocumentSubstituteHelperClass.CheckConditions(attributeValue, whbAllConditions[0], whbAllConditions[0], whbAllConditions[1],
										whbAllConditions[2], "");
						}
						else
						{
							bWdhStart = false;
						}
					}
					setRepFlagStopwatch.Stop();
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "SetRepresentationFlag End: (Repetition area:" + erap.WhbName + "/"
						+ setRepFlagStopwatch.ElapsedMilliseconds + ")");

					var solveReptetionAreaStopwatch = new Stopwatch();
					solveReptetionAreaStopwatch.Start();
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "SolveRepetitionArea (Repetition area:" + erap.WhbName + " " + CalculatePrintingComponents(textRepetitionAreaItem) + " components are marked for printing )");
					// Table-of-contents areas are forced to start here, after the start
					// conditions, so those conditions never suppress them.
					if (textRepetitionAreaItem.Type == (int)RepetitionAreaTypes.InhaltsVerzeichnis)
					{
						bWdhStart = true;
					}

					if (bWdhStart.HasValue && bWdhStart.Value)
					{
						var listOfRepetitionAreaEntries = new List<string>();
						// Parsing splits the area RTF into the entry templates used for resolving
						// and writes the shared RTF header into _repetitionHeader.
						if (repetitionAreaRtf != string.Empty)
						{
							listOfRepetitionAreaEntries = _documentParseRepetitionArea
								.ParseRepetitionArea(_client, repetitionAreaRtf, ref _repetitionHeader);
						}

						DocumentShowMessages.DocGenMessageUserGenerate(_client, "SolveRepetitionArea Begin: (Repetition area:" + erap.WhbName + ")");
						// Each branch returns wbList with one RTF string appended per resolved
						// component or table-of-contents child; an area that did not start leaves
						// wbList empty, so nothing is inserted below.
						if (textRepetitionAreaItem.Type == (int)RepetitionAreaTypes.Konfiguration)
						{
							DocumentShowMessages.DocGenMessageUserGenerate(_client, "StartSolveRepetitionAreaTypeConfiguration Begin: (Repetition area:" + erap.WhbName + ")");
							wbList = StartSolveRepetitionAreaTypeConfiguration(erap, scopeOfSupplyStructureItem, textRepetitionAreaItem, wbList,
								listOfRepetitionAreaEntries, ref textControlTimeSpan);
							DocumentShowMessages.DocGenMessageUserGenerate(_client, "StartSolveRepetitionAreaTypeConfiguration End: (Repetition area:" + erap.WhbName + ")");
						}
						else if (textRepetitionAreaItem.Type == (int)RepetitionAreaTypes.InhaltsVerzeichnis)
						{
							wbList = StartSolveRepetitionAreaTypeTableOfContent(_client, erap, scopeOfSupplyStructureItem, textRepetitionAreaItem, wbList,
								listOfRepetitionAreaEntries, ref textControlTimeSpan);
						}
						else if (textRepetitionAreaItem.Type == (int)RepetitionAreaTypes.Attribute)
						{
							var rootNode = erap.proposal.Configuration.ROOT;
							// Attribute areas always resolve from the configuration root,
							// replacing whatever entry component was found earlier.
							scopeOfSupplyStructureItem = erap.proposal.Configuration.FindInBreadth(x => x.Value.ComponentID == rootNode.ComponentID);
							wbList = StartSolveRepetitionAreaTypeAttribute(erap, scopeOfSupplyStructureItem, textRepetitionAreaItem, wbList,
								listOfRepetitionAreaEntries, ref textControlTimeSpan);
						}
						else
						{
							// No Representation
						}
						solveReptetionAreaStopwatch.Stop();
						DocumentShowMessages.DocGenMessageUserGenerate(_client, "SolveRepetitionArea End:(Repetition area:" + erap.WhbName + ") " + solveReptetionAreaStopwatch.ElapsedMilliseconds);

					}
					/**********************************************************************************************************
					*  Delete all empty RTF rows
					**********************************************************************************************************/
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "DeleteEmptyTableRows Begin: (Repetition area:" + erap.WhbName + "/" + wbList.Count + ")");
					stopwatch.Start();
					var letStep = 0;
					var deleteEmptyTableRowsStoppwatch = new Stopwatch();
					deleteEmptyTableRowsStoppwatch.Start();
					string rtfRow;
					// Each entry is rebuilt as the shared header followed only by the table rows
					// that IsRowEmpty accepts, then closed with "}". RTF outside table rows in an
					// entry is not copied.
					for (var i = 0; i <= wbList.Count - 1; i++)
					{
						rtfRow = wbList[i];
						var rtf = new StringBuilder();
						rtf.Append(_repetitionHeader);

						// get the first table row
						var startIndex = rtfRow.IndexOf("\\trowd", 0, StringComparison.Ordinal);
						// A row runs from "\trowd" up to the next "\row". The search restarts 4
						// characters past the previous "\row", which is the length of that
						// keyword. The loop stops when either keyword is missing or a "\trowd" no
						// longer comes before the next "\row".
						var endIndex = rtfRow.IndexOf("\\row", 0, StringComparison.Ordinal);

						while ((startIndex != -1) && (endIndex != -1) && (startIndex < endIndex))
						{
							var tableRow = rtfRow.Substring(startIndex, endIndex - startIndex);

							// append table row to output rtf if it is not empty
							if (IsRowEmpty(tableRow) == false)
							{
								// "\row" is re-appended because the extracted substring ends just
								// before it.
								rtf.Append(tableRow + "\\row");
							}

							// get the next table row
							startIndex = rtfRow.IndexOf("\\trowd", endIndex + 4, StringComparison.Ordinal);
							endIndex = rtfRow.IndexOf("\\row", endIndex + 4, StringComparison.Ordinal);

							// leave loop if this is not a table
							if (startIndex == -1 && endIndex == -1)
							{
								break;
							}
						}

						// remove all control characters
						// search index of control character
						var index = rtf.ToString().IndexOf("\\~", StringComparison.Ordinal);
						// Every "\~" (RTF non-breaking space) found after the first character is
						// removed; the string is searched again after each removal because
						// positions shift.
						while (index > 0)
						{
							rtf.Remove(index, 2);
							index = rtf.ToString().IndexOf("\\~", StringComparison.Ordinal);
						}
						rtf.Append("}");

						DocumentShowMessages.DocGenMessageAll(_client,
							"DeleteEmptyTableRows Insert into the TextControl Begin: (Repetition area:" + textRepetitionAreaItem.Description + ")");

						// and insert the cleaned RTF to the tx
						LoadSettings ls = new LoadSettings { ValidateFormat = true };
						// Rows are inserted at the current selection of the emptied control, one
						// entry per pass; letStep counts the passes for the log.
						textControlStopwatch.Start();
						letStep++;
						try
						{
							if (!string.IsNullOrEmpty(rtf.ToString()))
							{
								repetitionAreaTextControl.Selection.Load(rtf.ToString(), StringStreamType.RichTextFormat, ls);
							}
						}
						catch
						{
							// Any load failure is replaced by a DocumentGeneratingException naming
							// the area, and generation of the area stops.
							var deleteEmptyTableRowsError = "ERROR  Loading the repetition area.  (Repetition area: " + textRepetitionAreaItem.Description + ")";
							DocumentShowMessages.DocGenMessageError(_client, deleteEmptyTableRowsError);
							throw new DocumentGeneratingException(deleteEmptyTableRowsError);
						}
						textControlStopwatch.Stop();

						DocumentShowMessages.DocGenMessageAll(_client,
							"DeleteEmptyTableRows Insert into the TextControl End: (Repetition area:" + erap.WhbName + ")");
					}
					deleteEmptyTableRowsStoppwatch.Stop();
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "DeleteEmptyTableRows End: (Repetition area:" + erap.WhbName + "/" + wbList.Count + ")");

					DocumentShowMessages.DocGenMessageAll(_client,
						"SearchRepetitionAreaFormatStringInTextControl Begin: (Repetition area:" + erap.WhbName + "/" + letStep + ")");
					var markEmptyTableRowsStopwatch = new Stopwatch();
					markEmptyTableRowsStopwatch.Start();
					DocumentShowMessages.DocGenMessageAll(_client, "MarkEmptyTableRows Begin: (Repetition area:" + erap.WhbName + ")");
					// Empty rows are marked once before FORMAT tokens and long texts are
					// substituted and again afterwards, because substitution can change which rows
					// are empty.
					DocumentHelperClass.MarkEmptyTableRows(repetitionAreaTextControl);
					markEmptyTableRowsStopwatch.Stop();

					var tinserto2D = new Stopwatch();
					tinserto2D.Start();
					// FORMAT[...] tokens are turned into formatted values before long-text
					// substitution runs on the text control.
					SearchRepetitionAreaFormatStringInTextControl(repetitionAreaTextControl);
					tinserto2D.Stop();
					DocumentShowMessages.DocGenMessageAll(_client,
						"SearchRepetitionAreaFormatStringInTextControl End: (Repetition area:" + erap.WhbName + "/" + letStep + "/" + tinserto2D.ElapsedMilliseconds + ")");

					var substituteLongTextField2Stopwatch = new Stopwatch();
					substituteLongTextField2Stopwatch.Start();
					DocumentShowMessages.DocGenMessageAll(_client, "SubstituteLongtext_2 Begin: (Repetition area:" + erap.WhbName + ")");
					// The same long-text substitution runs twice with the boolean set to false and
					// then true. The log labels the second pass "Textkonserven", and LongTitles
					// substitution follows.
					_documentSubstituteLongTextFields.SubstituteLongtext(_client, erap.proposal, repetitionAreaTextControl, null, textRepetitionAreaItem, erap.Lanugages, false, erap.sysCodes, ref textControlTimeSpan);
					substituteLongTextField2Stopwatch.Stop();
					var tinserto3D = substituteLongTextField2Stopwatch.ElapsedMilliseconds;
					DocumentShowMessages.DocGenMessageAll(_client, "SubstituteLongtext_2 End: (Repetition area:" + erap.WhbName + "/" + tinserto3D + ")");

					var substituteLongTextFieldStopwatch = new Stopwatch();
					substituteLongTextFieldStopwatch.Start();
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteLongtext Textkonserven Begin: (Repetition area:" + erap.WhbName + ")");
					_documentSubstituteLongTextFields.SubstituteLongtext(_client, erap.proposal, repetitionAreaTextControl, null, textRepetitionAreaItem, erap.Lanugages, true, erap.sysCodes, ref textControlTimeSpan);
					substituteLongTextFieldStopwatch.Stop();
					var tinserto4D = substituteLongTextFieldStopwatch.ElapsedMilliseconds;
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteLongtext Textkonserven End: (Repetition area:" + erap.WhbName + "/" + tinserto4D + ")");

					var substituteLongTitlesStopwatch = new Stopwatch();
					substituteLongTitlesStopwatch.Start();
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteLongtext LongTitles Begin: (Repetition area:" + erap.WhbName + ")");
					_documentSubstituteLongTextFields.SubstituteLongTitles(erap.proposal, repetitionAreaTextControl);
					substituteLongTitlesStopwatch.Stop();
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteLongtext LongTitles End: (Repetition area:" + erap.WhbName + "/" + substituteLongTitlesStopwatch.ElapsedMilliseconds + ")");

					var markEmptyTableRows2Stopwatch = new Stopwatch();
					markEmptyTableRows2Stopwatch.Start();
					DocumentShowMessages.DocGenMessageAll(_client, "MarkEmptyTableRows Begin: (Repetition area:" + erap.WhbName + ")");
					DocumentHelperClass.MarkEmptyTableRows(repetitionAreaTextControl);
					markEmptyTableRows2Stopwatch.Stop();
					var tinserto6D = markEmptyTableRows2Stopwatch.ElapsedMilliseconds;
					DocumentShowMessages.DocGenMessageAll(_client, "MarkEmptyTableRows End: (Repetition area:" + erap.WhbName + "/" + tinserto6D + ")");

					DocumentShowMessages.DocGenMessageAll(_client, "ExecuteSaveRepetitionArea Begin: (Repetition area:" + erap.WhbName + ")");
					var executeSaveRepetitionArea = new Stopwatch();
					executeSaveRepetitionArea.Start();

					// An area that ends up with no text adds nothing to repetitionAreaList.
					if (repetitionAreaTextControl.Text != string.Empty)
					{
						repetitionAreaTextControl
							.Save(out byte[] myBytes, BinaryStreamType.InternalUnicodeFormat);
						// The area is stored in TX internal Unicode format under its name, so the
						// caller can insert it into the main document later.
						erap.repetitionAreaList.Add(erap.WhbName, myBytes);
					}
					executeSaveRepetitionArea.Stop();
					DocumentShowMessages.DocGenMessageAll(_client, "ExecuteSaveRepetitionArea End: (Repetition area:" + erap.WhbName + ")");
				}

				stopwatch.Stop();
				DocumentShowMessages.DocGenMessageUserGenerate(_client, "ExecuteRepetitionArea End: (Repetition area: " + erap.WhbName + ")");
			}
			// Adds the time measured for control creation and row inserts to the caller's running
			// total.
			textControlTimeSpan = textControlTimeSpan.Add(textControlStopwatch.Elapsed);
		}

		/// <summary>
		/// Replaces tokens "FORMAT[value|format]" or "FORMAT[value]" inside table cells with the
		/// value, formatted through string.Format when it parses as a double. It returns at once if
		/// the text has no token or the first token is not in a table cell. Both the parse and the
		/// formatting use the current culture.
		/// </summary>
		private static void SearchRepetitionAreaFormatStringInTextControl(ServerTextControl repetitionAreaTextControl)
		{
			if (!repetitionAreaTextControl.Text.Contains("FORMAT[")) { return; }

			var index = 0;
			// The selection is placed on the first token only to ask the control which table cell
			// contains it; the cell's text is then processed.
			index = repetitionAreaTextControl.Text.IndexOf("FORMAT[", index, StringComparison.Ordinal);
			repetitionAreaTextControl.Selection.Length = 0;
			repetitionAreaTextControl.Selection.Start = index;
			var zelleOrg = repetitionAreaTextControl.Tables.GetItem()?.Cells.GetItem();
			if (zelleOrg == null) { return; }

			var zelleText = zelleOrg.Text;

			index = 0;

			index = zelleText.IndexOf("FORMAT[", index, StringComparison.Ordinal);
			while (index != -1)
			{
				// Formataufruf
				var divider = zelleText.IndexOf("|", index, StringComparison.Ordinal);
				// Formataufruf kann auch ohne separator stehen, dann wird Formatlänge auf 0 gesetzt
				if (divider < 0)
				{
					divider = zelleText.IndexOf("]", index, StringComparison.Ordinal);
				}
				var formatEnd = zelleText.IndexOf("]", divider, StringComparison.Ordinal);

				// The value starts 7 characters after the token start, the length of "FORMAT[".
				// For "FORMAT[1234.5|N2]" toFormat is "1234.5" and opFormat is "N2", which formats
				// to "1,234.50" under an English culture.
				var toFormat = zelleText.Substring(index + 7, divider - (index + 7));
				var opFormat = divider < formatEnd ? zelleText.Substring(divider + 1, formatEnd - divider - 1) : string.Empty;

				// A value that is not a number is kept as written, so the token is replaced by the
				// bare value without the FORMAT[ ] wrapper.
				if (double.TryParse(toFormat, out var nWert))
				{
					toFormat = string.Format("{0:" + opFormat + "}", nWert);
				}

				zelleText = zelleText.Substring(0, index) + toFormat + zelleText.Substring(formatEnd + 1);

				// The selection covers the whole token in the document, formatEnd - index + 1
				// characters from "FORMAT[" through "]", and its text is replaced by the result.
				repetitionAreaTextControl.Selection.Start = zelleOrg.Start + index - 1;
				repetitionAreaTextControl.Selection.Length = formatEnd - index + 1;
				repetitionAreaTextControl.Selection.Text = toFormat;

				// The next token is found with a case-sensitive search of the whole control; when
				// none remains or it is outside a table, processing ends.
				index = repetitionAreaTextControl.Find("FORMAT[", index, FindOptions.MatchCase);
				if (index == -1)
				{
					break;
				}

				repetitionAreaTextControl.Selection.Length = 0;
				repetitionAreaTextControl.Selection.Start = index;
				zelleOrg = repetitionAreaTextControl.Tables.GetItem()?.Cells.GetItem();
				if (zelleOrg == null)
				{
					break;
				}

				// The search restarts at position 0 of the cell that holds the next token, because
				// earlier tokens in that cell have already been replaced.
				zelleText = zelleOrg.Text;
				index = zelleText.IndexOf("FORMAT[", 0, StringComparison.Ordinal);
			}
		}

		/// <summary>
		/// Produces one resolved entry per template-set child that is activated for generating and
		/// included in the summary. When the template set item has no children, its parent's
		/// children are used instead. Each selected child gets a running Counter starting at 1,
		/// e.g. children A (selected), B (not activated), C (selected) give A.Counter 1 and
		/// C.Counter 2 with two entries.
		/// </summary>
		private List<string> StartSolveRepetitionAreaTypeTableOfContent(
			IClientCommunicationService client,
			ExcecuteRepetitionAreaParameterClass erap,
			TreeStructureItem<ConfigurationItem> scopeOfSupplyStructureItem,
			TextRepetitionAreaItem textRepetitionAreaItem,
			List<string> wbList,
			List<string> listOfRepetitionAreaEntries,
			ref TimeSpan textControlTimeSpan)
		{
			var componentCount = 0;
			if (erap.templateSetItem?.Children != null)   // for exporting data the render instance does not existing
			{
				foreach (var childInContentList in erap.templateSetItem.Children)
				{
					if (childInContentList.IsActivatedForGenerating && childInContentList.IsInSummary)
					{
						componentCount++;
						childInContentList.Counter = componentCount;
						DocumentShowMessages.DocGenMessageCallingMethods(client, "SubstituteFieldTableOfContent Begin: (RepetitionArea:" + textRepetitionAreaItem.Description);
						// Each child is resolved against the same parsed entry templates and scope
						// item; the child itself is passed so its fields can fill the entry.
						wbList.Add(_documentResolveRepetitionArea.SolveRepetitionArea(_client, erap, childInContentList, textRepetitionAreaItem, listOfRepetitionAreaEntries, scopeOfSupplyStructureItem, ref textControlTimeSpan));
					}
				}
			}
			else if (erap.templateSetItem?.Parent.Children != null)
			{
				foreach (var childInChildList in erap.templateSetItem.Parent.Children)
				{
					if (childInChildList.IsActivatedForGenerating && childInChildList.IsInSummary)
					{
						componentCount++;
						childInChildList.Counter = componentCount;
						DocumentShowMessages.DocGenMessageCallingMethods(client, "SubstituteFieldTableOfContent Begin: (RepetitionArea:" + textRepetitionAreaItem.Description);
						wbList.Add(_documentResolveRepetitionArea.SolveRepetitionArea(_client, erap, childInChildList, textRepetitionAreaItem, listOfRepetitionAreaEntries, scopeOfSupplyStructureItem, ref textControlTimeSpan));
					}
				}
			}

			return wbList;
		}

		/// <summary>
		/// Maps the entry point, or failing that the found scope item, to its absolute index, and
		/// from there to the tree item the configuration walk starts at. It may first emit an entry
		/// for that root component. The walk then appends entries for the components below it to
		/// wbList.
		/// </summary>
		private List<string> StartSolveRepetitionAreaTypeConfiguration(ExcecuteRepetitionAreaParameterClass erap,
				TreeStructureItem<ConfigurationItem> scopeOfSupplyStructureItem,
				TextRepetitionAreaItem textRepetitionAreaItem,
				List<string> wbList,
				List<string> listOfRepetitionAreaEntries,
				ref TimeSpan textControlTimeSpan)
		{
			var componentIDAbsoluteIndex = -1;

			var entryPointConfigItem = erap.entryPointConfigItem;
			if (entryPointConfigItem != null)
			{
				// TryGetValue writes 0 when the ID is missing, so -1 survives only when there is
				// neither an entry point nor a scope item.
				erap.documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.TryGetValue(entryPointConfigItem.ComponentID,
					out componentIDAbsoluteIndex);
			}
			else if (scopeOfSupplyStructureItem != null)
			{
				erap.documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.TryGetValue(scopeOfSupplyStructureItem.Value.ComponentID,
					out componentIDAbsoluteIndex);
			}

			if (componentIDAbsoluteIndex == -1)
			{
				return wbList;
			}

			// A failed index-to-item lookup returns the list unchanged, so the area produces no
			// entries.
			if (!erap.documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.TryGetValue(componentIDAbsoluteIndex, out scopeOfSupplyStructureItem))
			{
				return wbList;
			}

			// The root component gets its own entry when Option9 is empty or does not start with
			// '1'; a null Option9 skips it. Only a non-empty result is added.
			if (scopeOfSupplyStructureItem?.Value != null && textRepetitionAreaItem.Option9 != null && (textRepetitionAreaItem.Option9 == string.Empty || textRepetitionAreaItem.Option9[0] != '1'))
			{
				DocumentShowMessages.DocGenMessageUserGenerate(_client, "CallSolveRepetitionAreaForRootComponent Begin: (Repetition area:" + erap.WhbName + ")");
				var wbEntry = _documentResolveRepetitionArea.CallSolveRepetitionArea(_client, erap, null, textRepetitionAreaItem, listOfRepetitionAreaEntries, scopeOfSupplyStructureItem, ref textControlTimeSpan);
				if (wbEntry != string.Empty)
				{
					wbList.Add(wbEntry);
				}
				DocumentShowMessages.DocGenMessageUserGenerate(_client, "CallSolveRepetitionAreaForRootComponent End: (Repetition area:" + erap.WhbName + ")");
			}
			DocumentShowMessages.DocGenMessageUserGenerate(_client, "PassThroughTheConfigurationForRepetitionArea Begin: (Repetition area:" + erap.WhbName + ")");
			var computrePipelineCount = 0;
			var computrePipeline1 = new StringBuilder();
			// The walk appends its entries through the ref wbList. The pipeline counter and buffer
			// start fresh for each area.
			_documentResolveRepetitionArea.PassThroughTheConfigurationForRepetitionArea(_client, erap, textRepetitionAreaItem // config item
				, listOfRepetitionAreaEntries, ref wbList
				, scopeOfSupplyStructureItem, ref textControlTimeSpan, ref computrePipelineCount, ref computrePipeline1
				, true);

			DocumentShowMessages.DocGenMessageUserGenerate(_client, "PassThroughTheConfigurationForRepetitionArea End: (Repetition area:" + erap.WhbName + ")");

			return wbList;
		}

		/// <summary>
		/// Like the configuration variant, an empty Option9 also prints the root. When a header or
		/// footer is being built, only the root block is produced.
		/// </summary>
		private List<string> StartSolveRepetitionAreaTypeAttribute(ExcecuteRepetitionAreaParameterClass erap,
	TreeStructureItem<ConfigurationItem> scopeOfSupplyStructureItem,
	TextRepetitionAreaItem textRepetitionAreaItem,
	List<string> wbList,
	List<string> listOfRepetitionAreaEntries,
		ref TimeSpan textControlTimeSpan)
		{
			// Same index mapping as the configuration variant, except that the else branch reads
			// scopeOfSupplyStructureItem.Value without a null check. The caller always passes the
			// root item found by ComponentID.
			var componentIDAbsoluteIndex = -1;

			var entryPointConfigItem = erap.entryPointConfigItem;
			if (entryPointConfigItem != null)
			{
				erap.documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.TryGetValue(entryPointConfigItem.ComponentID,
					out componentIDAbsoluteIndex);
			}
			else
			{
				erap.documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.TryGetValue(scopeOfSupplyStructureItem.Value.ComponentID, out componentIDAbsoluteIndex);
			}

			if (componentIDAbsoluteIndex == -1)
			{
				return wbList;
			}

			if (!erap.documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.TryGetValue(componentIDAbsoluteIndex, out scopeOfSupplyStructureItem))
			{
				return wbList;
			}

			if (scopeOfSupplyStructureItem?.Value != null)
			{
				// Because && binds tighter than ||, this is the same test as the configuration
				// variant: Option9 non-null and either empty or not starting with '1'.
				if (textRepetitionAreaItem.Option9 != null && textRepetitionAreaItem.Option9 == string.Empty ||
					textRepetitionAreaItem.Option9 != null && textRepetitionAreaItem.Option9[0] != '1')
				{
					DocumentShowMessages.DocGenMessageUserGenerate(_client, "CallSolveRepetitionAreaForRootComponent Begin: (Repetition area:" + erap.WhbName + ")");
					var wbEntry = _documentResolveRepetitionArea.CallSolveRepetitionArea(_client, erap, null, textRepetitionAreaItem, listOfRepetitionAreaEntries, scopeOfSupplyStructureItem, ref textControlTimeSpan);
					if (wbEntry != string.Empty)
					{
						wbList.Add(wbEntry);
					}
					DocumentShowMessages.DocGenMessageAll(_client, "CallSolveRepetitionAreaForRootComponent End: (Repetition area:" + erap.WhbName + ")");
				}
			}

			// A set headerFooter ends the method after the root entry, so the configuration walk
			// below runs only for body areas.
			if (erap.headerFooter != null)
			{
				return wbList;
			}
			DocumentShowMessages.DocGenMessageUserGenerate(_client, "PassThroughTheConfigurationForRepetitionArea Begin: (Repetition area:" + erap.WhbName + ")");
			var computrePipelineCount = 0;
			var computrePipeline1 = new StringBuilder();
			_documentResolveRepetitionArea.PassThroughTheConfigurationForRepetitionArea(_client, erap
				, textRepetitionAreaItem // config item
				, listOfRepetitionAreaEntries, ref wbList, scopeOfSupplyStructureItem, ref textControlTimeSpan
				, ref computrePipelineCount, ref computrePipeline1
				, true);

			DocumentShowMessages.DocGenMessageUserGenerate(_client, "PassThroughTheConfigurationForRepetitionArea End: (Repetition area:" + erap.WhbName + ")");
			return wbList;
		}

		/// <summary>
		/// Applies each configured filter in a fixed order, and each filter method returns the
		/// updated item. Filters run only when their option is set: price flag, position number,
		/// long text, group characteristic, groups, AO select, priced item and calculation-field
		/// query. After them, false print flags are cleared to null, and the output-level,
		/// level-only, included-level, entry-component and sub-description settings are applied.
		/// </summary>
		private TextRepetitionAreaItem CallRepresentationFlagMethods(IClientCommunicationService client, ExcecuteRepetitionAreaParameterClass erap,
			TextRepetitionAreaItem textRepetitionAreaItem, DocumentRepresentationFlag documentRepresentationFlag,
			TreeStructureItem<ConfigurationItem> scopeOfSupplyStructureItem, bool andLinking)
		{
			// Each Show flag must both have a value and equal 1; null or 0 skips that filter.
			if (textRepetitionAreaItem.ShowIfPriceFlag.HasValue)
			{
				if (textRepetitionAreaItem.ShowIfPriceFlag.GetValueOrDefault() == 1)
				{
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForKalkFlag Begin: (Repetition area:" + erap.WhbName + ")");
					textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForKalkFlag(client, textRepetitionAreaItem, erap.proposal.Configuration, erap.sysCodes, andLinking);
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForKalkFlag End: (Repetition area:" + erap.WhbName + ")");
				}
			}

			if (textRepetitionAreaItem.ShowIfPosno.HasValue)
			{
				if (textRepetitionAreaItem.ShowIfPosno.GetValueOrDefault() == 1)
				{
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForPosNo Begin: (Repetition area:" + erap.WhbName + ")");
					textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForPosNo(textRepetitionAreaItem, erap.proposal.Configuration, andLinking);
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForPosNo End: (Repetition area:" + erap.WhbName + ")");
				}
			}

			// The long-text filter needs the entry component, so it is skipped when none was
			// found; Option4 is converted to an int, with null giving 0.
			if (scopeOfSupplyStructureItem != null)
			{
				if (textRepetitionAreaItem.ShowIfLangTextExists.HasValue)
				{
					if (textRepetitionAreaItem.ShowIfLangTextExists.GetValueOrDefault() == 1)
					{
						DocumentShowMessages.DocGenMessageUserGenerate(_client, "SetRepresentationFlagForIfLangtext Begin: (Repetition area:" + erap.WhbName + ")");
						textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForIfLangtext(_docDataAccess, textRepetitionAreaItem, scopeOfSupplyStructureItem,
							Convert.ToInt32(textRepetitionAreaItem.Option4), erap.Lanugages.First, erap.Lanugages.Second, andLinking);
						DocumentShowMessages.DocGenMessageUserGenerate(_client, "SetRepresentationFlagForIfLangtext End: (Repetition area:" + erap.WhbName + ")");
					}
				}
			}

			// "0|" means no group characteristic is selected, as does an empty value.
			if (!string.IsNullOrEmpty(textRepetitionAreaItem.ShowIfGroupCharacteristic) && textRepetitionAreaItem.ShowIfGroupCharacteristic != "0|")
			{
				DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForCharacteristics Begin: (Repetition area:" + erap.WhbName + ")");
				textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForCharacteristics(textRepetitionAreaItem, erap.proposal.Configuration,
					textRepetitionAreaItem.ShowIfGroupCharacteristic, andLinking);
				DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForCharacteristics End: (Repetition area:" + erap.WhbName + ")");
			}

			if (!string.IsNullOrEmpty(textRepetitionAreaItem.Option2) && textRepetitionAreaItem.Option2 != "0")
			{
				DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForGroups Begin: (Repetition area:" + erap.WhbName + ")");
				textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForGroups(textRepetitionAreaItem, erap.proposal.Configuration,
					textRepetitionAreaItem.Option2, andLinking);
				DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForGroups End: (Repetition area:" + erap.WhbName + ")");
			}

			if (!string.IsNullOrEmpty(textRepetitionAreaItem.ShowAOSelect))
			{
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForAOSelect Begin: (Repetition area:" + erap.WhbName + ")");
				textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForAOSelect(textRepetitionAreaItem,
					erap.proposal.Configuration,
					textRepetitionAreaItem.ShowAOSelect, andLinking);
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForAOSelect End: (Repetition area:" + erap.WhbName + ")");
			}

			// A "1" as the second character of Option9 restricts printing to priced items below
			// the scope item.
			if (!string.IsNullOrEmpty(textRepetitionAreaItem?.Option9))
			{
				if (textRepetitionAreaItem.Option9.Substring(1, 1) == "1")
				{
					DocumentShowMessages.DocGenMessageCallingMethods(_client,
						"SetRepresentationFlagIsNotStructureItem Begin: (Repetition area:" + erap.WhbName + ")");
					textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagIsPricedItem(
						textRepetitionAreaItem, scopeOfSupplyStructureItem, andLinking);
					DocumentShowMessages.DocGenMessageCallingMethods(_client,
						"SetRepresentationFlagIsNotStructureItem End: (Repetition area:" + erap.WhbName + ")");
				}
			}

			// The calculation-field filter runs only when both the field and its query operand are
			// set.
			if (!string.IsNullOrEmpty(textRepetitionAreaItem?.CalculationField))
			{
				if (!string.IsNullOrEmpty(textRepetitionAreaItem?.OperandForCalculationFieldQuery))
				{
					DocumentShowMessages.DocGenMessageCallingMethods(_client,
						"SetRepresentationFlagForCalculationFieldQuery Begin: (Repetition area:" + erap.WhbName + ")");
					textRepetitionAreaItem =
						documentRepresentationFlag.SetRepresentationFlagForCalculationFieldQuery(
							textRepetitionAreaItem, erap.proposal.Configuration, andLinking);
					DocumentShowMessages.DocGenMessageCallingMethods(_client,
						"SetRepresentationFlagForCalculationFieldQuery End: (Repetition area:" + erap.WhbName + ")");
				}
			}

			// Once at least one component is marked to print, every flag still set to false
			// becomes null. True flags stay true, and CalculatePrintingComponents counts only
			// those.
			if (textRepetitionAreaItem.RepresentationFlags.Values.FirstOrDefault(x => x.PrintComponentFlag ?? false) != null)
			{
				foreach (var kvp in textRepetitionAreaItem.RepresentationFlags)
				{
					if (kvp.Value.PrintComponentFlag == false)
					{
						kvp.Value.PrintComponentFlag = null;
					}
				}
			}

			// Option11 chooses the output-level mode. "1" applies the level only to the component
			// itself. Any other non-null value includes sub-components. Null applies neither, even
			// when OutputLevel is set.
			if (!string.IsNullOrEmpty(textRepetitionAreaItem.OutputLevel)
				&& textRepetitionAreaItem.Option11 != "1" && textRepetitionAreaItem.Option11 != null)
			{
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForOutputLevelWithSubComponents Begin: (Repetition area:" + erap.WhbName + ")");
				textRepetitionAreaItem = documentRepresentationFlag
					.SetRepresentationFlagForOutputLevelWithSubComponents(textRepetitionAreaItem,
					erap.proposal.Configuration, textRepetitionAreaItem.OutputLevel,
					erap.documentConfigurationDictionariesList, true);
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForOutputLevelWithSubComponents End: (Repetition area:" + erap.WhbName + ")");
			}

			if (!string.IsNullOrEmpty(textRepetitionAreaItem.OutputLevel) && textRepetitionAreaItem.Option11 == "1")
			{
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForOutputLevelOnlyForThisComponents Begin: (Repetition area:" + erap.WhbName + ")");
				textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForOutputLevelOnlyForThisComponent(
					textRepetitionAreaItem, erap.proposal.Configuration, textRepetitionAreaItem.OutputLevel,
					true);
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForOutputLevelOnlyForThisComponents End: (Repetition area:" + erap.WhbName + ")");
			}

			// ShowLevelOnly and OutputIncludeLevel are parsed as Int16, so a non-numeric value
			// throws. A negative value such as "-1" disables the filter, while "2" applies it.
			if (!string.IsNullOrEmpty(textRepetitionAreaItem.ShowLevelOnly) &&
				Convert.ToInt16(textRepetitionAreaItem.ShowLevelOnly) >= 0)
			{
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForLevelOnly Begin: (Repetition area:" + erap.WhbName + ")");
				textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForLevelOnly(
					textRepetitionAreaItem, erap.proposal.Configuration, textRepetitionAreaItem.ShowLevelOnly,
					true);
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForLevelOnly End: (Repetition area:" + erap.WhbName + ")");
			}

			if (!string.IsNullOrEmpty(textRepetitionAreaItem.OutputIncludeLevel) &&
				Convert.ToInt16(textRepetitionAreaItem.OutputIncludeLevel) >= 0)
			{
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForOutputLevelIncluded Begin: (Repetition area:" + erap.WhbName + ")");
				textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForLevelIncluded(
					textRepetitionAreaItem, erap.proposal.Configuration,
					textRepetitionAreaItem.OutputIncludeLevel, true);
				DocumentShowMessages.DocGenMessageCallingMethods(_client,
					"SetRepresentationFlagForOutputLevelIncluded End: (Repetition area:" + erap.WhbName + ")");
			}

			// EntryComponentAlways = 1 marks the entry component itself; it needs a found scope
			// item.
			if (textRepetitionAreaItem.EntryComponentAlways.HasValue)
			{
				if (textRepetitionAreaItem.EntryComponentAlways.GetValueOrDefault() == 1 && scopeOfSupplyStructureItem != null)
				{
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForEntryComponentAlways Begin: (Repetition area:" + erap.WhbName + ")");
					textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForEntryComponentAlways(textRepetitionAreaItem, scopeOfSupplyStructureItem.Value, false);
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForEntryComponentAlways End: (Repetition area:" + erap.WhbName + ")");
				}
			}

			if (textRepetitionAreaItem.ShowSubDescription.HasValue)
			{
				if (textRepetitionAreaItem.ShowSubDescription.GetValueOrDefault() == 1)
				{
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForSubDescriptionFlag Begin: (Repetition area:" + erap.WhbName + ")");
					textRepetitionAreaItem = documentRepresentationFlag.SetRepresentationFlagForSubDescriptionFlag(textRepetitionAreaItem, erap.proposal.Configuration, false);
					DocumentShowMessages.DocGenMessageCallingMethods(_client, "SetRepresentationFlagForSubDescriptionFlag End: (Repetition area:" + erap.WhbName + ")");
				}
			}
			return textRepetitionAreaItem;
		}

		/// <summary>
		/// Returns the start flag passed in, set to false by any failing check; no check sets it
		/// back to true. Each checked condition logs whether it allows the start.
		/// </summary>
		private bool? CheckRepresentationFlagConditions(ExcecuteRepetitionAreaParameterClass erap, TextRepetitionAreaItem textRepetitionAreaItem, bool? bWdhStart)
		{
			// An area flagged for incoterms, tax or discount starts only when the matching
			// proposal field reads "1".
			if (textRepetitionAreaItem.ExecuteIfShowIncoTerms.HasValue && textRepetitionAreaItem.ExecuteIfShowIncoTerms.GetValueOrDefault() == 1)
			{
				if (SubstituteProposal.GetProposalField("ShowIncoterms", erap.proposal, erap.sysCodes, null).ToString() != "1")
				{
					bWdhStart = false;
					DocumentShowMessages.DocGenMessageAll(_client, "DoNotStartRepetitionArea: ShowIncoterms (Repetition area:" + erap.WhbName + ")");
				}
				else
				{
					DocumentShowMessages.DocGenMessageAll(_client, "StartRepetitionArea: ShowIncoterms (Repetition area:" + erap.WhbName + ")");
				}
			}
			if (textRepetitionAreaItem.ExecuteIfShowTax.HasValue && textRepetitionAreaItem.ExecuteIfShowTax.GetValueOrDefault() == 1)
			{
				if (SubstituteProposal.GetProposalField("ShowTax", erap.proposal, erap.sysCodes, null).ToString() != "1")
				{
					bWdhStart = false;
					DocumentShowMessages.DocGenMessageAll(_client, "DoNotStartRepetitionArea: ShowTax (Repetition area:" + erap.WhbName + ")");
				}
				else
				{
					DocumentShowMessages.DocGenMessageAll(_client, "StartRepetitionArea: ShowTax (Repetition area:" + erap.WhbName + ")");
				}
			}
			if (textRepetitionAreaItem.ExecuteIfShowDiscount.HasValue && textRepetitionAreaItem.ExecuteIfShowDiscount.GetValueOrDefault() == 1)
			{
				if (SubstituteProposal.GetProposalField("ShowDiscount", erap.proposal, erap.sysCodes, null).ToString() != "1")
				{
					bWdhStart = false;
					DocumentShowMessages.DocGenMessageAll(_client, "DoNotStartRepetitionArea: ShowDiscount (Repetition area:" + erap.WhbName + ")");
				}
				else
				{
					DocumentShowMessages.DocGenMessageAll(_client, "StartRepetitionArea: ShowDiscount (Repetition area:" + erap.WhbName + ")");
				}
			}
			// ProposalType 0 or -1 on the area means any proposal type; other values must equal
			// the proposal's type.
			if (textRepetitionAreaItem.ProposalType.HasValue
				&& textRepetitionAreaItem.ProposalType.GetValueOrDefault() != 0
				&& textRepetitionAreaItem.ProposalType.GetValueOrDefault() != -1)
			{
				if (erap.proposal.ProposalType != textRepetitionAreaItem.ProposalType)
				{
					bWdhStart = false;
					DocumentShowMessages.DocGenMessageAll(_client, "DoNotStartRepetitionArea: ProposalType (Repetition area:" + erap.WhbName + ")");
				}
				else
				{
					DocumentShowMessages.DocGenMessageAll(_client, "StartRepetitionArea: ProposalType (Repetition area:" + erap.WhbName + ")");
				}
			}
			// ForeignCurrency "002" or "003" needs the proposal's second or third target currency
			// (Curziel2, Curziel3) to be non-empty.
			if (SubstituteRepetitionArea.GetRepetitionAreaField("ForeignCurrency", textRepetitionAreaItem, erap.sysCodes) == "002")
			{
				if (SubstituteProposal.GetProposalField("Curziel2", erap.proposal, erap.sysCodes,
					SysCodesSubstituteModeEnums.SubstituteMode.Content).ToString() == "")
				{
					bWdhStart = false;
					DocumentShowMessages.DocGenMessageAll(_client, "DoNotStartRepetitionArea: Curziel2 (Repetition area:" + erap.WhbName + ")");
				}
				else
				{
					DocumentShowMessages.DocGenMessageAll(_client, "StartRepetitionArea: Curziel2 (Repetition area:" + erap.WhbName + ")");
				}
			}
			if (SubstituteRepetitionArea.GetRepetitionAreaField("ForeignCurrency", textRepetitionAreaItem, erap.sysCodes) == "003")
			{
				if (SubstituteProposal.GetProposalField("Curziel3", erap.proposal, erap.sysCodes,
					SysCodesSubstituteModeEnums.SubstituteMode.Content).ToString() == "")
				{
					bWdhStart = false;
					DocumentShowMessages.DocGenMessageAll(_client, "DoNotStartRepetitionArea: Curziel3 (Repetition area:" + erap.WhbName + ")");
				}
				else
				{
					DocumentShowMessages.DocGenMessageAll(_client, "StartRepetitionArea: Curziel3 (Repetition area:" + erap.WhbName + ")");
				}
			}
			return bWdhStart;
		}

		/// <summary>
		/// Decides whether one RTF table row has visible content. Rows with the Keychar marker
		/// count as empty. A crunch-cell marker is first removed together with surrounding control
		/// words. The remaining row is then split on spaces into tokens, and any token that
		/// qualifies as content makes the row non-empty.
		/// </summary>
		private bool IsRowEmpty(string rtfRow)
		{
			if (rtfRow.Contains(Keychar))
			{
				return true;
			}
			var rowisemptys = true;
			// remove Steuersymbole
			var indexOfCrunchCell = rtfRow.IndexOf(Crunchcell, StringComparison.Ordinal);
			// Steps back from the marker, prepending one character at a time, until the gathered
			// text contains "\cell" or "\tx". This collects the control words that precede the
			// marker in its cell.
			if (indexOfCrunchCell >= 0)
			{
				var steuersymbol = "";
				var i = indexOfCrunchCell;
				do
				{
					i--;
					steuersymbol = rtfRow[i] + steuersymbol;
					if (steuersymbol.IndexOf("\\cell", StringComparison.Ordinal) > -1)
					{
						break;
					}

					if (steuersymbol.IndexOf("\\tx", StringComparison.Ordinal) != -1)
					{
						break;
					}
				} while (true);

				// Characters after the first one are dropped up to and including the first space,
				// so the gathered text keeps its leading character followed by what came after the
				// first control word.
				while (steuersymbol[1] != ' ')
				{
					steuersymbol = steuersymbol.Remove(1, 1);
				}
				steuersymbol = steuersymbol.Remove(1, 1);

				// hinzufügen "$$? "
				steuersymbol += Crunchcell;

				// wieter am KunchSymbol
				var rest = "";
				// rest collects the text from the marker onwards until it contains "\cell " or
				// "\row\" or the row ends.
				i = indexOfCrunchCell;
				do
				{
					rest += rtfRow[i];
					i++;
				} while (rest.IndexOf("\\cell ", StringComparison.Ordinal) <= -1 && rest.IndexOf("\\row\\", StringComparison.Ordinal) <= -1 && i < rtfRow.Length);

				// i is moved back to the last space in rest; the following characters up to the
				// next backslash are appended to the text to delete.
				i = rest.Length;
				do
				{
					i--;
				} while (rest[i] != ' ');

				if (rest.Substring(1, Crunchcell.Length) != Crunchcell)
				{
					while (rest[i] != '\\')
					{
						steuersymbol += rest[i];
						i++;
					}
				}

				// löschen
				rtfRow = rtfRow.Remove(rtfRow.IndexOf(steuersymbol, StringComparison.Ordinal), steuersymbol.Length);
			}

			// Tokens are built from the characters between spaces. A token counts as content when
			// its second character is not a backslash and its third is not '~'.
			var extracter = "";
			indexOfCrunchCell = 0;
			for (; indexOfCrunchCell < rtfRow.Length - 1; indexOfCrunchCell++)
			{
				if (rtfRow[indexOfCrunchCell] == ' ')
				{
					if (extracter != "" && extracter[1] != '\\' && extracter[2] != '~')
					{
						rowisemptys = false;
						break;
					}

					extracter = "";
				}
				else
				{
					extracter += rtfRow[indexOfCrunchCell];
				}
			}

			// The last token has no trailing space, so it is checked after the loop with the same
			// test; a final token containing "\plain" also counts as content.
			if (extracter != "" && extracter[1] != '\\' && extracter[2] != '~')
			{
				rowisemptys = false;
			}

			if (extracter != "" && extracter.IndexOf("\\plain", StringComparison.Ordinal) != -1)
			{
				rowisemptys = false;
			}
			return rowisemptys;
		}

		/// <summary>
		/// Counts components whose PrintComponentFlag is true; null and false are not counted. The
		/// result is only used in a log message.
		/// </summary>
		private int CalculatePrintingComponents(TextRepetitionAreaItem textRepetitionAreaItem)
		{
			var count = 0;

			foreach (var pair in textRepetitionAreaItem.RepresentationFlags)
			{
				if (pair.Value.PrintComponentFlag.GetValueOrDefault())
				{
					count++;
				}
			}

			return count;
		}
	}
}
