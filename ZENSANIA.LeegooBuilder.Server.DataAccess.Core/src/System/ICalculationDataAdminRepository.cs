namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    /// <summary>
    /// Defines the methods, properties and events for the CalculationDataAdmin repository objects.
    /// </summary>
    public interface ICalculationDataAdminRepository
    {
        /// <summary>
        /// This interface does not extend IBaseRepository, unlike the other repositories.
        /// </summary>
        CalculationDataColumns GetCalculationDataColumns(CalculationDataTableType tableType);

        CoreErrorInfo AlterCalculationDataTables(CalculationDataColumns columns);
    }
}
