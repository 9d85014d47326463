/*
 * Declares database start-up operations: switching the connection string, checking requirements
 * and structure, finding out whether scripts need execution and running them, running the database
 * prepper, and writing syslog data.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.SqlDataStructureHelper.Model;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface IStartupService : IHostableService
    {
        void ChangeConnectionString(string connectionString);

        Result CheckDatabaseRequirements();

        Result<CheckDatabaseStructureResult> CheckDatabaseStructure();

        Result<bool> CheckIfScriptsNeedExecution();

        OperationResult ExecuteCsScripts();

        Result RunDatabasePrepper();

        OperationResult WriteSyslogData();
    }
}
