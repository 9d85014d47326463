/*
 * Builds the final server-side document from a TX Text Control template by replacing
 * repetition-area placeholders with stored content and saving the result as bytes. A placeholder
 * is a text field whose text begins with a non-breaking space (U+00A0). It is identified by its
 * selected text plus "_" and its index among the placeholders. It is replaced only when that name
 * appears in the pipe-separated name list and RepetitionAreaList holds bytes under it; otherwise
 * it is removed. RepetitionAreaList is read and then cleared here, so callers must fill it before
 * each call. Time spent inserting, removing and saving is added to the caller's TimeSpan.
 */
using TXTextControl;
using System.Diagnostics;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// Documentgenerator
/// </summary>
public class DocumentBuilder : IDocumentBuilder
{
    // Communication
    private readonly IClientCommunicationService _client;

    // list of repetitionarea templates (Word Text control), one list for each each template (because of the doc generation to different files in parallel project builder)
    public Dictionary<string, byte[]> RepetitionAreaList { get; }

    public DocumentSubstituteFields DocSubstituteFields { get; }

    public DocumentBuilder(IClientCommunicationService client, ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess)
    {
        _client = client;
        RepetitionAreaList = new Dictionary<string, byte[]>();
        DocSubstituteFields = new DocumentSubstituteFields(checkSubstitutionFieldSyntax, documentsDataAccess);
    }

    #region private Methodes


    #region Server

    /// <summary>
    /// Read template text control file and substitute field on the server level
    /// </summary>
    /// <param name="tx"></param>
    /// <param name="headerFooter"></param>
    /// <param name="whbNameList">names of files found in template</param>
    /// <param name="ofDetailShowDocmentGeneratorMessages">1: time marker Textcontrol, 2: time marker, 4: User, 8: virtuell Doc, 16: Debug</param>
    /// <param name="textControlTimeSpan"></param>
    public byte[] GenerateServerDocument(ServerTextControl tx, HeaderFooter? headerFooter, string whbNameList, int ofDetailShowDocmentGeneratorMessages, ref TimeSpan textControlTimeSpan)
    {
        // One stopwatch times the repetition-area inserts and removals and then the save. Start
        // and Stop accumulate, so its Elapsed is their total.
        Stopwatch sw = new();
        DocumentShowMessages.DocGenMessageCallingMethods(_client, "GenerateServerDocument Begin: (Template:" + System.Threading.Thread.CurrentThread.Name + ")");
        // Polls every 50 ms, logging an error each round, until the control reports it was
        // created. There is no timeout.
        while (!(tx.IsCreated))
        {
            DocumentShowMessages.DocGenMessageError(_client, "(GenerateServerDocument) Text Control was not created correctly (Template:" + System.Threading.Thread.CurrentThread.Name + ")");
            System.Threading.Thread.Sleep(50);
        }

        DocumentShowMessages.DocGenMessageAll(_client, "Delete RepetitionAreas Begin:");

        // Loop through all substitution fields
        List<TextField> Fields = new List<TextField>();
        TextFieldCollection? fieldCollection;
        // With a header or footer, its fields are scanned and it is activated so that the
        // selection work below targets it. It is deactivated again before returning.
        if (headerFooter is not null)
        {
            fieldCollection = headerFooter.TextFields;
            headerFooter.Activate();
        }
        else
        {
            fieldCollection = tx.TextFields;
        }

        if (fieldCollection is not null)
        {
            foreach (TextField field in fieldCollection)
            {
                // check if it's a repetition area and add to list
                int? hexCoding = field?.Text.FirstOrDefault();
                if (hexCoding == 160)
                {
                    Fields.Add(field);
                }
            }
        }

        // Each entry must have the form text_index to match a placeholder. For example, "Parts_2"
        // matches the third placeholder when its selected text is "Parts".
        string[] whbName = whbNameList.Split('|');
        SubstituteRepetitionAreaField(tx, headerFooter, Fields, '\u00A0', whbName, sw);

        DocumentShowMessages.DocGenMessageAll(_client, "Delete RepetitionAreas End:");

        DocumentShowMessages.DocGenMessageAll(_client, "Copy to one document Begin:");
        DocumentShowMessages.DocGenMessageAll(_client, "Document pages: " + tx.Pages);
        // Stored areas are dropped after use, so the next call starts with an empty map.
        RepetitionAreaList.Clear();

        DocumentShowMessages.DocGenMessageAll(_client, "Copy to one document End:");

        DocumentShowMessages.DocGenMessageAll(_client, "Save TextControl Begin:");

        if (tx.Tables is not null)
        {
            tx.Tables.GridLines = true;
        }

        DocumentShowMessages.DocGenMessageAll(_client, "TextControl Save im Thread" + System.Threading.Thread.CurrentThread.Name);
        while (!(tx.IsCreated))
        {
            DocumentShowMessages.DocGenMessageError(_client, "(GenerateServerDocument Tx.Save) Text Control was not created correctly (Template:" + System.Threading.Thread.CurrentThread.Name + ")");
            System.Threading.Thread.Sleep(50);
        }

        sw.Start();
        // Saves in TX Text Control's internal Unicode format, the same format used when loading
        // the stored repetition areas.
        tx.Save(out byte[] contentByte, BinaryStreamType.InternalUnicodeFormat);
        sw.Stop();
        DocumentShowMessages.DocGenMessageAll(_client, "Document size: " + contentByte?.Length);

        DocumentShowMessages.DocGenMessageAll(_client, "Save TextControl End:");

        DocumentShowMessages.DocGenMessageCallingMethods(_client, "GenerateServerDocument End: (Template:" + System.Threading.Thread.CurrentThread.Name + ")");


        // Adds the total time for inserts, removals and the save to the caller's running time.
        textControlTimeSpan = textControlTimeSpan.Add(sw.Elapsed);

        if (headerFooter is not null)
        {
            headerFooter.Deactivate();
        }

        return contentByte;
    }

