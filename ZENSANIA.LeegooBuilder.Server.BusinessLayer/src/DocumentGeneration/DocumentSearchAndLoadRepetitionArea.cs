/*
 * Finds repetition-area fields in a TX Text Control document and loads repetition-area RTF
 * templates through the data access layer. SearchRepetitionArea collects the text fields of the
 * body, or of one header or footer, whose text begins with a non-breaking space. It passes them to
 * DocumentResolveRepetitionArea and returns that class's "|"-joined area names. GetRepetitionArea
 * returns a template's RTF as a string. LoadRepetitionArea loads the RTF into a ServerTextControl
 * and adds the time spent to the caller's running time span. Both pass the TextRepetitionAreaItem
 * by ref to LoadRepetitionAreaTemplate, which can fill or replace it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public class DocumentSearchAndLoadRepetitionArea
    {
        public DocumentSearchAndLoadRepetitionArea(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess, IIdentityService identityService, ISysCodesService sysCodesService)
        {
            DocDataAccess = documentsDataAccess;
            _sysCodesService = sysCodesService;
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            // The resolver receives the same data access object as DocDataAccess, so searching and
            // resolving read from one source.
            _documentResolveRepetitionArea = new DocumentResolveRepetitionArea(checkSubstitutionFieldSyntax, DocDataAccess, identityService, sysCodesService);
        }
        public DocumentsDataAccess DocDataAccess;
        private readonly DocumentResolveRepetitionArea _documentResolveRepetitionArea;
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;
        private readonly ISysCodesService _sysCodesService;


        /// <summary>
        /// Get RepetitionArea
        /// </summary>
        /// <param name="Client"></param>
        /// <param name="Dx"></param>
        /// <param name="textRepetitionAreaItem"></param>
        /// <param name="repititionAreaDescription"></param>
        /// <param name="textControlTimeSpan"> </param>
        /// <returns></returns>
        public string GetRepetitionArea(IClientCommunicationService Client, ServerTextControl Dx, ref TextRepetitionAreaItem textRepetitionAreaItem, string repititionAreaDescription, ref TimeSpan textControlTimeSpan)
        {
            var stopwatch = new Stopwatch();
            DocumentShowMessages.DocGenMessageAll(Client, "Load repetition area document Begin: " + "(Repetition area:" + Thread.CurrentThread.Name + ")");
            // The description is trimmed before lookup, whereas LoadRepetitionArea passes it as
            // given.
            string rtfString = DocDataAccess.LoadRepetitionAreaTemplate(repititionAreaDescription.Trim(), ref textRepetitionAreaItem);
            DocumentShowMessages.DocGenMessageAll(Client, "Load repetition area document End: " + "(Repetition area:" + Thread.CurrentThread.Name + ")");
            textControlTimeSpan = textControlTimeSpan.Add(stopwatch.Elapsed);
            return rtfString;
        }

        public void LoadRepetitionArea(IClientCommunicationService Client, ServerTextControl Tx, DocumentsDataAccess docDataAccess, ref TextRepetitionAreaItem textRepetitionAreaItem, string repititionAreaDescription, ref TimeSpan textControlTimeSpan)
        {
            var stopwatch = new Stopwatch();
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Loading repetition area Begin: " + "(Repetition area:" + Thread.CurrentThread.Name + ")", DocumentGeneratorOfDetailMessagesEnums.OfDetails.DocumentGeneratorMessages);
            // This method reads through the docDataAccess argument, not through DocDataAccess.
            string rtfString = docDataAccess.LoadRepetitionAreaTemplate(repititionAreaDescription, ref textRepetitionAreaItem);
            // ValidateFormat makes Tx.Load check the RTF it receives.
            var lsLoadSetings = new LoadSettings
            {
                ValidateFormat = true
            };
            // Only Tx.Load is timed; the template load above is not included in the measured span.
            stopwatch.Start();
            Tx.Load(rtfString, StringStreamType.RichTextFormat, lsLoadSetings);
            stopwatch.Stop();
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Loading repetition area Begin: " + "(Repetition area:" + Thread.CurrentThread.Name + ")", DocumentGeneratorOfDetailMessagesEnums.OfDetails.DocumentGeneratorMessages);
            // Adds to the caller's accumulated text-control time rather than replacing it.
            textControlTimeSpan = textControlTimeSpan.Add(stopwatch.Elapsed);
        }


        /// <summary>
        /// Search area in <paramref name="Tx"/> for a <see cref="RepetitionArea"/>..
        /// </summary>
        /// <param name="Client"></param>
        /// <param name="Tx">The <see cref="ServerTextControl"/> with the searching text.</param>
        /// <param name="proposal">proposal with description</param>
        /// <param name="templateSetItem"></param>
        /// <param name="textModulItem"></param>
        /// <param name="entryPointConfigItem"></param>
        /// <param name="headerFooter"></param>
        /// <param name="sFormatString"></param>
        /// <param name="bPricePostFix"></param>
        /// <param name="firstLanguage"></param>
        /// <param name="secondLangauge"></param>
        /// <param name="sysCodes"> </param>
        /// <param name="repetitionAreaList"> </param>
        /// <param name="cultureProfile"></param>
        /// <param name="documentConfigurationDictionariesList"> </param>
        /// <param name="textControlTimeSpan"> </param>
        /// <param name="documentGeneratorTaskControlData">cancellation property.</param>
        public string SearchRepetitionArea(IClientCommunicationService Client, ServerTextControl Tx, Proposal proposal, DocumentSetTreeListHelperClass templateSetItem, TextModulItem textModulItem, ConfigurationItem entryPointConfigItem, HeaderFooter headerFooter, string sFormatString, bool bPricePostFix, string firstLanguage, string secondLangauge, SysCodes sysCodes, Dictionary<string, byte[]> repetitionAreaList, string cultureProfile, DocumentConfigurationDictionariesList documentConfigurationDictionariesList, ref TimeSpan textControlTimeSpan, DocumentGeneratorTaskControlData documentGeneratorTaskControlData = null)
        {
            var listOfRepetitionAreas = new List<TextField>();
            TextFieldCollection textFieldCollection = null;
            // With a headerFooter, only the header or footer of its Type in the section at index
            // Sections.Count is searched. Otherwise the document's main text fields are searched.
            if (headerFooter != null)
                //wenn header footer dann switschen das ist dann eine Section in einem HeaderFooter
                textFieldCollection = Tx.Sections[Tx.Sections.Count].HeadersAndFooters.GetItem(headerFooter.Type).TextFields;
            else
                textFieldCollection = Tx.TextFields;

            // A null collection leaves the list empty; the resolver is still called and then
            // returns an empty string.
            if (textFieldCollection != null)
                // collect text repetition area fields 
                foreach (TextField textFieldSection in textFieldCollection)
                {
                    // Character 160 is the non-breaking space that marks a repetition-area field.
                    // Empty texts are excluded first, so indexing [0] cannot fail. Fields keep
                    // collection order, which is the order in which their areas are started.
                    if (textFieldSection != null)
                        if ((textFieldSection.Text != "") && (textFieldSection.Text[0] == 160))
                            listOfRepetitionAreas.Add(textFieldSection);
                }

            // The resolver strips the marker character from each field's text before using it as
            // the area description.
            return _documentResolveRepetitionArea.SolveAllRepetitionAreasInThisTemplate(Client, Tx, proposal, entryPointConfigItem, templateSetItem, sFormatString, bPricePostFix, firstLanguage,
                secondLangauge, listOfRepetitionAreas, sysCodes, repetitionAreaList, cultureProfile, headerFooter, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData);

        }

        public ObservableCollection<TextMessage> TextControlMessages { get; set; }
    }
}
