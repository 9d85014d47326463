namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

/// <summary>How proposal prices are calculated; stored with the proposal as its number.</summary>
public enum PriceCalculationType
{
    Standard = 0,
}
