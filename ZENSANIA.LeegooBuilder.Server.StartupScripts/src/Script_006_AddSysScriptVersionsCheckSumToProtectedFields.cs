/*
 * Recomputes the CHECKSUM of every script version row from its script ID, version, script text and
 * status, then persists all rows with one bulk save. Any exception is returned as a failed
 * OperationResult that wraps a StartupScriptException, and nothing is rethrown. The four values go
 * into the hash in a fixed order, one per line, so changing that order or adding a field changes
 * every stored checksum.
 */
using System.Security.Cryptography;
using System.Text;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
// ReSharper disable CheckNamespace

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_006_AddSysScriptVersionsCheckSumToProtectedFields : IStartupScript
    {

        public OperationResult Migrate(Entity entity)
        {
            try
            {
                Fix_CheckSums(entity);
                return new OperationResult();
            }
            catch (Exception e)
            {
                return new OperationResult(new StartupScriptException(GetType().Name, "Startup script execution error", e), true);
            }
        }

        private void Fix_CheckSums(Entity entity)
        {
            entity.SYS_SCRIPTSVERSIONS?.ForEach(item =>
                                               {
                                                   var sb = new StringBuilder();
                                                   // Any code that verifies these checksums must build
                                                   // the same four lines in the same order to get a
                                                   // matching hash.
                                                   sb.AppendLine(NormalizeForChecksum(item.SYS_SCRIPTSKP_ID));
                                                   sb.AppendLine(NormalizeForChecksum(item.VERSION));
                                                   sb.AppendLine(NormalizeForChecksum(item.SCRIPT));
                                                   sb.AppendLine(NormalizeForChecksum(item.STATUS));
                                                   var itemData = sb.ToString();
                                                   if (!string.IsNullOrEmpty(itemData))
                                                       item.CHECKSUM = string.Join("", BitConverter.ToString(MD5.HashData(Encoding.Default.GetBytes(itemData))).Split('-'));
                                               });
            entity.BulkSaveChanges();
        }

        /// <summary>
        /// Null values contribute the literal text "null", so a missing script or status still
        /// yields a defined line.
        /// </summary>
        internal static string NormalizeForChecksum(object? value) => value == null ? "null" : value.ToString();
    }
}
