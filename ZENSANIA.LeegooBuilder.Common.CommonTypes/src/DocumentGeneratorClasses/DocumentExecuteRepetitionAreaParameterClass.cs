/*
 * Groups in one object the inputs for running a repetition area of a proposal document. These are
 * the client service, proposal, template set item, a ServerTextControl, header/footer, two
 * languages, system codes, a culture profile and the configuration dictionaries. The class has no
 * behavior, and every property is a plain settable value that starts at its type default.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using TXTextControl;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using  ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentExecuteRepetitionAreaParameterClass
    {
        public IClientCommunicationService Client { get; set; }
        public Proposal Proposal { get; set; }
        public DocumentSetTreeListHelperClass TemplateSetItem { get; set; }
        public ServerTextControl Tx { get; set; }
        public string RepititionAreaDescription { get; set; }
        public HeaderFooter HeaderFooter { get; set; }
        public string SFormatString { get; set; }
        public bool BPricePostFix { get; set; }
        public string FirstLanguage { get; set; }
        public string SecondLanguage { get; set; }
        public SysCodes SysCodes { get; set; }
        /// <summary>
        /// Raw byte content per repetition area, keyed by string; reading a missing key through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, byte[]> RepetitionAreaList { get; set; }
        public string CultureProfile { get; set; }
        public DocumentConfigurationDictionariesList DocumentConfigurationDictionariesList { get; set; }
        public String Num { get; set; }
    }
}
