/*
 * Recomputes the MD5 CHECKSUM of every script version inside an explicit database transaction and
 * bulk-saves the rows. On any exception the transaction is rolled back and an Error is returned,
 * so no checksum is left half-written. The three non-script fields are converted to text before
 * normalization, which changes what those lines can hold compared with passing the raw values.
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
    public class Script_010_SetScriptCheckSums : IStartupScript
    {

        public OperationResult Migrate(Entity context)
        {
            // The transaction is opened before the try, so an error while opening it is not caught
            // by this method and reaches the caller.
            context.Database.BeginTransaction();
            try
            {
                Fix_CheckSums(context);
                context.Database.CommitTransaction();
                return new OperationResult();
            }
            catch (Exception e)
            {
                context.Database.RollbackTransaction();
                return new Error(e, false);
            }
        }

        private static void Fix_CheckSums(Entity entity)
        {
            entity.SYS_SCRIPTSVERSIONS?.ForEach(item =>
                                               {
                                                   var sb = new StringBuilder();
                                                   // ToString is applied first, so the "null" marker
                                                   // appears on these three lines only if ToString
                                                   // itself returns null. SCRIPT is passed unchanged,
                                                   // and a null script still becomes "null".
                                                   sb.AppendLine(NormalizeForChecksum(item.SYS_SCRIPTSKP_ID.ToString()));
                                                   sb.AppendLine(NormalizeForChecksum(item.VERSION.ToString()));
                                                   sb.AppendLine(NormalizeForChecksum(item.SCRIPT));
                                                   sb.AppendLine(NormalizeForChecksum(item.STATUS.ToString()));
                                                   var itemData = sb.ToString();
                                                   if (!string.IsNullOrEmpty(itemData))
                                                       item.CHECKSUM =
                                                               string.Join("", BitConverter.ToString(MD5.HashData(Encoding.Default.GetBytes(itemData))).Split('-'));
                                               });
            entity.BulkSaveChanges();
        }

        /// <summary>
        /// Null becomes the literal text "null", and any other value uses its ToString result.
        /// </summary>
        internal static string NormalizeForChecksum(object? value) => value == null ? "null" : value.ToString();
    }
}
