using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
#region
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using TXTextControl;
using System.Data.Common;
#endregion


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// Resolves placeholders of the table-of-contents repetition area for one document entry of a
    /// set.
    /// </summary>
    public class DocumentSubStituteFieldsForRepetitionAreaType_TableOfContent
    {
        public DocumentsDataAccess DocumentsDataAccess{ get; set; }
        /// <summary>
        /// Schlüsselzeichen von Platzhaltern, die durch den Generator ausgewertet werden
        /// (Dieses Zeichen muss im Word-Original eingetragen werden)
        /// </summary>
        private const string Keychar = "<*D*>";
        /// <summary>
        /// Für Seitenreferenzen wir jetzt der Ziel Seitenzahl durch die start und stop String eingegrenzt
        /// Ziel ist, dass anschließend nicht die Kopf- und Fuß- Seitenzahlen ersetzt werden
        /// </summary>
        private const string Targetpagestart = "<|*TP*>";
        private const string Targetpageend = "<*TP*|>";

        private readonly DocumentCreateLongTextAbbreviation _documentCreateLongTextAbbreviation;
        private readonly DocumentSubstitutePreserveLongTextTemplateField _documentSubstitutePreserveLongTextTemplateField;

        /// <summary>
        /// Both helpers share the given data access object.
        /// </summary>
        public DocumentSubStituteFieldsForRepetitionAreaType_TableOfContent(DocumentsDataAccess documentsDataAccess)
        {
            DocumentsDataAccess = documentsDataAccess;
            _documentCreateLongTextAbbreviation = new DocumentCreateLongTextAbbreviation(documentsDataAccess);
            _documentSubstitutePreserveLongTextTemplateField = new DocumentSubstitutePreserveLongTextTemplateField(documentsDataAccess);
        }

        /// <summary>
        /// Finds the right value in the LWBtextrepfields List and returns the right value
        /// if the string was found in the Database
        /// </summary>
        public string SubstituteTableOfContentFields(IClientCommunicationService client, string field, ServerTextControl tx, TextRepetitionAreaItem textRepetitionAreaItem,
            DocumentSetTreeListHelperClass templateSetItem, DocumentSetTreeListHelperClass currentTemplateSetDocument, string formatString, string firstLanguage,
            string secondLanguage, SysCodes sysCodes)
        {
            // Null or empty results become "", so an unresolved placeholder is removed rather than
            // left in the text.
            string replaceString = SolveField(client, field, tx, textRepetitionAreaItem, templateSetItem, currentTemplateSetDocument, formatString, firstLanguage, secondLanguage, sysCodes);
            if (string.IsNullOrEmpty(replaceString))
            {
                return "";
            }
            // Escape sequences are turned into plain characters before they reach TX Text Control,
            // which otherwise inserts line breaks or blanks into them.
            if (DocumentHelperClass.ContainsUnicodeCharacter(replaceString)) //TX Text Control krabbelt aud den unicode Escape-Sequenzen herum und fügt da Zeilenumbrüche oder Blanks ein!
            {
                replaceString = DocumentHelperClass.UniCodeToPlain(replaceString, false);
            }
            return replaceString;
        }

        /// <summary>
        /// zentrale Verwaltung für die Anfragen auf die Datenbank von den Tabellen im Tabellenknoten
        /// sowie ein paar der Globals die sich auch aus der internen Tabelle lösen
        /// </summary>
        private string SolveField(IClientCommunicationService client, string field, ServerTextControl tx, TextRepetitionAreaItem wdh,
            DocumentSetTreeListHelperClass set, DocumentSetTreeListHelperClass entry, string formatString, string firstLanguage, string secondLanguage, SysCodes sysCodes)
        {
            // Each case returns null or "" when its source object is missing, and the caller maps
            // both to "".
            switch (field.ToUpper())
            {
                case ":TEMPLATESETHEADERITEM.NAME":
                    if (set == null) { return null; }
                    return set.Name;
                case ":TEXTMODULITEM.COUNTER":
                    if (entry == null) { return null; }
                    return entry.Counter.ToString();
                case ":TEXTMODULITEM.NUMBER":
                    if (entry == null) { return null; }
                    return entry.Number.ToString();
                case ":TEXTMODULITEM.DESCRIPTION":
                    if (entry?.Descriptions == null || !entry.Descriptions.Any()) { return ""; }
                    // The lookup order is first language, then the "*" entry, then second
                    // language. An empty string comes back when none of them match.
                    var tempSetDescriptionHelperClass = entry.Descriptions.FirstOrDefault(x => x.Language == firstLanguage) ??
                                                        entry.Descriptions.FirstOrDefault(x => x.Language == "*") ??
                                                        entry.Descriptions.FirstOrDefault(x => x.Language == secondLanguage);
                    return tempSetDescriptionHelperClass?.Remark ?? "";
                case ":TEXTMODULITEM.DESCRIPTION2":
                    if (entry?.Descriptions == null || !entry.Descriptions.Any()) { return ""; }
                    // Unlike DESCRIPTION, this tries only the second language and "*", and it
                    // returns null when neither matches. The caller turns that null into "".
                    var tempSetDescriptionHelperClass2 = entry.Descriptions.FirstOrDefault(x => x.Language == secondLanguage) ??
                                                        entry.Descriptions.FirstOrDefault(x => x.Language == "*");

                    return tempSetDescriptionHelperClass2?.Remark;
                case ":TEXTMODULITEM.NAME":
                    if (entry == null) { return null; }
                    TextModulItem textModulItem = entry.TextModulItem;
                    if (textModulItem == null) { return null; }
                    return textModulItem.Description;
                // Returns the generator key character literally, so it stays in the output for
                // later evaluation.
                case ":CRUNCH":
                    return Keychar;
                // POSITION returns the same Number as NUMBER.
                case ":TEXTMODULITEM.POSITION":
                    if (entry == null) { return null; }
                    return entry.Number.ToString();
            }
            // Contains is case-sensitive while the switch compared the upper-cased field, so these
            // prefixes only match when written in capitals. ":LONGTEXTPRESERVE2[" is taken by this
            // first branch, because it does not contain ":LONGTEXTPRESERVE[" and so falls through
            // to its own branch.
            if (field.Contains(":LONGTEXTPRESERVE["))
            {
                return _documentCreateLongTextAbbreviation.SetLongTextPreserveSign(client, field.Trim(), wdh, firstLanguage, secondLanguage, sysCodes);
            }
            if (field.Contains(":TEXTPRESERVE["))
            {
                TimeSpan spp = TimeSpan.Zero;
                return _documentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client, null, field.Trim(), wdh, firstLanguage, secondLanguage, sysCodes, ref spp);
            }
            if (field.Contains(":LONGTEXTPRESERVE2["))
            {
                return _documentCreateLongTextAbbreviation.SetLongTextPreserveSign(client, field.Trim(), wdh, secondLanguage, secondLanguage, sysCodes);
            }
            if (field.Contains(":TEXTPRESERVE2["))
            {
                TimeSpan spp = TimeSpan.Zero;
                return _documentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client, null, field.Trim(), wdh, secondLanguage, secondLanguage, sysCodes, ref spp);
            }
            // Checked after the preserve fields and after the fixed names in the switch, so a
            // field matching several patterns takes the first branch that matches.
            if (field.Contains(":PAGEREFERENCE["))  //in ersetzung dieser Felder wirkt sich ggf die Inhaltstabelle aus, dann könnten nun auch hier die Werte falsch sein
            {
                if (!field.Contains("]")) { return string.Empty; }

                // The inner reference starts after the 15-character prefix ":PAGEREFERENCE[", so
                // this assumes the field begins with that prefix; for ":PAGEREFERENCE[Intro]" it
                // yields "Intro". A leading space or text before the prefix would shift the cut.
                string strPageRef = field.Substring(15, field.IndexOf(']') - 15);
                string strPageRef2 = strPageRef;
                //falls das innere des Platzhalters nicht zulässig war, zB ein Name eines Sonderfeldes
                if (!string.IsNullOrEmpty(strPageRef2) && strPageRef.Trim().Substring(0, 1) == ":") //dann erneut versuchen nach Namensobjekten zu prüfen
                {
                    strPageRef2 = SubstituteTableOfContentFields(client, strPageRef, tx, wdh, set, entry, formatString, firstLanguage, secondLanguage, sysCodes);
                }
                if (!string.IsNullOrEmpty(strPageRef2))
                {
                    // The markers enclose only the target page number, so a later page-number
                    // replacement can find it without touching header and footer page numbers.
                    return Targetpagestart + strPageRef2 + Targetpageend;
                }
                return string.Empty;
            }
            return "";
        }
    }
}
