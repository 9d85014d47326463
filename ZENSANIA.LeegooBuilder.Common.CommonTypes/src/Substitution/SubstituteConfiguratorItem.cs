/*
 * Reads ConfiguratorItem and ConfiguratorInfo properties by name through reflection and returns
 * their text. A missing property or a null value gives "". The class has no access modifier, so it
 * is internal to its assembly.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    static class SubstituteConfiguratorItem
    {
        /// <summary>
        /// Reflection looks the property up again for the existence test, the null test and the
        /// read. The result is the value's ToString text, never null.
        /// </summary>
        public static string GetConfiguratorItemField(string substField, ConfiguratorItem configuratorItem, SysCodes sysCodes)
        {
            PropertyInfo piConfiguratorItemType = typeof(ConfiguratorItem).GetProperty(substField);
            string returnString = "";

            if(typeof(ConfiguratorItem).GetProperty(substField) != null && typeof(ConfiguratorItem).GetProperty(substField).GetValue(configuratorItem,null) != null)
            {
                returnString = typeof(ConfiguratorItem).GetProperty(substField).GetValue(configuratorItem, null).ToString();
            }
                 
            return returnString;
        }
        /// <summary>
        /// Works the same way as GetConfiguratorItemField, but on the ConfiguratorInfo type.
        /// </summary>
        public static string GetConfiguratorInfoField(string substField, ConfiguratorInfo configuratorInfo, SysCodes sysCodes)
        {
            PropertyInfo piConfiguratorItemType = typeof(ConfiguratorInfo).GetProperty(substField);
            string returnString = "";

            if(typeof(ConfiguratorInfo).GetProperty(substField) != null && typeof(ConfiguratorInfo).GetProperty(substField).GetValue(configuratorInfo,null) != null)
            {
                returnString = typeof(ConfiguratorInfo).GetProperty(substField).GetValue(configuratorInfo, null).ToString();
            }
                 
            return returnString;
        }
    }
}
