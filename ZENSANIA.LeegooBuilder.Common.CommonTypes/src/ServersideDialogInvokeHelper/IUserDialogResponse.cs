/*
 * Exposes a finished user dialog's boolean result, an operation result, and typed getters that
 * read each entered value by its form item id.
 */
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ServersideDialogInvokeHelper
{
    public interface IUserDialogResponse
    {
        bool DialogResult { get; }
        OperationResult OperationResult { get; }
        string GetString(string id);
        List<string> GetStringList(string id);
        int GetInt(string id);
        double GetDouble(string id);
        bool GetBoolean(string id);
    }
}
