/*
 * Builds a table that maps indexes 0 to 7 to the translated names of attribute properties, using
 * the translator passed to the constructor. The table is filled on the first call to
 * AttributeProperties. Every later call returns that same dictionary instance, so the translations
 * are fixed at first use.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public class AttributePropertyList
    {
        private ITranslator Translator { get; set; }

        Dictionary<int, string> attributeProperties = new Dictionary<int, string>();

        public AttributePropertyList(ITranslator translator)
        {
            this.Translator = translator;
        }
        
        public Dictionary<int, string> AttributeProperties()
        {
            // A count of zero means the table has not been filled yet. Later calls skip
            // translation, so a change of language after first use is not picked up. Callers share
            // one mutable dictionary, so any change they make is seen by every later caller.
            if (attributeProperties.Count == 0)
            {
                attributeProperties.Add(0, Translator.Translate("Value"));
                attributeProperties.Add(1, Translator.Translate("Description"));
                attributeProperties.Add(2, Translator.Translate("Unit"));
                attributeProperties.Add(3, Translator.Translate("VALUE2"));
                attributeProperties.Add(4, Translator.Translate("Unit2"));
                attributeProperties.Add(5, Translator.Translate("SpecialRequirement"));
                attributeProperties.Add(6, Translator.Translate("ValueC"));
                attributeProperties.Add(7, Translator.Translate("Information"));
            }
            
            return attributeProperties;
        }
    }
}
