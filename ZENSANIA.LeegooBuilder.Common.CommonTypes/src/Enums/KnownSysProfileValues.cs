namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

/// <summary>Names of configuration parameters the server reads.</summary>
public static class KnownSysProfileValues
{
    public const string PriceCalculationType = "PriceCalculationType";
}
