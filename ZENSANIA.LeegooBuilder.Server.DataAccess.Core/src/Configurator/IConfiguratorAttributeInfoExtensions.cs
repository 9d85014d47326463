/*
 * Reads a typed value by name from an attribute-info dictionary: a null dictionary or an absent
 * key gives default(T), T of bool converts the boolean form, and any other T converts the object
 * form.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    public static class IConfiguratorAttributeInfoExtensions
    {
        public static T GetAttributeValue<T>(this IDictionary<string, IConfiguratorAttributeInfo> dic, string key)
        {
            if (dic == null)
                return default(T);

            // Only bool itself matches here, so bool? takes the object path.
            if (typeof(bool).IsAssignableFrom(typeof(T)) && dic.ContainsKey(key))
                return CoreHelper.ChangeType<T>(dic[key].AttributeValueAsBoolean);

            if (dic.ContainsKey(key))
                return CoreHelper.ChangeType<T>(dic[key].AttributeValueAsObject);
            else
                return default(T);
        }
    }
}
