/*
 * Declares event handling and e-mail sending. The four event operations return an OperationResult
 * and hand back their data through an out parameter. E-mail sending instead wraps its
 * SendEmailResult in a Result and comes in a blocking and a Task-based form.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using System.Threading.Tasks;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface INotificationService
    {
        OperationResult InvokeEvent(InvokeEventParameter eventParameter,
            out InvokeEventReturnParameter  eventResult);
        OperationResult GetEvents(GetEventsParameter eventsParameter,
            out GetEventsReturnParameter eventsReturnParameter);
        OperationResult RemoveEvents(RemoveEventsParameter removeEventsParameter,
            out RemoveEventsReturnParameter removeEventsReturnParameter);
        OperationResult CleanupEvents(CleanupEventsParameter cleanupEventsParameter,
            out CleanupEventsReturnParameter cleanupEventsReturnParameter);
        Result<SendEmailResult> SendEmail(SendEmailArgs args);
        /// <summary>
        /// Takes the same SendEmailArgs as SendEmail, so both forms share one argument type.
        /// </summary>
        Task<Result<SendEmailResult>> SendEmailAsync(SendEmailArgs args);
    }
}
