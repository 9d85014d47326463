/*
 * Exposes calculation-data table administration by forwarding each call to the
 * ICalculationDataAdminRepository that the identity service resolves, adding no logic of its own.
 * GetCalculationDataColumns reads the column definitions for one table type.
 * AlterCalculationDataTables applies a column set and reports the outcome as a CoreErrorInfo.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData
{
    public class CalculationDataAdminService : ServiceBase, ICalculationDataAdminService
    {
        public CalculationDataAdminService(IIdentityService identityService) : base(identityService)
        {

        }

        public CalculationDataColumns GetCalculationDataColumns(CalculationDataTableType tableType)
        {
            return IdentityService.Repository<ICalculationDataAdminRepository>().GetCalculationDataColumns(tableType);
        }

        public CoreErrorInfo AlterCalculationDataTables(CalculationDataColumns columns)
        {
            return IdentityService.Repository<ICalculationDataAdminRepository>().AlterCalculationDataTables(columns);
        }
    }
}
