/*
 * Finds each ':'-field with the class's regex and replaces it, in the header/footer if one is
 * given, otherwise in the whole control, with the configuration value for the item. Editing
 * through the selection changes the text, so each search re-reads it. Page counters start fresh on
 * each call and are shared by every field of that call.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentSubstituteLongTextFields
    {
        /// <summary>
        /// Replaces the ':'-fields (a ':' and a letter up to the next blank) in the text of the header/footer,
        /// or else of the document, by their values for the given configuration item.
        /// </summary>
        public void SubstituteLongTextFields(IClientCommunicationService client, ServerTextControl tx, Proposal proposal, string formatString,
            TreeStructureItem<ConfigurationItem> configTreeItem, LangSetting languages, SysCodes sysCodes, HeaderFooter headerFooter,
            ref TimeSpan textControlTimeSpan)
        {
            TextPart part = headerFooter != null ? headerFooter : tx;
            var newPageCounter = 0;
            var newPageCounterWithCallSign = new Dictionary<string, int>();
            var match = _substitionFieldRegex.Match(part.Text);
            while (match.Success)
            {
                var next = match.Index + 1;
                // A match whose second character is not a letter is left in place, and the search
                // resumes one character after its start.
                if (char.IsLetter(match.Value, 1))
                {
                    var value = _documentSubstituteFieldsForRepetitionAreaTypeConfiguration.SubstituteConfigurationFields(client, match.Value, proposal,
                        configTreeItem, tx, null, null, headerFooter, formatString, false, languages.First, languages.Second, sysCodes, languages.Profile,
                        ref newPageCounter, ref newPageCounterWithCallSign, ref textControlTimeSpan, false) ?? string.Empty;
                    part.Selection.Start = match.Index;
                    part.Selection.Length = match.Length;
                    part.Selection.Text = value;
                    // Resuming after the inserted value keeps it from being rescanned. An empty
                    // value resumes at the same index of the shortened text.
                    next = match.Index + value.Length;
                }
                match = _substitionFieldRegex.Match(part.Text, next);
            }
        }
    }
}
