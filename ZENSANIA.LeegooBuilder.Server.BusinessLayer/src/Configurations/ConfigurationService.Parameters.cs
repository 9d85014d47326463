/*
 * Looks up a system setting by name: the name is matched case-insensitively against
 * SysSettingsParameter, and an unknown name gives an already completed task holding null.
 */
using System;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    public partial class ConfigurationService
    {
        public Task<string> LoadConfigurationParameterValueAsync(string parameterName)
        {
            return Task.FromResult(Enum.TryParse<SysSettingsParameter>(parameterName, true, out var parameter)
                ? _sysSettingsService.GetParameterValue(parameter)
                : null);
        }
    }
}
