/*
 * Script extensions that turn an OperationResult into a client message box: ShowMessageBox always
 * shows one, and ShowMessageBoxIfError forwards to it only for failed results, so successes stay
 * silent.
 */
using System;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

[IsScriptRelevant]
public static class OperationResultExtensions
{
    public static void ShowMessageBox(this ScriptEngineBase script, OperationResult result)
    {
        var messageBoxImage = result.Successful ? MessageBoxImage.Information : MessageBoxImage.Error;
        var caption         = result.Successful ? "Success" : "Error";
        var message         = result.ShortMessage;
        // An empty ShortMessage is replaced by a generic line that matches the outcome, so the box
        // never shows blank text.
        if (message.IsNullOrEmpty())
            message = result.Successful ? "Operation was successfull" : "Operation failed";
        // When details are present, they follow the short message after one empty line.
        if (result.DetailedMessage.IsNotNullOrEmpty())
            message += Environment.NewLine + Environment.NewLine + result.DetailedMessage;

        script.ScriptContext.ClientCommunicationService.ShowMessageBox(
            message, 
            caption,
            MessageBoxButton.OK, 
            messageBoxImage,
            MessageBoxResult.None, false);
    }


    public static void ShowMessageBoxIfError(this ScriptEngineBase script, OperationResult result)
    {
        if (result.Successful)
            return;

        ShowMessageBox(script, result);
    }

}
