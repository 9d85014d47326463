/*
 * Supplies two tables that map attribute query action indexes 0 to 8 to names. The first table
 * translates each name through the translator given at construction, and the second is static and
 * keeps the raw strings. Both use the same keys and the same untranslated strings, so an index
 * picked from one table names the same action in the other. Each call builds a new dictionary, so
 * callers can change the result without touching anyone else's copy.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public class AttributeQueryActionEnumStrings
    {
        private ITranslator Translator { get; set; }

        public AttributeQueryActionEnumStrings(ITranslator translator)
        {
            this.Translator = translator;
        }

        /// <summary>
        /// Because the dictionary is created locally, the Count check is true on every call, and
        /// each call translates all eight names again.
        /// </summary>
        public Dictionary<int, string> AttributeQueryActions()
        {
            Dictionary<int, string> attributeQueryActionEnum = new Dictionary<int, string>();
            if (attributeQueryActionEnum.Count == 0)
            {
                // Index 0 is not translated and stays an empty string, so the "none" action shows
                // as blank in both tables.
                attributeQueryActionEnum.Add(0, string.Empty); // NONE
                attributeQueryActionEnum.Add(1, Translator.Translate("Marker"));
                attributeQueryActionEnum.Add(2, Translator.Translate("crunchAttribute"));
                attributeQueryActionEnum.Add(3, Translator.Translate("crunchParagraph"));
                attributeQueryActionEnum.Add(4, Translator.Translate("crunchAll"));
                attributeQueryActionEnum.Add(5, Translator.Translate("crunchRow"));
                attributeQueryActionEnum.Add(6, Translator.Translate("crunchCellText"));
                attributeQueryActionEnum.Add(7, Translator.Translate("crunchCell"));
                attributeQueryActionEnum.Add(8, Translator.Translate("crunchTable"));

            }
            return attributeQueryActionEnum;
        }

        /// <summary>
        /// This version needs no translator instance. It returns the keys that the translated
        /// version passes to Translate, which makes it the language-independent form for matching
        /// or storing an action.
        /// </summary>
        public static Dictionary<int, string> AttributeQueryActionsWithoutTranslation()
        {
            Dictionary<int, string> attributeQueryActionEnum = new Dictionary<int, string>();
            if (attributeQueryActionEnum.Count == 0)
            {
                attributeQueryActionEnum.Add(0, string.Empty); // NONE
                attributeQueryActionEnum.Add(1, "Marker");
                attributeQueryActionEnum.Add(2, "crunchAttribute");
                attributeQueryActionEnum.Add(3, "crunchParagraph");
                attributeQueryActionEnum.Add(4, "crunchAll");
                attributeQueryActionEnum.Add(5, "crunchRow");
                attributeQueryActionEnum.Add(6, "crunchCellText");
                attributeQueryActionEnum.Add(7, "crunchCell");
                attributeQueryActionEnum.Add(8, "crunchTable");

            }
            return attributeQueryActionEnum;
        }
    }
}
