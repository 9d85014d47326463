/*
 * Does the same per-component bookkeeping as the configuration item variant, but with property
 * names as strings. Add ignores repeated names, and Contains tells whether a name was added for a
 * component.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class CustomDefinitionValueSourceProperties
    {
        private readonly Dictionary<Guid, List<string>> _idWithPropertyNames;

        public CustomDefinitionValueSourceProperties()
        {
            _idWithPropertyNames = new Dictionary<Guid, List<string>>();
        }

        public void Add(Guid componentID, string propertyName)
        {
            if (!_idWithPropertyNames.ContainsKey(componentID))
            {
                _idWithPropertyNames.Add(componentID, new List<string>());
            }

            // String comparison here is ordinal and case-sensitive, so "Price" and "price" are
            // stored as two entries.
            if (!_idWithPropertyNames[componentID].Contains(propertyName))
            {
                _idWithPropertyNames[componentID].Add(propertyName);
            }
        }

        public bool Contains(Guid componentID, string propertyName)
        {
            return _idWithPropertyNames.TryGetValue(componentID, out var propertyNames) && propertyNames.Contains(propertyName);
        }
    }
}
