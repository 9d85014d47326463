/*
 * Declares admin calls that read the calculation-data column layout for a table type and alter the
 * tables to given columns, returning CoreErrorInfo.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface ICalculationDataAdminService
    {
        CalculationDataColumns GetCalculationDataColumns(CalculationDataTableType tableType);
        CoreErrorInfo AlterCalculationDataTables(CalculationDataColumns columns);
    }
}
