using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers
{
    /// <summary>
    /// The adjustment helper
    /// </summary>
    public static class AdjustmentHelper
    {
        /// <summary>
        /// Loads all adjustments.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>List&lt;Adjustment&gt;.</returns>
        public static List<Adjustment> LoadAllAdjustments(SysSettings settings)
        {
            // SingleOrDefault throws if more than one setting carries this name. The name is
            // compared as upper case, so the stored name must be upper case to match. With no
            // match, the list holds one null entry rather than being empty.
            return new List<Adjustment>
            {
                // Load adjustments.
                ConvertToAdjustment(settings.SingleOrDefault(x => x.ParameterName == SysSettingsParameter.AdjustmentTest.ToString().ToUpper()))
            };
        }

        /// <summary>
        /// Checks the state of the given adjustment within the a given list of sys settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>System.Boolean.</returns>
        public static bool AdjustmentState(SysSettings settings, SysSettingsParameter parameter)
        {
            // Load adjustment setting.
            var settingsItem = settings.SingleOrDefault(x => Parse<SysSettingsParameter>(x.ParameterName) == parameter);

            // Return adjustment value.
            return settingsItem?.Value == "1";
        }

        /// <summary>
        /// Adjustments the default state.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns><c>true</c> if the default adjustment is active, <c>false</c> otherwise.</returns>
        public static bool AdjustmentDefaultState(SysSettingsParameter parameter)
        {
            // An identifier missing from the defaults gives null, which counts as inactive. A
            // duplicate identifier in the defaults would make SingleOrDefault throw.
            var adjustment = LoadDefaultAdjustments().SingleOrDefault(x => x.Identifier == parameter)?.Active;
            return adjustment.HasValue && adjustment.Value;
        }

        /// <summary>
        /// Loads the default adjustments.
        /// </summary>
        /// <returns>List&lt;Adjustment&gt;.</returns>
        public static List<Adjustment> LoadDefaultAdjustments()
        {
            // The list is rebuilt on every call, so callers may change the returned objects
            // freely. Only identifiers listed here are known to ConvertToAdjustment and
            // AdjustmentDefaultState.
            return new List<Adjustment>
            {
                new Adjustment
                {
                    Identifier = SysSettingsParameter.AdjustmentTest,
                    Active = false,
                    Category = "misc",
                    Name = "Adjustments",
                    Description = "Coming soon..."
                }
            };
        }

        /// <summary>
        /// Converts the given adjustment to the native types: '0' and '1'.
        /// </summary>
        /// <param name="adjustment">The adjustment.</param>
        /// <returns>System.String.</returns>
        public static string ConvertToString(Adjustment adjustment)
        {
            // Null in gives null out, so a missing adjustment is not stored as "0".
            if (adjustment == null)
                return null;

            // Only "0" and "1" are written, matching the exact "1" check used when reading back.
            return !adjustment.Active ? "0" : "1";
        }

        /// <summary>
        /// Converts the given sys setting item to an adjustment. When unknown, <c>null</c> will result.
        /// </summary>
        /// <param name="sysSettingItem">The system setting item.</param>
        /// <returns>Adjustment.</returns>
        public static Adjustment ConvertToAdjustment(SysSettingItem sysSettingItem)
        {
            if (sysSettingItem == null)
                return null;

            // Name, Category and Description come from the default entry; only Active comes from
            // the setting. Active is true only for exactly "1", so "true", "01" or null all give
            // false. A parameter name without a default gives null.
            return LoadDefaultAdjustments()
                .Where(defaultAdjustment => defaultAdjustment.Identifier == Parse<SysSettingsParameter>(sysSettingItem.ParameterName))
                .Select(defaultAdjustment => new Adjustment
                {
                    Identifier = defaultAdjustment.Identifier,
                    Active = sysSettingItem.Value == "1",
                    Name = defaultAdjustment.Name,
                    Category = defaultAdjustment.Category,
                    Description = defaultAdjustment.Description
                }).FirstOrDefault();
        }

        /// <summary>
        /// Returns null instead of throwing for null, empty or unknown names, so callers can
        /// compare the result directly.
        /// </summary>
        private static T? Parse<T>(string input) where T : struct
        {
            // The struct constraint cannot require an enum, so this is checked at run time.
            if (!typeof(T).IsEnum) throw new ArgumentException("Generic Type 'T' must be an Enum");
            // Names are matched case-insensitively before parsing. Numeric strings such as "3" are
            // therefore rejected, although Enum.Parse alone would accept them.
            if (!string.IsNullOrEmpty(input) && Enum.GetNames(typeof(T)).Any(e => e.Trim().ToUpperInvariant() == input.Trim().ToUpperInvariant())) { return (T)Enum.Parse(typeof(T), input, true); }
            return null;
        }
    }
}
