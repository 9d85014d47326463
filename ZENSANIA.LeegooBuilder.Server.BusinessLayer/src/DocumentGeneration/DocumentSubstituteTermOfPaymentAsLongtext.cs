/*
 * Replaces a template text field with the stored longtext of one element. The id string is parsed
 * as a Guid and the element is loaded. Then the element's documents are loaded for the given
 * language and text element type. When at least one exists, the field is emptied and removed, and
 * the first document's file data is loaded at the field's former position. Start and end messages
 * surround the work. The time spent clearing the field is added to the caller's running
 * text-control time span.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

internal class DocumentSubstituteTermOfPaymentAsLongtext
{
    private readonly DocumentsDataAccess _documentsDataAccess;

    public DocumentSubstituteTermOfPaymentAsLongtext(DocumentsDataAccess documentsDataAccess)
    {
        _documentsDataAccess = documentsDataAccess;
    }

    public void InsertTermOfPaymentAsLongtext(IClientCommunicationService client,
        string strStammbaseid, int textElementType, ServerTextControl tx, TextField textField,
        ref TextFieldCollection textFieldCollection, string language, ref TimeSpan textControlTimeSpan)
    {
        // Only the clearing and removal of the field are timed. On any path that loads nothing,
        // zero is added at the end.
        var tsInternalTotalStopWatch = new Stopwatch();

        DocumentSetTextFieldColor.SetTextFieldColor(tx, textField, DocumentGeneratorProperties.ChangeFieldColor);
        // This is read before the field is removed, because the field's position is needed after
        // removal. The minus one gives the selection index where the longtext is inserted.
        var selectionStart = textField.Start - 1;


        DocumentShowMessages.DocGenMessageRepetitionArea(client,
            "InsertTermOfPaymentAsLongtext  Begin: (" + Thread.CurrentThread?.Name + ")");

        // new Guid throws a FormatException when the string is not a valid Guid. In that case
        // nothing is written and no end message is sent.
        var elementIdGuid = new Guid(strStammbaseid);
        var element = DataRepository.Repository<IElementsRepository>(_documentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadByInternalElementID(elementIdGuid, null);
        // When no element is found, the field is left untouched, but the end message and the time
        // update still run.
        if (element != null)
        {
            DocumentShowMessages.DocGenMessageAll(client,
                "LoadTermOfPaymentAsLongtext  Begin: " + Thread.CurrentThread?.Name);

            var elementDocuments = DataRepository.Repository<IElementDocumentsRepository>(_documentsDataAccess.IdentityService.ToCoreStartupInfo()).Load(element.InternalElementID, language,
                textElementType);

            DocumentShowMessages.DocGenMessageAll(client,
                "LoadTermOfPaymentAsLongtext  End: " + Thread.CurrentThread?.Name);

            if (elementDocuments != null && elementDocuments.Count > 0)
            {
                // Only the first document is used, even when several match the language and type.
                var elementDocumentItem = elementDocuments.First();
                if (elementDocumentItem != null)
                {
                    
                     
                    tsInternalTotalStopWatch.Start();
                    
                    textField.Text = ""; //delete text in a textfield; deleting it in the textfield collection does not delete the text in it!
                    textFieldCollection.Remove(textField);
                    tsInternalTotalStopWatch.Stop();
                    // Collapsing the selection to zero length at the saved position makes the load
                    // insert the longtext rather than overwrite other text.
                    tx.Selection.Length = 0;
                    tx.Selection.Start = selectionStart;
                    var loadSettings = new LoadSettings {ValidateFormat = true};
                    
                    _documentsDataAccess.LoadLongTextAndDeleteLastCF(tx, elementDocumentItem.FileData,
                        "TermOfPaymentLongtext Element: " + element.ElementID,
                        string.Empty, null, ref textControlTimeSpan);
                }
            }
        }

        DocumentShowMessages.DocGenMessageRepetitionArea(client,
            "InsertTermOfPaymentAsLongtext  End: (" + Thread.CurrentThread?.Name + ")");

        textControlTimeSpan = textControlTimeSpan.Add(tsInternalTotalStopWatch.Elapsed);
    }
}