    /// <summary>
    /// Writes repetition areas into document.
    /// If repetition area doesn't exisit in template, it will be deleted normaly.
    /// </summary>
    /// <param name="tx">Textcontrol</param>
    /// <param name="headerFooter">header or footer</param>
    /// <param name="list">list of all repetition areas within the document (including deleted ones)</param>
    /// <param name="repetitionAreaCharacter">Defines start charakter of the repetition area</param>
    /// <param name="whbName">File name of repetition area</param>
    /// <param name="stopwatch">(StopWatch) Takes the time for inserting and deleting repetition areas in textcontrol document</param>
    private void SubstituteRepetitionAreaField(ServerTextControl tx, HeaderFooter? headerFooter, List<TextField> list, char repetitionAreaCharacter, string[] whbName, Stopwatch stopwatch)
    {
        headerFooter?.Activate();

        // i is the index in the filtered placeholder list, not in the document's field collection.
        // It forms part of the name matched against whbName.
        for (int i = 0; i <= list.Count - 1; i++)
        {
            TextField field = list[i];

            if (field != null && field.Text[0] == repetitionAreaCharacter)
            {
                // Making the field deletable and read-only lets it be removed below whether or not
                // a replacement is found.
                field.Deleteable = true;
                field.Editable = false;

                // Set the selection
                int fieldStartWithoutHidden = field.Start;
                int fieldEndWithoutHidden = field.Start + field.Length;

                if (headerFooter is not null)
                {
                    headerFooter.Selection.Start = fieldStartWithoutHidden;
                    // Selects the field text minus its last character, so a field of length 6
                    // selects 5 characters. This text plus "_" and i becomes the placeholder's
                    // name.
                    headerFooter.Selection.Length = fieldEndWithoutHidden - fieldStartWithoutHidden - 1;
                }
                else
                {
                    tx.Selection.Length = 0;
                    tx.Selection.Start = fieldStartWithoutHidden;
                    tx.Selection.Length = fieldEndWithoutHidden - fieldStartWithoutHidden - 1;
                }

                string whb = headerFooter is not null ? headerFooter.Selection.Text + "_" + i : tx.Selection.Text + "_" + i;
                bool found = false;

                foreach (string wrb in whbName)
                {
                    if (!whb.Equals(wrb))
                    {
                        continue;
                    }

                    // Dictionary keys are unique, so this yields at most one entry. If nothing is
                    // stored, the loop stops with found false and the placeholder is removed
                    // below.
                    List<byte[]> echList = RepetitionAreaList
                        .Where(entry => entry.Key == wrb)
                        .Select(entry => entry.Value)
                        .ToList();

                    if (!echList.Any())
                    {
                        break;
                    }

                    byte[] firstEch = echList.First();

                    found = true;
                    stopwatch.Start();
                    // Captured before the field is removed; the stored content is then loaded at
                    // this position with an empty selection.
                    int start = field.Start - 1;
                    if (headerFooter is not null)
                    {
                        headerFooter.TextFields.Remove(field);
                    }
                    else
                    {
                        tx.TextFields.Remove(field, false);
                    }
                    LoadSettings settings = new LoadSettings
                    {
                        ValidateFormat = true,
                        AddParagraph = false,
                        LoadSubTextParts = true,
                        DocumentPartName = ""
                    };
                    if (headerFooter is not null)
                    {
                        DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteRepetitionAreaField: LoadRepitionAreaInMainDocument " + whb + " in header/footer Begin:");
                        headerFooter.Selection.Length = 0;
                        headerFooter.Selection.Start = start;
                        LoadRepitionAreaInMainDocument(tx, headerFooter.Selection, firstEch, settings, whb);
                        DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteRepetitionAreaField: LoadRepitionAreaInMainDocument " + whb + " in header/footer End:");
                    }
                    else
                    {
                        DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteRepetitionAreaField: LoadRepitionAreaInMainDocument " + whb + " in the main document Begin:");
                        tx.Selection.Length = 0;
                        tx.Selection.Start = start;
                        LoadRepitionAreaInMainDocument(tx, tx.Selection, firstEch, settings, whb);
                        DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteRepetitionAreaField: LoadRepitionAreaInMainDocument " + whb + " in the main document End:");
                    }

                    stopwatch.Stop();

                    // Only the first matching name is used; duplicates in whbName are ignored.
                    break;
                }

                // Placeholders with no matching name, or with no stored bytes, are removed here,
                // so no collected placeholder stays in the document.
                if (!found)
                {
                    stopwatch.Start();
                    if (headerFooter is not null)
                    {
                        headerFooter.TextFields.Remove(field);
                    }
                    else
                    {
                        tx.TextFields.Remove(field);
                    }
                    stopwatch.Stop();
                }
            }
        }

        headerFooter?.Deactivate();
    }

