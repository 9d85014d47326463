/*
 * Contract for generating a whole document set for a proposal with TX Text Control, and for
 * exposing the messages the text control raised while doing so.
 */
#region using-directives

using System.Collections.ObjectModel;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

using TXTextControl;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts
{
    public interface IDocumentGenerateSet
    {
        /// <summary>
        /// Gets or sets a collection with messages of the TX TextControl
        /// </summary>
        ObservableCollection<TextMessage> TextControlMessages { get; set; }

        /// <summary>
        /// Takes a set header plus proposal, two languages, a culture profile and an output stream
        /// type; textControlTimeSpan is passed by ref so the implementation can change the caller's
        /// value.
        /// </summary>
        DocumentGeneratingResultClass GenerateSetDocument(DocumentSetTreeListHelperClass templateSetHeader, Proposal proposal, string firstLanguage, string secondLanguage, string cultureSetProfile, int documentBinaryStreamType, DocumentConfigurationDictionariesList documentConfigurationDictionariesList, ref System.TimeSpan textControlTimeSpan);
    }
}
