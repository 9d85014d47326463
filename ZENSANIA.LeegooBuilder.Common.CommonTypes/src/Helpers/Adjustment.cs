using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers
{
    /// <summary>
    /// An optional behaviour that a system setting switches on ("1") or off.
    /// </summary>
    public class Adjustment
    {
        public SysSettingsParameter Identifier { get; set; }

        public bool Active { get; set; }

        public string Category { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
