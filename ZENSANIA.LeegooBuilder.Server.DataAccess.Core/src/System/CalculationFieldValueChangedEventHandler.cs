namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    /// <summary>
    /// Represents the method that handles the CalculationFieldValueChanged event of the <see cref="CalculationFields"/> class.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// The event data.
    /// </param>
    public delegate void CalculationFieldValueChangedEventHandler(CalculationFields sender, CalculationFieldValueChangedEventArgs e);
}
