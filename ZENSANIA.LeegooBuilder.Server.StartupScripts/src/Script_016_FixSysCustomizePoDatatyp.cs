/*
 * Fills in missing data types in SYS_CUSTOMIZEPO by copying DATATYP from the
 * SYS_CUSTOMIZEAVAILABLE row with the same MODNAME whose PROPERTYNAME equals the row's FIELDNAME,
 * and returns any exception as an Error result instead of throwing it.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_016_FixSysCustomizePoDatatyp : IStartupScript
    {
        public OperationResult Migrate(Entity context)
        {
            try
            {
                // Only rows whose type is NULL or 0 are updated, and a NULL source never
                // overwrites, so rows that already carry a type keep it when the script runs
                // again.
                context.Database.ExecuteSqlRaw(@"
                    UPDATE sp
                    SET sp.DATATYP = sc.DATATYP
                    FROM dbo.SYS_CUSTOMIZEPO AS sp
                    INNER JOIN dbo.SYS_CUSTOMIZEAVAILABLE AS sc
                        ON sc.MODNAME = sp.MODNAME AND sc.PROPERTYNAME = sp.FIELDNAME
                    WHERE (sp.DATATYP IS NULL OR sp.DATATYP = 0) AND sc.DATATYP IS NOT NULL;
                    ");
                return new Ok();
            }
            catch (Exception ex)
            {
                return new DataTransfer.DTO.Common.Error(ex);
            }
        }
    }
}
