/*
 * Exposes one configuration item's calculated fields through a string indexer whose reads and
 * writes go to callbacks assigned from outside. Each read caches the flag in the second tuple
 * element per field name, which IsSpecialized reports later. Each write first reads the current
 * value and then passes both the new and the previous value to the setter callback.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
    /// <summary>
    /// Configuration item from a dynamic calculation
    /// </summary>
    [IsScriptRelevant]
    public class CalculationDataField
    {
        readonly ConfigurationItem _configurationItem;
        private readonly Dictionary<string, bool> _isSpecializedDictionary;

        /// <summary>
        /// Returns value and IsSpecialized info
        /// object with value
        /// </summary>
        public Func<string, ConfigurationItem, Tuple<object, bool>> GetCalculationDataFieldValue;

        public Action<string, ConfigurationItem, object, object> SetCalculationDataFieldValue;

        public CalculationDataField(ConfigurationItem configurationItem)
        {
            _configurationItem = configurationItem;
            _isSpecializedDictionary = new Dictionary<string, bool>();
        }

        public object this[string fieldName]
        {
            get
            {
                // With no getter callback assigned, or a null tuple returned, the read yields null
                // and leaves any earlier flag for this field unchanged.
                var getValue = GetCalculationDataFieldValue?.Invoke(fieldName, _configurationItem);
                if (getValue == null)
                    return null;
                // The old entry is removed first so the latest read's flag replaces it; a bare Add
                // would throw on the second read of the same field.
                if (_isSpecializedDictionary.ContainsKey(fieldName))
                    _isSpecializedDictionary.Remove(fieldName);
                _isSpecializedDictionary.Add(fieldName, getValue.Item2);
                return getValue.Item1;
            }
            set
            {
                // Reading through the getter also refreshes this field's IsSpecialized flag before
                // the setter callback runs.
                var previousValue = this[fieldName];
                SetCalculationDataFieldValue?.Invoke(fieldName, _configurationItem, value, previousValue);
            }
        }

        public bool IsSpecialized(string fieldName)
        {
            // A field never read, or whose read returned null, reports false.
            return _isSpecializedDictionary.TryGetValue(fieldName, out var v) ? v : false;
        }
    }
}
