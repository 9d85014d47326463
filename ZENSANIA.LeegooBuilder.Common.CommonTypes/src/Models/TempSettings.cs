// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

/// <summary>
/// Holds a theme name and a StartWithTermsOnly flag, which defaults to false.
/// </summary>
public class TempSettings
{
    public string ThemeName
    {
        get;
        set;
    }
    public bool StartWithTermsOnly
    {
        get;
        set;
    }
}
