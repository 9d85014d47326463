/*
 * Builds marker strings for generated documents that stand for long texts. One kind of marker
 * points to a configuration component's ComponentID. The other points to a text element that
 * DocumentsDataAccess looks up from a catalog ID. The typed markers join key, text element type
 * and language with the ¤ separator and end with a period. The type must match the ShortText of a
 * TEXTBAUSTEINART system code. An unknown type makes SetCertainLongTextSign throw, but
 * SetLongTextPreserveSign only reports it as a warning.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public class DocumentCreateLongTextAbbreviation
{
    /// <summary>
    /// Marker prefixes: "&lt;*L*&gt;" starts component-based markers and "&lt;*T*&gt;" starts
    /// catalog-element markers. The ¤ separator sits between the parts of typed markers.
    /// </summary>
    private const string ltlfdkey = "<*L*>";
    private const string ltklfdkey = "<*T*>";
    private const string ltkeychar = "¤";
    private readonly DocumentsDataAccess _documentsDataAccess;

    public DocumentCreateLongTextAbbreviation(DocumentsDataAccess documentsDataAccess)
    {
        _documentsDataAccess = documentsDataAccess;
    }

    public string SetCertainLongTextSign(IClientCommunicationService client, TreeStructureItem<ConfigurationItem> configTreeItem, string field, TextRepetitionAreaItem textRepetitionAreaItem, string firstLanguage, string secondLanguage, SysCodes sysCodes)
    {
        // The first 10 characters of field are skipped, or 11 when it contains "LONGTEXT2["
        // (case-insensitive). The rest is the argument list.
        var index = 10;
        if (field.ToUpper().Contains("LONGTEXT2["))
        {
            index = 11;
        }
        var strLanguage = "";

        var strWor = field.Substring(index);

        var lttbart = "";
        // A comma splits the arguments into language and text element type. Without one, the whole
        // remainder is the type and firstLanguage is used.
        if (strWor.IndexOf(',') != -1)
        {
            while (field[index] != ',' || index >= field.Length)
            {
                strLanguage += field[index];

                index += 1;
            }

            lttbart = field.Substring(index + 1);
        }
        else
        {
            strLanguage = firstLanguage;
            lttbart = field.Substring(index);
        }
        // Drops the last character of the type, the closing bracket. For example, a remainder of
        // "2,DETAIL]" gives language "2" and type "DETAIL", so the result is "<*L*>" + ComponentID
        // + "¤DETAIL¤2.".
        lttbart = lttbart.Substring(0, (lttbart.Length - 1));

        // The ShortText comparison is case-sensitive. If no TEXTBAUSTEINART code matches, a client
        // message is sent and generation is aborted.
        if (sysCodes.FirstOrDefault(item => item.DataGroup == "TEXTBAUSTEINART" && item.ShortText == lttbart) == null)
        {
            string msg = $"ERROR in Methode SetCertainLongTextSign (TextElementType {lttbart} not exists in RepetitionArea {textRepetitionAreaItem.Description})";

            client.CreateDocumentGeneratorMessages(msg, DocumentGeneratorOfDetailMessagesEnums.OfDetails.TemplateProcessing);

            throw new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator.DocumentGeneratingException(msg);
        }

        return ltlfdkey + configTreeItem.Value.ComponentID.ToString() + ltkeychar + lttbart + ltkeychar + strLanguage + ".";
    }

    /// <summary>
    /// Returns "&lt;*L*&gt;" followed by the ComponentID, with no type or language. It returns an
    /// empty string when the tree item or its value is null.
    /// </summary>
    public string SetLongTextSign(TreeStructureItem<ConfigurationItem> configTreeItem, TextRepetitionAreaItem textRepetitionAreaItem, string firstLanguage, string secondLanguage)
    {
        var strRet = "";

        if (configTreeItem != null && configTreeItem.Value != null)
        {
            strRet = ltlfdkey + configTreeItem.Value.ComponentID.ToString();
        }

        return strRet;
    }

    public string SetLongTextPreserveSign(IClientCommunicationService client, string Argument, TextRepetitionAreaItem textRepetitionAreaItem,
                                                string firstLanguage, string secondLanguage, SysCodes sysCodes)
    {
        var lfdKey = "";

        var temp1 = Argument.IndexOf("[");

        //hinter "<*TL[" ist noch etwas angehängt bzw sind noch Parameter, wie Sprache usw. vorhanden
        var temp2 = Argument.IndexOf("]");

        // Takes the text between the first '[' and the first ']', for example "abc, detail, 2"
        // from "<*TL[abc, detail, 2]".
        string bdcap = Argument.Substring(temp1 + 1, (temp2 - (temp1 + 1)));

        var catId = "";
        var strTBSART = "";
        var strSpr = "";

        var endArray = bdcap.Split(",");
        int iCounter = 1;
        string endString = string.Empty;
        // Positional arguments are catalog ID, text element type and language. The first two are
        // trimmed and upper-cased, and any parts beyond the third are ignored.
        foreach (string s in endArray)
        {
            if (iCounter == 1)
            {
                catId = s.Trim().ToUpper();        // hier steht die ID in Leego
            }
            else if (iCounter == 2)
            {
                endString = s.Trim().ToUpper();        // hier steht TBSART (ZUSATZ, DETAIL, HAUPT)
                strTBSART = endString;
            }
            else if (iCounter == 3)
            {
                strSpr = s.Trim();        // hier steht Sprache (1, 2, 3)
            }
            iCounter += 1;
        }

        //Falls keine Sprache angegbeben Anhang_1 (falls vorhanden)
        if (strSpr == "")
        {
            strSpr = firstLanguage.Trim();
        }

        //TB-Art wurde nicht mitgegeben, dann aus TextrepetitionArea holen falls dort die ID vorhanden
        if (strTBSART == "")
        {
            // Convert.ToInt32 throws if Option4 is not numeric. The first TEXTBAUSTEINART code
            // whose Code equals Option4 supplies the type.
            foreach (SysCodeItem item in sysCodes)
            {
                if (!string.IsNullOrEmpty(textRepetitionAreaItem.Option4))
                {
                    if (item.DataGroup == "TEXTBAUSTEINART" && item.Code == Convert.ToInt32(textRepetitionAreaItem.Option4))
                    {
                        strTBSART = item.ShortText;
                        break;
                    }
                }
            }
        }

        // Unlike SetCertainLongTextSign, an unknown or still-empty type only produces a warning,
        // and the marker is still built.
        if (sysCodes.FirstOrDefault(item => item.DataGroup == "TEXTBAUSTEINART" && item.ShortText == strTBSART) == null)
        {
            string msg = $"WARNING in Methode SetLongTextPreserveSign (TextElementType {strTBSART} not exists in RepetitionArea {textRepetitionAreaItem.Description})";

            client.CreateDocumentGeneratorMessages(msg, DocumentGeneratorOfDetailMessagesEnums.OfDetails.TemplateProcessing);
        }

        //Falls keine Sprache angegbeben Anhang_1 (falls vorhanden)
        if (strSpr == "")
        {
            strSpr = firstLanguage;
        }

        //besorgen der TBElementid zur Catalog ID
        var retTBElementId = _documentsDataAccess.LoadElementForCatalogId(catId);

        // An empty element ID means the catalog ID was not found. A warning is sent and the method
        // returns an empty string instead of a marker.
        if (retTBElementId != string.Empty)
        {
            lfdKey = ltklfdkey + retTBElementId + ltkeychar + strTBSART + ltkeychar + strSpr + ".";
        }
        else
        {
            string msg = $"WARNING in Methode SetLongTextPreserveSign (CatalogID {catId} not exists in RepetitionArea {textRepetitionAreaItem.Description})";

            client.CreateDocumentGeneratorMessages(msg, DocumentGeneratorOfDetailMessagesEnums.OfDetails.TemplateProcessing);
        }

        return lfdKey;
    }
}
