/*
 * Deletes the script named by the constant, together with all its versions, in a single
 * SaveChanges call. If no script has that name it returns Ok without changes, so running it again
 * does nothing. Errors come back as an Error result.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts;

public class Script_007_RemoveOldScript : IStartupScript
{
    private const string MistypedScriptName = "OnSerialPrintStaring";
    
    public OperationResult Migrate(Entity entity)
    {
        try
        {
            // Include loads the versions with the script so RemoveRange below gets them. Only the
            // first script with this name is removed.
            var script = entity.SYS_SCRIPTSKP
                               .Include(x => x.SYS_SCRIPTSVERSIONS)
                               .FirstOrDefault(x => x.NAME == MistypedScriptName);

            if (script is null)
            {
                return new Ok();
            }

            entity.SYS_SCRIPTSKP.Remove(script);
            entity.SYS_SCRIPTSVERSIONS.RemoveRange(script.SYS_SCRIPTSVERSIONS);

            entity.SaveChanges();

            return new Ok();
        }
        catch (Exception ex)
        {
            return new Error(ex, false);
        }
    }
}
