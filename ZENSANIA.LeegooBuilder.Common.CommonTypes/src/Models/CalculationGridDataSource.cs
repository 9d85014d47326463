namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// The rows the calculation view shows, one per configuration item.
    /// </summary>
    public class CalculationGridDataSource : List<CalculationGridRow>
    {
    }
}
