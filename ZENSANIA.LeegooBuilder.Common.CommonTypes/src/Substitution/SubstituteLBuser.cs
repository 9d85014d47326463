/*
 * Reads the public LBUser property named by substField through reflection for substitution.
 * DateTime values become short date text in the current culture, and an unknown name, a null user
 * or a null value gives an empty string.
 */
using System;
using System.Reflection;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteLBUser
    {
        public static object GetLBUserField(string substField, LBUser lbUser)
        {
            object value = string.Empty;
            // The name must match the property's case exactly.
            PropertyInfo prop = typeof(LBUser).GetProperty(substField);

            if (prop != null)
            {
                if ((lbUser != null) && (prop.GetValue(lbUser, null) != null))
                {
                    value = prop.GetValue(lbUser, null);
                }
                if ((value != null) && (value is DateTime))
                {
                    value = ((DateTime)value).ToString("d", System.Globalization.CultureInfo.CurrentCulture);
                }
            }

            if (value == null)
            {
                value = string.Empty;
            }

            return value;
        }

    }
}
