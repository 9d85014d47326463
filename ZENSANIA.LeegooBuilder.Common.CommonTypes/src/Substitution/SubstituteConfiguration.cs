/*
 * Returns the text of a Configuration property named by substField, or "" when no such property
 * exists or its value is null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteConfiguration
    {
        /// <summary>
        /// The property is looked up by reflection up to three times: to test that it exists, to
        /// test for null, and to read it. The result is always a string, never null.
        /// </summary>
        public static string GetConfigurationField(string substField, Configuration configuration, SysCodes sysCodes)
        {
            string returnString = "";

            if(typeof(Configuration).GetProperty(substField) != null && typeof(Configuration).GetProperty(substField).GetValue(configuration,null) != null)
            {
                returnString = typeof(Configuration).GetProperty(substField).GetValue(configuration, null).ToString();
            }
                 
            return returnString;
        }
    }
}
