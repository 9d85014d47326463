/*
 * Copies a configurator attribute value field by field into a standalone object with change
 * tracking switched off. It keeps a language-to-description lookup built from the source's
 * dictionary entries. Callers can then switch the current description to another language, or read
 * one language's text without changing the object. When the source has no dictionary, the lookup
 * stays null, so the language methods do nothing or return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    public class SimpleConfiguratorAttributeValue : ConfiguratorAttributeValue
    {
        /// <summary>
        /// Maps each language to its description; it stays null when the source value had no
        /// dictionary.
        /// </summary>
        private readonly Dictionary<String, String> _descriptions;

        public SimpleConfiguratorAttributeValue(ConfiguratorAttributeValue configuratorAttributeValue)
        {
            // Tracking is turned off before the copies below, so these assignments run with
            // tracking disabled.
            this.ChangeTracker.ChangeTrackingEnabled = false;

            this.AttributeValueID = configuratorAttributeValue.AttributeValueID;
            this.ConfiguratorAttributeID = configuratorAttributeValue.ConfiguratorAttributeID;
            this.AttributeValue = configuratorAttributeValue.AttributeValue;
            this.ImageID = configuratorAttributeValue.ImageID;
            this.FileDataStatus = configuratorAttributeValue.FileDataStatus;
            this.IsDefault = configuratorAttributeValue.IsDefault;
            this.NotMultiSelectable = configuratorAttributeValue.NotMultiSelectable;
            this.SequentialNumber = configuratorAttributeValue.SequentialNumber;
            this.ValidFrom = configuratorAttributeValue.ValidFrom;
            this.ValidTo = configuratorAttributeValue.ValidTo;
            this.Comment = configuratorAttributeValue.Comment;
            this.Flags = configuratorAttributeValue.Flags;
            
            if (configuratorAttributeValue.Dictionary != null)
                _descriptions = configuratorAttributeValue.Dictionary.ToDictionary(item => item.Language, item => item.Description);

            this.SetCurrentDescription(configuratorAttributeValue.Description);
        }

        /// <summary>
        /// Every call installs a new empty entry as the current one before Description is assigned,
        /// replacing whichever entry was current.
        /// </summary>
        public void SetCurrentDescription(String description)
        {
            ConfiguratorAttributeValueDictionaryEntry newDictionaryEntry = new ConfiguratorAttributeValueDictionaryEntry();

            this.CurrentDictionaryEntry = newDictionaryEntry;
            this.Description = description;
        }

        /// <summary>
        /// Unknown languages leave the description unchanged: with entries for "de" and "en",
        /// passing "fr" does nothing. A null language throws from ContainsKey once the lookup
        /// exists.
        /// </summary>
        public void SetCurrentDescriptionByLanguage(String language)
        {
            if (_descriptions != null && _descriptions.ContainsKey(language))
                this.SetCurrentDescription(_descriptions[language]);
        }

        /// <summary>
        /// Reads without touching the current entry, returning null for a missing lookup or
        /// language.
        /// </summary>
        public String GetDescriptionByLanguage(String language)
        {
            if (_descriptions != null && _descriptions.ContainsKey(language))
                return _descriptions[language];

            return null;
        }
    }
}
