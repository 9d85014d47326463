/*
 * Replaces a proposal long-title field with the long title stored as file data on the proposal. A
 * null field returns at once, with nothing changed or timed. Otherwise the field is cleared and
 * removed, the caret is set just before its former start, and the data is loaded there with format
 * validation. With no proposal or no file data the field is still removed and nothing is inserted.
 * Only the removal and the load are timed into textControlTimeSpan.
 */
using System;
using System.Diagnostics;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    internal class DocumentSubstituteProposalLongTitleField
    {
        public void InsertProposalLongTitle(ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService Client, ServerTextControl tx, TextField textField, Proposal proposal, ref TextFieldCollection textFieldCollection, ref TimeSpan textControlTimeSpan)
        {

            if (textField == null)
            {
                return;
            }

            var gesamtTime = new Stopwatch();
            
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                                                 "SubstituteProposalLongTitleField  Begin: (" + System.Threading.Thread.CurrentThread?.Name + ")",
                                                                  DocumentGeneratorOfDetailMessagesEnums.OfDetails.Low);


            DocumentSetTextFieldColor.SetTextFieldColor(tx, textField, DocumentGeneratorProperties.ChangeFieldColor);

            // Taken before the field is removed so the caret can be put where the field began.
            int pos = textField.Start - 1;
            
            gesamtTime.Start();
            textField.Text = "";
            textFieldCollection.Remove(textField);
            tx.Selection.Length = 0;
            tx.Selection.Start = pos;

            var loadSettings = new LoadSettings { ValidateFormat = true };

            if (proposal?.FileData != null)
            {
                if(proposal?.FileData != null)tx.Selection.Load(proposal.FileData, BinaryStreamType.InternalUnicodeFormat, loadSettings);

            }
            gesamtTime.Stop();
            
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                                                 "SubstituteProposalLongTitleField  End: (" + System.Threading.Thread.CurrentThread?.Name + ")",
                                                                  DocumentGeneratorOfDetailMessagesEnums.OfDetails.Low);

            textControlTimeSpan = textControlTimeSpan.Add(gesamtTime.Elapsed);
        }

    }
}
