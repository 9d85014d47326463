/*
 * Resolves the repetition areas found in a template by running each one as a task that goes
 * through DocumentExecuteRepetitionArea, then waits for every task and returns the area names
 * joined into one string. The public helpers render one area for the configuration tree.
 * PassThroughTheConfigurationForRepetitionArea walks the components, decides which ones print and
 * splits the output into chunks. CallSolveRepetitionArea checks a component's print flag, and
 * SolveRepetitionArea resolves query conditions and substitution fields line by line. One
 * QueryConditions and one DocumentSubstituteFields instance, built in the constructor, serve every
 * SolveRepetitionArea call on this object. Per-area state such as page counters and
 * each-element-once counts travels in the ExcecuteRepetitionAreaParameterClass passed along.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using TXTextControl;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    internal class DocumentResolveRepetitionArea
    {
        /// <summary>
        /// Marker that a resolved query condition returns to suppress the current table row;
        /// SolveRepetitionArea searches the resolved text for it.
        /// </summary>
        private const string Keychar = "<*D*>";

        public DocumentResolveRepetitionArea(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess, IIdentityService identityService, ISysCodesService sysCodesService)
        {
            _docDataAccess = documentsDataAccess;
            _identityService = identityService;
            _sysCodesService = sysCodesService;
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            // Both helpers get the same syntax checker and data access, and are reused by every
            // SolveRepetitionArea call on this instance.
            _docQueryCondition = new QueryConditions(checkSubstitutionFieldSyntax, _docDataAccess);
            _docSubstituteFields = new DocumentSubstituteFields(checkSubstitutionFieldSyntax, _docDataAccess);
        }
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;
        private readonly QueryConditions _docQueryCondition;
        private readonly DocumentsDataAccess _docDataAccess;
        private readonly DocumentSubstituteFields _docSubstituteFields;
        private readonly IIdentityService _identityService;
        private readonly ISysCodesService _sysCodesService;
        /// <summary>
        /// SolveAllRepetitionAreasInThisTemplate
        /// </summary>
        /// <param name="client"></param>
        /// <param name="tx"></param>
        /// <param name="proposal"></param>
        /// <param name="entryPointConfigItem"></param>
        /// <param name="templateSetItem"></param>
        /// <param name="sFormatString"></param>
        /// <param name="bPricePostFix"></param>
        /// <param name="firstLanguage"></param>
        /// <param name="secondLanguage"></param>
        /// <param name="listOfRepetitionAreas"></param>
        /// <param name="sysCodes"> </param>
        /// <param name="repetitionAreaList"></param>
        /// <param name="cultureProfile"></param>
        /// <param name="headerFooter"> </param>
        /// <param name="documentConfigurationDictionariesList"> </param>
        /// <param name="textControlTimeSpan"> </param>
        /// <param name="documentGeneratorTaskControlData"></param>
        /// <returns></returns>
        public string SolveAllRepetitionAreasInThisTemplate(IClientCommunicationService client, ServerTextControl tx, Proposal proposal, ConfigurationItem entryPointConfigItem, DocumentSetTreeListHelperClass templateSetItem, string sFormatString, bool bPricePostFix, string firstLanguage, string secondLanguage, List<TextField> listOfRepetitionAreas, SysCodes sysCodes, Dictionary<string, byte[]> repetitionAreaList, string cultureProfile, HeaderFooter headerFooter, DocumentConfigurationDictionariesList documentConfigurationDictionariesList, ref TimeSpan textControlTimeSpan, DocumentGeneratorTaskControlData documentGeneratorTaskControlData = null)
        {
            // Checked once before any task is created; each task checks the token again when it
            // starts.
            documentGeneratorTaskControlData?.CancellationToken?.ThrowIfCancellationRequested();
            DocumentShowMessages.DocGenMessageCallingMethods(client, "SolveAllRepetitionAreasInThisTemplate Begin: ");
            // Receives the WhbName of each area started, in the order of listOfRepetitionAreas,
            // and is joined into the return value.
            var repetitionWbAll = new List<string>(); //hier speichern wir alle whb namen
            var repetitionAreasTaskList = new List<Task>();
            // alle repetition Areas der Vorlage durchsuchen
            if (listOfRepetitionAreas.Count > 0)
            {
                for (var I = 0; I <= listOfRepetitionAreas.Count - 1; I++)
                {
                    //Variablen
                    var textField = listOfRepetitionAreas[I];
                    // A field with empty text gets no task and contributes no name.
                    if (textField.Text != "")
                    {
                        //Variablen
                        var repititionAreaDescription = textField.Text.Substring(1);
                        if (DocumentGeneratorProperties.MultiThreading == false)
                            DocumentShowMessages.DocGenMessageUserGenerate(client, "Repetition area Begin: " + repititionAreaDescription);
                        // Each area gets fresh page counters, so areas running in parallel do not
                        // share them.
                        var newPageCounter = new Dictionary<String, int>();
                        var newPageCounterWithCallSign = new Dictionary<String, int>();
                        // The loop index and the total count go into the parameter so the task can
                        // report its position in its progress messages.
                        var excecuteRepetitionAreaParameter = new ExcecuteRepetitionAreaParameterClass(client, null, proposal, entryPointConfigItem, templateSetItem, repititionAreaDescription, headerFooter, sFormatString, bPricePostFix, firstLanguage, secondLanguage, sysCodes, repetitionAreaList, cultureProfile, documentConfigurationDictionariesList, I, listOfRepetitionAreas.Count, newPageCounter, 0, ref textControlTimeSpan, DocumentHelperClass.SystemOfUnitsImperialOrMetric, newPageCounterWithCallSign);
                        repetitionWbAll.Add(excecuteRepetitionAreaParameter.WhbName);
                        //Parallele Berechnung der einzelnen RepetitionArea Files
                        Task runRepetitionArea = new Task(obj =>
                        {
                            documentGeneratorTaskControlData?.CancellationToken?.ThrowIfCancellationRequested();
                            var parameter = obj as ExcecuteRepetitionAreaParameterClass;
                            // A state that is not an ExcecuteRepetitionAreaParameterClass ends the
                            // task without any progress report.
                            if (parameter == null)
                                return;
                            var progress = new DocumentGeneratorProgressInfo();
                            // When the document set has no Number, a fixed fallback value is
                            // reported instead.
                            if (parameter.templateSetItem != null)
                                progress.nDocumentSet = parameter.templateSetItem.Number ?? 42;
                            progress.nRepetitionArea = parameter.N;
                            progress.RepetitionAreasCount = parameter.RepetitionAreasCount;
                            progress.Message = parameter.repititionAreaDescription;
                            progress.State = DocumentGeneratorProgressState.RepetitionAreaBegin;
                            documentGeneratorTaskControlData?.Progress?.Report(progress);
                            DoExecuteRepetitionArea(parameter);
                            progress.State = DocumentGeneratorProgressState.RepetitionAreaEnd;
                            documentGeneratorTaskControlData?.Progress?.Report(progress);
                        }, excecuteRepetitionAreaParameter, documentGeneratorTaskControlData?.CancellationToken ?? CancellationToken.None, TaskCreationOptions.AttachedToParent);
                        // Tasks start as soon as they are built, so in multi-threading mode later
                        // areas are still being prepared while earlier ones already run.
                        runRepetitionArea.Start();
                        repetitionAreasTaskList.Add(runRepetitionArea);
                        // In single-threaded mode this polls until the task just started has
                        // finished. The areas then run one after another.
                        while (DocumentGeneratorProperties.MultiThreading == false && runRepetitionArea.IsCompleted == false)
                            Thread.Sleep(20);
                        // The end message is sent only in single-threaded mode, where the polling
                        // above guarantees the area has finished.
                        if (DocumentGeneratorProperties.MultiThreading == false)
                            DocumentShowMessages.DocGenMessageUserGenerate(client, "Repetition area End: " + repititionAreaDescription);
                    }
                }
            }
            // Waits for every started task. An exception thrown inside an area task surfaces here
            // as an AggregateException, and a cancelled token ends the wait with an
            // OperationCanceledException.
            Task.WaitAll(repetitionAreasTaskList.ToArray(), documentGeneratorTaskControlData?.CancellationToken ?? CancellationToken.None);
            string repetitionWbAllString = "";
            if (repetitionWbAll.Count > 0)
            {
                // Every name is prefixed by "|", so names A and B give "|A|B"; with no areas the
                // result stays the empty string.
                repetitionWbAllString = repetitionWbAll.Aggregate(repetitionWbAllString,
                    (current, whb) => current + ("|" + whb));
            }
            DocumentShowMessages.DocGenMessageCallingMethods(client, "SolveAllRepetitionAreasInThisTemplate End:");
            return repetitionWbAllString;
        }

        public void PassThroughTheConfigurationForRepetitionArea(IClientCommunicationService client, ExcecuteRepetitionAreaParameterClass erap, TextRepetitionAreaItem textRepetitionAreaItem, List<string> listOfRepetitionAreaEntries, ref List<string> wbList, TreeStructureItem<ConfigurationItem> scopeOfSupplyStructureItem, ref TimeSpan textControlTimeSpan, ref int whbSplitCounter, ref StringBuilder repetitionAreaStringBuilder, bool firstTime)
        {

            // Option8 beginning with "1" turns on each-element-once mode. The counts in
            // erap.eachElementOnce persist across all calls that share the same erap, so an
            // ElementID printed under one branch is skipped in every other branch.
            var eachElementOnce = !string.IsNullOrEmpty(textRepetitionAreaItem.Option8) && textRepetitionAreaItem.Option8.Substring(0, 1) == "1";
            //Gehe durch den ConfigurationStructure Tree und schaue nach, ob ich eine Repetition area nehmen soll und drucke 
            for (int i = 0; i <= scopeOfSupplyStructureItem.Children.Count - 1; i++)
            {
                bool dontAdd = false;
                var scopeOfSupplyStructureItemChild = scopeOfSupplyStructureItem.Children[i];
                // Null children are skipped, together with any subtree under them.
                if (scopeOfSupplyStructureItemChild == null)
                    continue;
                if (eachElementOnce)
                {
                    int knownElement;
                    // ElementID already seen: the count is raised and the child is marked not to
                    // print. Remove followed by Add stores the new count.
                    if (erap.eachElementOnce.TryGetValue(scopeOfSupplyStructureItemChild.Value.ElementID, out knownElement))
                    {
                        knownElement++;
                        if (erap.eachElementOnce.Remove(scopeOfSupplyStructureItemChild.Value.ElementID))
                        {
                            erap.eachElementOnce.Add(scopeOfSupplyStructureItemChild.Value.ElementID, knownElement);
                        }
                        dontAdd = true;

                    }
                    else
                    {
                        // First sighting: the failed TryGetValue left knownElement at 0, so 1 is
                        // stored and the child prints.
                        knownElement++;
                        erap.eachElementOnce.Add(scopeOfSupplyStructureItemChild.Value.ElementID, knownElement);
                    }
                }

                //Zuerst schaue wir nach ob wir was ausgeben sollen
                RepresentationFlag representationFlag;
                // A ComponentID with no entry leaves representationFlag null. That component is
                // not printed, but its children are still visited.
                textRepetitionAreaItem.RepresentationFlags.TryGetValue(scopeOfSupplyStructureItemChild.Value.ComponentID, out representationFlag);
                if (representationFlag?.PrintComponentFlag == true && dontAdd == false)
                {
                    // whbSplitCounter and the builder are passed by ref through the recursion, so
                    // chunking counts printed components across the whole tree, not per level.
                    whbSplitCounter++;
                    repetitionAreaStringBuilder.Append(CallSolveRepetitionArea(client, erap, null, textRepetitionAreaItem, listOfRepetitionAreaEntries, scopeOfSupplyStructureItemChild, ref textControlTimeSpan));
                    // A chunk is flushed once the counter exceeds whbSplitCount, so each chunk
                    // holds whbSplitCount + 1 components. For example, with whbSplitCount 2 the
                    // counter runs 1, 2, 3 and the flush happens on the third. With 0, every
                    // component becomes its own chunk. A chunk whose text is empty is not added.
                    if (textRepetitionAreaItem.whbSplitCount < whbSplitCounter)
                    {
                        if (repetitionAreaStringBuilder.ToString() != string.Empty)
                            wbList.Add(repetitionAreaStringBuilder.ToString());
                        whbSplitCounter = 0;
                        repetitionAreaStringBuilder.Clear();
                    }
                }

                if (scopeOfSupplyStructureItemChild.HasChildren)
                    PassThroughTheConfigurationForRepetitionArea(client, erap, textRepetitionAreaItem, listOfRepetitionAreaEntries, ref wbList, scopeOfSupplyStructureItemChild, ref textControlTimeSpan, ref whbSplitCounter, ref repetitionAreaStringBuilder, false);
            }
            // Only the outermost call (firstTime true) flushes the remainder. Recursive calls
            // leave a partial chunk in the shared builder for their caller to continue.
            if (repetitionAreaStringBuilder.ToString() != string.Empty && firstTime)
            {
                wbList.Add(repetitionAreaStringBuilder.ToString());
                repetitionAreaStringBuilder.Clear();
            }
        }

        /// <summary>
        /// call solve repetition area
        /// </summary>
        /// <param name="Client"></param>
        /// <param name="erap"></param>
        /// <param name="currentTemplateSetDocument"></param>
        /// <param name="textRepetitionAreaItem"></param>
        /// <param name="listOfRepetitionAreaEntries"></param>
        /// <param name="scopeOfSupplyStructureItem"></param>
        /// <param name="textControlTimeSpan"> </param>
        public string CallSolveRepetitionArea(IClientCommunicationService Client, ExcecuteRepetitionAreaParameterClass erap, DocumentSetTreeListHelperClass currentTemplateSetDocument, TextRepetitionAreaItem textRepetitionAreaItem, List<string> listOfRepetitionAreaEntries, TreeStructureItem<ConfigurationItem> scopeOfSupplyStructureItem, ref TimeSpan textControlTimeSpan)
        {

            DocumentShowMessages.DocGenMessageRepetitionArea(Client, "CheckRepresentationFlagForComponent Begin: " + scopeOfSupplyStructureItem.Value.ElementID + " (Repetition area:" + erap.WhbName + ")");
            // Selects the representation flag stored under the component's ComponentID. First
            // throws InvalidOperationException if there is none.
            // PassThroughTheConfigurationForRepetitionArea calls this only after finding a flag
            // with PrintComponentFlag true.
            var printRepFlag = textRepetitionAreaItem.RepresentationFlags.Where(entry => entry.Key == scopeOfSupplyStructureItem.Value.ComponentID).Select(entry => entry.Value);
            DocumentShowMessages.DocGenMessageRepetitionArea(Client, "CheckRepresentationFlagForComponent End: " + scopeOfSupplyStructureItem.Value.ElementID + " (Repetition area:" + erap.WhbName + ")");
            var printComponentFlag = printRepFlag.First().PrintComponentFlag;
            // A null or false flag yields an empty string instead of rendered output.
            if (printComponentFlag != null && printComponentFlag.Value)
                return SolveRepetitionArea(Client, erap, currentTemplateSetDocument, textRepetitionAreaItem, listOfRepetitionAreaEntries, scopeOfSupplyStructureItem, ref textControlTimeSpan);
            return string.Empty;
        }

        /// <summary>
        /// in this method solve the repetition area in file
        /// </summary>
        /// <param name="client"></param>
        /// <param name="erap"></param>
        /// <param name="currentTemplateSetDocument"></param>
        /// <param name="textRepetitionAreaItem"></param>
        /// <param name="listOfRepetitionAreaEntries"></param>
        /// <param name="configTreeItem"></param>
        /// <param name="textControlTimeSpan"> </param>
        public string SolveRepetitionArea(IClientCommunicationService client, ExcecuteRepetitionAreaParameterClass erap, DocumentSetTreeListHelperClass currentTemplateSetDocument, TextRepetitionAreaItem textRepetitionAreaItem, List<string> listOfRepetitionAreaEntries, TreeStructureItem<ConfigurationItem> configTreeItem, ref TimeSpan textControlTimeSpan)
        {

            DocumentShowMessages.DocGenMessageRepetitionArea(client, "SolveRepetitionArea Begin: " + "(Repetition area:" + erap.WhbName + ")");
            var repetitionAreaStringBuilder = new StringBuilder();
            // Counts the lines passed. The line at count 0 is copied unchanged, and every later
            // line is resolved.
            var strTableRow = 0;
            // Set when a query condition resolved to Keychar. While it is set, lines are dropped
            // until the current table row ends.
            bool repetitionAreaCallSignFound = false;
            foreach (string strZeile in listOfRepetitionAreaEntries)
            {
                //suche nach callSign in RepetitionArea
                if (repetitionAreaCallSignFound)
                {
                    // A new row definition ends the suppression, and this line then falls through
                    // to normal processing.
                    if (strZeile.Contains(@"\trowd"))
                        repetitionAreaCallSignFound = false;

                    else if (strZeile.Contains(@"\row"))
                    {
                        // The end of a suppressed row: only "\row" is written to close it, and the
                        // rest of the line is dropped.
                        repetitionAreaCallSignFound = false;
                        repetitionAreaStringBuilder.Append(@"\row");
                        strTableRow++;
                        continue;

                    }
                }


                //wenn keie callSign gefunden wurde in der vorherigen zeile, dann jetzt bearbeiten
                if (!repetitionAreaCallSignFound)
                {
                    //wir sind in der ersten Zeile nichts machen
                    if (strTableRow >= 1)
                    {
                        var newPageCounter = erap.newPageCounter;
                        var newPageCounterWithCallSign = erap.newPageCounterWithCallSign;
                        var newZeile = strZeile;
                        // Lines starting with "\{" hold a query condition.
                        if (strZeile.Trim() != string.Empty && strZeile.StartsWith(@"\{", StringComparison.Ordinal))
                        {
                            DocumentShowMessages.DocGenMessageRepetitionArea(client, "DocQueryCondition Begin: " + "(ElementID:" + configTreeItem.Value.ElementID + ") ");
                            string queryConditionRow;
                            string queryConditionForDebugMessages;
                            // The page counters are passed by ref, and the resolved row comes back
                            // as text. queryConditionForDebugMessages is used only for the end
                            // message.
                            queryConditionRow = _docQueryCondition.QueryCondition(client, _docDataAccess, erap.tx, erap.proposal, strZeile, configTreeItem, erap.headerFooter, erap.sFormatString, erap.bPricePostFix, textRepetitionAreaItem, erap.templateSetItem, currentTemplateSetDocument, erap.Lanugages.First, erap.Lanugages.Second, erap.sysCodes, erap.Lanugages.Profile, erap.documentConfigurationDictionariesList, ref newPageCounter, ref newPageCounterWithCallSign, ref textControlTimeSpan, out queryConditionForDebugMessages);
                            DocumentShowMessages.DocGenMessageRepetitionArea(client, "DocQueryCondition End: " + "(ElementID:" + configTreeItem.Value.ElementID + "/" + queryConditionForDebugMessages + ") ");
                            // The resolved condition, prefixed by a space, replaces the raw line
                            // for substitution.
                            newZeile = " " + queryConditionRow;
                            repetitionAreaCallSignFound = newZeile.Contains(Keychar);
                            // When the marker appears and this line did not itself open a row, the
                            // builder is cut back to just before the last "\trowd". That removes
                            // the part of the row already written. If no "\trowd" exists, the text
                            // is kept as it was.
                            if (repetitionAreaCallSignFound == true && strZeile.Contains(@"\trowd") != true)
                            {
                                var exisitngString = repetitionAreaStringBuilder.ToString();
                                repetitionAreaStringBuilder.Clear();
                                var searchStringIndex = exisitngString.LastIndexOf(@"\trowd");
                                if (searchStringIndex != -1)
                                {
                                    repetitionAreaStringBuilder.Append(exisitngString.Substring(0, searchStringIndex));
                                }
                                else
                                {
                                    repetitionAreaStringBuilder.Append(exisitngString);
                                }
                            }
                        }
                        // Lines of a suppressed row receive no substitution.
                        if (!repetitionAreaCallSignFound)
                        {
                            //substitution
                            repetitionAreaStringBuilder.Append(_docSubstituteFields.FindSubstituteField(client, _identityService, erap.tx, erap.proposal, textRepetitionAreaItem, erap.templateSetItem, currentTemplateSetDocument, erap.headerFooter, erap.sFormatString, configTreeItem, newZeile, erap.Lanugages.First, erap.Lanugages.Second, erap.sysCodes, erap.Lanugages.Profile, ref newPageCounter, ref newPageCounterWithCallSign, ref textControlTimeSpan));
                            // The counters are passed by ref and may be replaced, so they are
                            // written back to erap for the next line and the next component.
                            erap.newPageCounter = newPageCounter;
                            erap.newPageCounterWithCallSign = newPageCounterWithCallSign;
                        }
                    }
                    else
                    {
                        //for you nothing happens
                        repetitionAreaStringBuilder.Append(strZeile);
                    }
                }

                // Suppressed lines are counted too; only the "\row" branch increments before its
                // continue.
                strTableRow++;
            }
            DocumentShowMessages.DocGenMessageRepetitionArea(client, "SolveRepetitionArea End: (Repetition area:" + erap.WhbName + ")");
            return repetitionAreaStringBuilder.ToString();
        }
        private void DoExecuteRepetitionArea(ExcecuteRepetitionAreaParameterClass excecuteRepetitionAreaParameter)
        {
            // Time measured inside this area starts at zero and stays in this local.
            TimeSpan textControlTimeSpan = new TimeSpan();
            try
            {
                // Names the thread after the area, which the load messages read through
                // Thread.CurrentThread.Name. An already named thread keeps its name, and any
                // exception from setting it is ignored.
                if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
                    Thread.CurrentThread.Name = excecuteRepetitionAreaParameter.WhbName;
            }
            catch (Exception)
            {
                // ignored
            }
            // A new executor is built for each area, so areas running in parallel do not share one
            // instance.
            var documentExecuteRepetitionArea = new DocumentExecuteRepetitionArea(excecuteRepetitionAreaParameter.client, _checkSubstitutionFieldSyntax, _docDataAccess, _identityService, _sysCodesService);
            documentExecuteRepetitionArea.ExecuteRepetitionArea(excecuteRepetitionAreaParameter, ref textControlTimeSpan);
        }
    }
}
