/*
 * Finds every type in this assembly that implements IStartupScript, orders them by class name and
 * runs each one's Migrate on the shared Entity. Scripts named in preExecutedScripts are skipped,
 * and the names of successful ones are collected in executedScripts. The first failing result is
 * returned at once, leaving executedScripts with the scripts that succeeded before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts
{
    public class StartupScripts
    {
        public OperationResult ExecuteStartupScripts(Entity entity, List<string> preExecutedScripts, out List<string> executedScripts)
        {
            try
            {
                executedScripts = new List<string>();
                // Zero-padded numbers such as Script_002 keep name order equal to run order.
                // Instances are created lazily during the loop through each type's parameterless
                // constructor.
                var startupScriptObjects = typeof(StartupScripts).Assembly.GetTypes().Where(type => typeof(IStartupScript).IsAssignableFrom(type) && type.Name != typeof(IStartupScript).Name).OrderBy(x => x.Name).Select(Activator.CreateInstance);
                var executedScriptsLocal = executedScripts;

                foreach (var startupScript in startupScriptObjects)
                {
                    var scriptName = startupScript.GetType().Name;

                    if (preExecutedScripts?.Contains(scriptName) == true)
                    {
                        continue;
                    }

                    var result = typeof(IStartupScript).GetMethod("Migrate")?.Invoke(startupScript, new object []{entity});
                    if (((OperationResult)result)?.Successful == true)
                    {
                        executedScriptsLocal.Add(scriptName);
                    }
                    else{
                        return (OperationResult)result;
                    }
                }

                return new OperationResult();
            }
            catch (Exception ex)
            {
                // An exception escaping the loop, for example from a constructor, nulls
                // executedScripts, so the caller loses the list of scripts already run.
                executedScripts = null;
                return new OperationResult(ex, false);
            }
        }
    }
}
