/*
 * Records configuration item properties with a value source for each component ID. Add creates the
 * component's list on first use and skips a property already listed, and Contains reports whether
 * a property was added for a component.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ConfigurationItemValueSourceProperties
    {
        private readonly Dictionary<Guid, List<ConfigurationItemPropertyWithValueSource>> _idWithProperties;

        public ConfigurationItemValueSourceProperties()
        {
            _idWithProperties = new Dictionary<Guid, List<ConfigurationItemPropertyWithValueSource>>();
        }

        public void Add(Guid componentID, ConfigurationItemPropertyWithValueSource property)
        {
            if (!_idWithProperties.ContainsKey(componentID))
            {
                _idWithProperties.Add(componentID, new List<ConfigurationItemPropertyWithValueSource>());
            }

            // The duplicate check uses List.Contains, which compares with the property type's
            // Equals, so two equal objects count as one entry.
            if (!_idWithProperties[componentID].Contains(property))
            {
                _idWithProperties[componentID].Add(property);
            }
        }

        public bool Contains(Guid componentID, ConfigurationItemPropertyWithValueSource property)
        {
            // Returns false when the component ID was never added, so callers need no earlier Add.
            return _idWithProperties.TryGetValue(componentID, out var properties) && properties.Contains(property);
        }
    }
}
