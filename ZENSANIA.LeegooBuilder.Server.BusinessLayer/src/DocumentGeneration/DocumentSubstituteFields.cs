/*
 * Rewrites one repetition area line by copying plain characters and replacing each ':'-field with
 * a computed value. The three type-specific helpers are created once in the constructor and shared
 * by every call. The area's Type picks the helper. For any other type, or type 1 without global
 * attributes, the field is dropped and an empty string takes its place. Page counters and the
 * timing value are passed by ref, so the helpers can update them across lines.
 */
using System.Text;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// Substitutes the fields of one repetition area line. A field starts with ':' and a letter and ends at
/// ';', '\', a blank or '-' (inside '(' or '[' at the matching closer); its value comes from the
/// repetition area's type: 2 configuration item, 3 table of contents, 1 global attributes of the item.
/// </summary>
public class DocumentSubstituteFields
{
    private readonly DocumentSubstituteFieldsForRepetitionAreaType_Configuration _configurationFields;
    private readonly DocumentSubStituteFieldsForRepetitionAreaType_TableOfContent _tableOfContentFields;
    private readonly DocumentSubstituteFieldsForRepetitionAreaType_Attribute _attributeFields;

    public DocumentSubstituteFields(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess)
    {
        _configurationFields = new DocumentSubstituteFieldsForRepetitionAreaType_Configuration(checkSubstitutionFieldSyntax, documentsDataAccess);
        _tableOfContentFields = new DocumentSubStituteFieldsForRepetitionAreaType_TableOfContent(documentsDataAccess);
        _attributeFields = new DocumentSubstituteFieldsForRepetitionAreaType_Attribute(documentsDataAccess);
    }

    public string FindSubstituteField(IClientCommunicationService client, IIdentityService identityService, ServerTextControl tx, Proposal proposal,
        TextRepetitionAreaItem textRepetitionAreaItem, DocumentSetTreeListHelperClass templateSetItem, DocumentSetTreeListHelperClass currentTemplateSetDocument,
        HeaderFooter headerFooter, string formatString, TreeStructureItem<ConfigurationItem> configTreeItem, string line, string firstLanguage, string secondLanguage,
        SysCodes sysCodes, string cultureProfile, ref int newPageCounter, ref Dictionary<string, int> newPageCounterWithCallSign, ref TimeSpan textControlTimeSpan)
    {
        // Null or empty lines are returned unchanged, so a null input stays null.
        if (string.IsNullOrEmpty(line))
            return line;

        var result = new StringBuilder();
        var k = 0;
        while (k < line.Length)
        {
            // A ':' that is not followed by a letter is copied as plain text, as in "12:30" or a
            // trailing ':'.
            if (line[k] != ':' || k + 1 >= line.Length || !char.IsLetter(line[k + 1]))
            {
                result.Append(line[k++]);
                continue;
            }

            var start = k;
            var closer = ' ';
            // The scan starts on the ':' itself. After a '(' or '[', only the matching closer ends
            // the field, so ":F(a b);x" yields ":F(a b)". Without a bracket, the field stops
            // before ';', '\', a blank or '-', and that terminator is copied on the next pass. An
            // unclosed bracket runs the field to the end of the line.
            while (k < line.Length && (closer != ' ' ? line[k] != closer : line[k] != ';' && line[k] != '\\' && line[k] != ' ' && line[k] != '-'))
            {
                if (closer == ' ' && (line[k] == '(' || line[k] == '['))
                    closer = line[k] == '(' ? ')' : ']';
                k++;
            }
            // Steps past the closing bracket so it becomes part of the field rather than being
            // copied into the output.
            if (closer != ' ' && k < line.Length)
                k++;
            var field = line.Substring(start, k - start);

            string value = string.Empty;
            if (textRepetitionAreaItem.Type == 2)
                value = _configurationFields.SubstituteConfigurationFields(client, field, proposal, configTreeItem, tx, textRepetitionAreaItem, templateSetItem, headerFooter, formatString,
                    false, firstLanguage, secondLanguage, sysCodes, cultureProfile, ref newPageCounter, ref newPageCounterWithCallSign, ref textControlTimeSpan, true);
            else if (textRepetitionAreaItem.Type == 3)
                value = _tableOfContentFields.SubstituteTableOfContentFields(client, field, tx, textRepetitionAreaItem, templateSetItem, currentTemplateSetDocument, formatString,
                    firstLanguage, secondLanguage, sysCodes);
            else if (textRepetitionAreaItem.Type == 1 && configTreeItem?.Value?.GlobalAttributes != null)
            {
                IEnumerable<GlobalAttribute> attributes = configTreeItem.Value.GlobalAttributes;
                if (!string.IsNullOrEmpty(textRepetitionAreaItem.Option2))
                    attributes = attributes.Where(x => x.ConfiguratorAttribute.AttributeGroupName == textRepetitionAreaItem.Option2);
                foreach (var attribute in attributes)
                    value = _attributeFields.substituteAttributeFields(client, field, tx, attribute, configTreeItem, textRepetitionAreaItem, templateSetItem, currentTemplateSetDocument,
                        formatString, firstLanguage, secondLanguage, sysCodes);
            }

            // Values containing Unicode characters are converted to plain form before they are
            // appended.
            if (DocumentHelperClass.ContainsUnicodeCharacter(value))
                value = DocumentHelperClass.UniCodeToPlain(value, false);
            result.Append(value);
        }
        return result.ToString();
    }
}
