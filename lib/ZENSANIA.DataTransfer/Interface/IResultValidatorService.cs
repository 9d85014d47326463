using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.DataTransfer.Interface
{
    /// <summary>Shows the messages of operation results to the user.</summary>
    public interface IResultValidatorService
    {
        /// <summary>Shows the result's message whatever its outcome.</summary>
        bool ShowAll(OperationResult result);

        /// <summary>Shows the result's message if it failed; true when an error was shown.</summary>
        bool ShowError(OperationResult result);
    }
}
