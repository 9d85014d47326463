/*
 * Replaces a project long-title field with the project's stored long title. The field is cleared
 * and removed from the collection, the caret is placed where the field started, and the project's
 * file data is loaded there in TX Text Control's internal Unicode format. The field disappears
 * even when there is no project or no file data, leaving nothing in its place. Messages mark begin
 * and end at low detail, and the time for removal and load is added to textControlTimeSpan.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using System.Diagnostics;
using TXTextControl;
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    internal class DocumentSubstituteProjectLongTitleField
    {
         public void InsertProjectLongTitle(IClientCommunicationService Client, 
                                            ServerTextControl tx, 
                                            TextField textField, 
                                            Project? project, 
                                            ref TextFieldCollection textFieldCollection, 
                                            ref TimeSpan textControlTimeSpan)
        {
            var gesamtTime = new Stopwatch();

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                                                 "SubstituteProjectLongTitleField  Begin: (" + System.Threading.Thread.CurrentThread?.Name + ")",
                                                                 DocumentGeneratorOfDetailMessagesEnums.OfDetails.Low);

            DocumentSetTextFieldColor.SetTextFieldColor(tx, textField, DocumentGeneratorProperties.ChangeFieldColor);

            // Insertion point just before the field, taken before the field is removed.
            int pos = textField.Start - 1;

            gesamtTime.Start();
            textField.Text = "";
            textFieldCollection.Remove(textField);
            tx.Selection.Length = 0;
            tx.Selection.Start = pos;

            // Asks for format validation of the stored data while it is loaded.
            var loadSettings = new LoadSettings { ValidateFormat = true };

            if ((project != null) && (project.FileData != null))
            {
                if (project?.FileData != null) tx.Selection.Load(project.FileData, BinaryStreamType.InternalUnicodeFormat, loadSettings);

            }
            gesamtTime.Stop();

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                                                 "SubstituteProjectLongTitleField  End: (" + System.Threading.Thread.CurrentThread?.Name + ")",
                                                                  DocumentGeneratorOfDetailMessagesEnums.OfDetails.Low);

            textControlTimeSpan = textControlTimeSpan.Add(gesamtTime.Elapsed);
        }
    }
}