    private void LoadRepitionAreaInMainDocument(ServerTextControl tx, Selection selection, byte[] repByte, LoadSettings loadSettings, String whb)
    {
        try
        {
            // Null content leaves the position empty, because the caller has already removed the
            // placeholder.
            if (repByte == null)
            {
                return;
            }
            // Looks up the table cell at the current input position before loading. Afterwards, if
            // there was one, the cursor moves to the cell's end and Clear runs when the selection
            // there is empty.
            TableCell? cell = tx?.Tables?.GetItem()?.Cells?.GetItem();
            selection.Load(repByte, BinaryStreamType.InternalUnicodeFormat, loadSettings);
            if (cell is not null)
            {
                tx.Selection.Length = 0;
                tx.Selection.Start = (cell.Start - 1) + cell.Length;
                if (tx.Selection.Length == 0)
                {
                    tx.Clear();
                }
            }
            DocumentShowMessages.DocGenMessageUserGenerate(_client, "SubstituteRepetitionAreaField: Inserted RepetitionArea " + whb + " in the main document");
        }
        catch (Exception e)
        {
            // Failures are reported to the client and not rethrown, so generation continues with
            // the placeholder already removed.
            string errorMessage = string.Format("ERROR in Methode SubstituteConfigurationFields (Inserting the RepetitionArea {0} fails)" +
                                                Environment.NewLine + e.Message, whb);
            DocumentShowMessages.DocGenMessageUserGenerate(_client, errorMessage);
        }
    }
    #endregion

    #endregion
}
