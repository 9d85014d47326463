/*
 * Resolves one template field name from a repetition area into the text that replaces it, for a
 * single configuration item and its optional global attribute. The constructor builds two
 * text-preserve helpers from the same data access object, and every call reuses them.
 * substituteAttributeFields compares the field against known names. It hands the preserve fields
 * to those helpers and reads the rest straight from the configuration item or the attribute.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using TXTextControl;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public class DocumentSubstituteFieldsForRepetitionAreaType_Attribute
    {
        /// <summary>
        /// Marker text returned for the :CRUNCH field; the document gets this marker in place of
        /// the field, not any item data.
        /// </summary>
        private const string keychar = "<*D*>";
        private const string Targetpagestart = "<|*TP*>";
        private const string Targetpageend = "<*TP*|>";

        /// <summary>
        /// Produces the long-text preserve markers for the :LONGTEXTPRESERVE[ and
        /// :LONGTEXTPRESERVE2[ fields.
        /// </summary>
        private DocumentCreateLongTextAbbreviation documentCreateLongTextAbbreviation;
        /// <summary>
        /// Resolves the :TEXTPRESERVE[ and :TEXTPRESERVE2[ fields against the item's proposal.
        /// </summary>
        private DocumentSubstitutePreserveLongTextTemplateField documentSubstitutePreserveLongTextTemplateField;

        public DocumentSubstituteFieldsForRepetitionAreaType_Attribute(DocumentsDataAccess documentsDataAccess)
        {
            this.documentCreateLongTextAbbreviation = new DocumentCreateLongTextAbbreviation(documentsDataAccess);
            this.documentSubstitutePreserveLongTextTemplateField = new DocumentSubstitutePreserveLongTextTemplateField(documentsDataAccess);
        }

        /// <summary>
        /// Each check is a separate if on the upper-cased field, so matching ignores case
        /// (":crunch" matches like ":CRUNCH"), and a later match would overwrite an earlier one.
        /// The four preserve patterns are found with Contains, so extra text around
        /// ":TEXTPRESERVE[" still matches. Exact-name checks use the untrimmed field, so " :CRUNCH"
        /// matches nothing. A field matching nothing returns the empty string it started with.
        /// </summary>
        public string substituteAttributeFields(IClientCommunicationService client,
                                                string field,
                                                ServerTextControl tx,
                                                GlobalAttribute globalAttribute,
                                                TreeStructureItem<ConfigurationItem> configTreeItem,
                                                TextRepetitionAreaItem textRepetitionAreaItem,
                                                DocumentSetTreeListHelperClass templateSetItem,
                                                DocumentSetTreeListHelperClass currentTemplateSetDocument,
                                                string formatString,
                                                string firstLanguage,
                                                string secondLanguage,
                                                SysCodes sysCodes)
        {

            string output = string.Empty;

            // Kennung bzw. Mikrodokument für Paketrechnung einfügen
            if (field.ToUpper() == ":CRUNCH") output = keychar;

            // Configurationitem
            if (field.ToUpper() == ":CONFIGURATIONITEM.POSITION") output = configTreeItem.Value.Position;
            // Quantity is the item's own quantity, while the differing-quantity-source field reads
            // QuantityTotal instead.
            if (field.ToUpper() == ":CONFIGURATIONITEM.QUANTITY") output = configTreeItem.Value.Quantity.ToString();
            if (field.ToUpper() == ":CONFIGURATIONITEM.DIFFERINGQUANTITYSOURCE") output = configTreeItem.Value.QuantityTotal.ToString();

            // Text Preserve
            if (field.ToUpper().Contains(":LONGTEXTPRESERVE["))
            {
                // First-language variant: the first and second languages are passed through as
                // given.
                output = this.documentCreateLongTextAbbreviation.SetLongTextPreserveSign(client, field.Trim(), textRepetitionAreaItem, firstLanguage, secondLanguage, sysCodes);
            }

            // Text Preserve
            if (field.ToUpper().Contains(":TEXTPRESERVE["))
            {
                // GetTextPreserve fills in this query time, but it stays in this local and is not
                // returned.
                TimeSpan queryTime = new TimeSpan();
                output = this.documentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client, configTreeItem.Value.Proposal, field.Trim(), textRepetitionAreaItem, firstLanguage, secondLanguage, sysCodes, ref queryTime);
            }

            // Text Preserve
            if (field.ToUpper().Contains(":LONGTEXTPRESERVE2["))
            {
                // The 2 variant passes the second language in both language positions, so the
                // marker is built for the second language only.
                output = this.documentCreateLongTextAbbreviation.SetLongTextPreserveSign(client, field.Trim(), textRepetitionAreaItem, secondLanguage, secondLanguage, sysCodes);
            }

            // Text Preserve
            if (field.ToUpper().Contains(":TEXTPRESERVE2["))
            {
                TimeSpan queryTime = new TimeSpan();
                output = this.documentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client, configTreeItem.Value.Proposal, field.Trim(), textRepetitionAreaItem, secondLanguage, secondLanguage, sysCodes, ref queryTime);
            }

            // globalAttribut
            if (globalAttribute != null &&
                globalAttribute.ConfiguratorAttribute != null)
            {
                // Attribute fields resolve only when both the global attribute and its
                // configurator attribute exist; otherwise these names match nothing and yield an
                // empty string.
                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.CONFIGURATORATTRIBUTE.NAME") output = globalAttribute.ConfiguratorAttribute.Name;

                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.CONFIGURATORATTRIBUTE.DESCRIPTION") output = globalAttribute.ConfiguratorAttribute.Description;

                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.ATTRIBUTEVALUE") output = globalAttribute.AttributeValue;

                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.INFORMATIONTEXT") output = globalAttribute.InformationText;

                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.UNIT") output = globalAttribute.Unit.ToString();

                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.CONFIGURATORATTRIBUTEGROUP.NAME") output = globalAttribute.ConfiguratorAttribute.AttributeGroupName;

                // A missing attribute group yields null here, which the check below turns into an
                // empty string.
                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.CONFIGURATORATTRIBUTEGROUP.DESCRIPTION") output = globalAttribute.ConfiguratorAttribute.ConfiguratorAttributeGroup?.Description;

                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.SPECIALREQUIREMENT") output = globalAttribute.SpecialRequirement;

                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.REQUIREMENTSTATUS") output = globalAttribute.RequirementStatus.ToString();

                // The REQUESTCLASS name reads RequirementClass from the global attribute, not a
                // member of the configurator attribute.
                if (field.ToUpper() == ":CONFIGURATIONITEM.GLOBALATTRIBUTE.CONFIGURATORATTRIBUTE.REQUESTCLASS") output = globalAttribute.RequirementClass.ToString();

                // Turns a null from any attribute property into an empty string; this runs only
                // when the attribute block is entered.
                if (string.IsNullOrEmpty(output))
                {
                    output = string.Empty;
                }
            }

            return output;

        }

    }
}
