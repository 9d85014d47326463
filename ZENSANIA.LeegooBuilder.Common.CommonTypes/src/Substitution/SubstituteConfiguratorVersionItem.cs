/*
 * Returns the text of a ConfiguratorVersionItem property named by substField, or "" when it is
 * missing or null. The class is internal to its assembly.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    static class SubstituteConfiguratorVersionItem
    {
        /// <summary>
        /// The property is resolved by reflection up to three times. The string result is never
        /// null.
        /// </summary>
        public static string GetConfiguratorVersionItemField(string substField, ConfiguratorVersionItem configuratorVersionItem, SysCodes sysCodes)
        {
            string returnString = "";

            if (typeof(ConfiguratorVersionItem).GetProperty(substField) != null && typeof(ConfiguratorVersionItem).GetProperty(substField).GetValue(configuratorVersionItem, null) != null)
            {
                returnString = typeof(ConfiguratorVersionItem).GetProperty(substField).GetValue(configuratorVersionItem, null).ToString();
            }
                 
            return returnString;
        }
    }
}
