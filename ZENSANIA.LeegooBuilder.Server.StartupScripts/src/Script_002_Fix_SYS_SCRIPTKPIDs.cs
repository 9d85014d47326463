/*
 * Rewrites script references that still hold a SYS_SCRIPTSVERSIONS id so they hold the owning
 * SYS_SCRIPTSKP_ID instead. It does this first in SYS_TOOLS command parameters and then in the
 * ScriptID line of button GUI definitions. Each method saves its own changes, so the tool rewrite
 * is stored before the GUI pass starts. A value matching no version id is left unchanged, so ids
 * already converted stay as they are on a later run.
 */
using System;
using System.Linq;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_002_Fix_SYS_SCRIPTKPIDs : IStartupScript
    {
        public OperationResult Migrate(Entity entity)
        {
            try
            {
                Fix_SYS_CUTOMTOOLS(entity);
                Fix_FO_GUIDEFS(entity);

                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(new StartupScriptException(GetType().Name, "Startup script execution error", ex));
            }
        }

        private void Fix_SYS_CUTOMTOOLS(Entity entity)
        {
            foreach (var sysCustomtool in entity.SYS_TOOLS.Where(x => x.COMMANDTYPE == 0))
            {
                string scriptIdString = sysCustomtool.COMMANDPARAMETERS;

                if (!string.IsNullOrEmpty(scriptIdString))
                {
                    // Guid.Parse throws on non-GUID text, which ends the script with a failed
                    // result.
                    Guid oldScriptId = Guid.Parse(scriptIdString);
                    var newScriptId = entity.SYS_SCRIPTSVERSIONS.FirstOrDefault(x => x.SYS_SCRIPTSVERSIONS_ID == oldScriptId)?.SYS_SCRIPTSKP_ID;
                    if (newScriptId != null)
                    {
                        sysCustomtool.COMMANDPARAMETERS = newScriptId.ToString();
                    }
                }
            }

            entity.BulkSaveChanges();
        }

        private void Fix_FO_GUIDEFS(Entity entity)
        {
            foreach (FO_GUIDEFS foGuidef in entity.FO_GUIDEFS.Where(x => string.Equals(x.OBJ_TYP.ToUpper(), "TBitBtn".ToUpper()) || string.Equals(x.OBJ_TYP.ToUpper(), "TButton".ToUpper()) ))
            {
                var propertiesArray = foGuidef.PROPERTIES.Split(Environment.NewLine);

                // Substring(9) drops the 9-character prefix, so "ScriptID=abc" yields "abc". Only
                // the first ScriptID line is read.
                string scriptIdString = propertiesArray.FirstOrDefault(x => x.StartsWith("ScriptID=", StringComparison.InvariantCultureIgnoreCase))?.Substring(9);

                if (!string.IsNullOrEmpty(scriptIdString))
                {
                    Guid oldScriptId = Guid.Parse(scriptIdString);
                    var newScriptId = entity.SYS_SCRIPTSVERSIONS.FirstOrDefault(x => x.SYS_SCRIPTSVERSIONS_ID == oldScriptId)?.SYS_SCRIPTSKP_ID;

                    // Every ScriptID line is removed and the new one is appended last, so lines
                    // [ScriptID=V, Caption=OK] become [Caption=OK, ScriptID=K]. When no version
                    // matches, PROPERTIES is not written back.
                    var newPropertiesList = propertiesArray.Where(x => !x.StartsWith("ScriptID=", StringComparison.CurrentCultureIgnoreCase)).ToList();

                    if (newScriptId != null)
                    {

                        newPropertiesList.Add($"ScriptID={newScriptId}");
                        string newProperties = string.Join(Environment.NewLine, newPropertiesList);
                        foGuidef.PROPERTIES = newProperties;
                    }
                }
            }

            entity.BulkSaveChanges();
        }
    }
}
