/*
 * Recomputes each LBUser checksum over fifteen protected fields, including ExternalCredentials.
 * The fields are written one per line, with null shown as the text null. The MD5 of that text, as
 * uppercase hex, becomes Checksum, and all users are saved in one bulk call.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_003_AddExternalCredentialsToProtectedFields : IStartupScript
    {
        public OperationResult Migrate(Entity entity)
        {
            try
            {
                Fix_CheckSums(entity);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(new StartupScriptException(GetType().Name, "Startup script execution error", ex));
            }
        }

        private void Fix_CheckSums(Entity entity)
        {
            entity.LBUser?.ForEach(item =>
            {
                // Field order and each value's ToString form feed the hash, so reordering or
                // adding a field changes every checksum. For example, IsPassive false and PersonID
                // null start the text with the lines "False" and "null".
                var concatenatedProtectedColumnsValue = new StringBuilder();
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.IsPassive));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.PersonID));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.LoginName));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.IsAutoLoginAllowed));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.MasterStructureID));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.SystemViewHeaderID));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.IsTranslator));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.SelectedProfileID));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.IsDefaultUser));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.Department));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.UserID));
                // The password bytes become text through Encoding.Default, the same encoding used
                // for hashing below, so the result depends on the runtime's default encoding.
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.Password != null ? Encoding.Default.GetString(item.Password) : null));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.WindowsLogin));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.AccountDomainSID));
                concatenatedProtectedColumnsValue.AppendLine(TrueValue(item.ExternalCredentials));

                var value = concatenatedProtectedColumnsValue.ToString();
                if (value.Length != 0)
                {
                    // BitConverter gives "0A-1B-..."; removing the dashes leaves 32 hex digits for
                    // the 16-byte digest.
                    item.Checksum = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.Default.GetBytes(value))).Replace("-", string.Empty).ToUpper();
                }
            });

            entity.BulkSaveChanges();
        }
        
        /// <summary>
        /// Maps null to the literal "null", so a null field and a field holding the string "null"
        /// produce the same line and the same checksum.
        /// </summary>
        internal static string TrueValue(object value)
        {
            if (value == null)
            {
                return ("null");
            }
            return value.ToString();
        }
    }
}
