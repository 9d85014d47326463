/*
 * Recomputes an MD5 checksum for every user group assignment from its assignment ID and user ID,
 * then saves all rows with one bulk call. Migrate runs this and turns any exception into a failed
 * OperationResult that wraps a StartupScriptException named after this class. The hashed text puts
 * each normalized field on its own line, so the field order and the platform line ending both
 * affect the stored value.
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
    public class Script_005_AddSysBenutzerGrpCheckSumToProtectedFields : IStartupScript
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
            // If the set is null the loop is skipped, but the bulk save below still runs.
            entity.LBUsergroupAssignment?.ForEach(item =>
                                                  {
                                                      var sb = new StringBuilder();
                                                      sb.AppendLine(NormalizeForChecksum(item.LBUsergroupAssignmentID));
                                                      sb.AppendLine(NormalizeForChecksum(item.UserID));
                                                      var itemData = sb.ToString();
                                                      if (!string.IsNullOrEmpty(itemData))
                                                          item.Checksum = string.Join("", BitConverter.ToString(MD5.HashData(Encoding.Default.GetBytes(itemData))).Split('-'));
                                                  });
            entity.BulkSaveChanges();
        }

        /// <summary>
        /// A null value becomes the literal line "null" rather than an empty line. For example, ID
        /// 5 with a null user ID hashes "5", a newline, "null" and a newline.
        /// </summary>
        internal static string NormalizeForChecksum(object? value) => value == null ? "null" : value.ToString();
    }
}
