using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;

/// <summary>
/// The values a regular calculation data field may take: plain texts, or sys code items shown by
/// their short text when UseShortText is set.
/// </summary>
public class CalculationDataRegularFieldRangeValues
{
    public List<string> TextValues { get; set; }

    public List<SysCodeItem> SysCodeItemValues { get; set; }

    public bool UseShortText { get; set; }
}
