/*
 * Ties whatever it decorates to one system setting parameter, given in the constructor and
 * readable afterwards.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities
{
    public class SystemSettingAttribute : Attribute
    {
        public SystemSettingAttribute(SysSettingsParameter setting)
        {
            Setting = setting;
        }

        public SysSettingsParameter Setting { get; set; }
    }
}
