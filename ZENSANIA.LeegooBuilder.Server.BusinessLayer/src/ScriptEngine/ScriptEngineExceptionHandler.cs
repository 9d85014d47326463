/*
 * Turns an exception thrown by a custom script into a user-facing report. It adds the script name,
 * the script line number, and the creator and modifier with their timestamps. The line number is
 * parsed once in the constructor from the stack traces along the inner-exception chain. Indicate
 * decides how the failure surfaces: it ignores it, rethrows it, shows a message box in debug mode,
 * or throws a ScriptException. RefurbishedException builds the same ScriptException for the caller
 * to throw.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using System;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public class ScriptEngineExceptionHandler
{
    private readonly IScriptingService _owner;
    private readonly CustomScriptDto _customScript;
    private readonly Exception _exception;
    private readonly int _line;

    public ScriptEngineExceptionHandler(IScriptingService owner, CustomScriptDto customScript, Exception exception)
    {
        _owner = owner;
        _customScript = customScript;
        _exception = exception;
        _line = ParseLine();
    }

    private int ParseLine()
    {
        var regex = "(?<=(MainModule.SourceCodeEditorUtilities.Scripting.ScriptFile.)(.*)(:)(\\w*)(\\s))(\\d*)";

        for (Exception ex = _exception; ex != null; ex = ex.InnerException)
        {
            if (ex.StackTrace is null)
                continue;

            foreach (Match match in Regex.Matches(ex.StackTrace, regex))
            {
                // `\d*` can match an empty string, which TryParse rejects, and a line of zero is
                // skipped; -1 means no frame was found.
                if (int.TryParse(match.Value, out var line) && line != 0)
                    return line;
            }
        }

        return -1;
    }


    private void RaiseException()
    {
        // ToString supplies the full report as the message, and the original exception stays
        // attached as the inner exception.
        throw new ScriptException(_customScript, ToString(), _exception);
    }

    private void IndicateAsMessageBox()
    {
        if (_owner == null)
            return;

        var clientComm = _owner.GetClientCommunicationService();
        clientComm.ShowMessageBox($"{this}{Environment.NewLine}{Environment.NewLine}{_exception?.StackTrace}",
            "Error in custom script", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
    }

    private static string FormatLocalTimestamp(DateTime value)
    {
        try
        {
            // Falls back to the unconverted value if ToLocalTime throws
            // ArgumentOutOfRangeException.
            var localValue = value.ToLocalTime();
            return localValue.ToString();
        }
        catch (ArgumentOutOfRangeException)
        {
            return value.ToString();
        }
    }

    public override string ToString()
    {
        // Each part has its own default, so a null script or exception still gives a readable
        // report.
        var scriptName = _customScript?.Name ?? "(unknown)";
        var exceptionMessage = _exception?.Message ?? @"Unknown error in custom script";
        var creationDate = _customScript == null ? string.Empty : FormatLocalTimestamp(_customScript.CreationDate);
        var modificationDate = _customScript == null ? string.Empty : FormatLocalTimestamp(_customScript.ModificationDate);

        return $"{exceptionMessage}{Environment.NewLine} Position: custom script '{scriptName}', line {_line}." +
               $"{Environment.NewLine}{Environment.NewLine}This script was created by {_customScript?.CreatorName} at {creationDate}." +
               $"{Environment.NewLine}Last modification by {_customScript?.ModifierName} at {modificationDate}.{Environment.NewLine}";
    }

    public void Indicate()
    {
        // A script that says it is not implemented has not failed: the exception stays in the
        // script's result, where the program event service reads it as "not configured".
        if (_exception is ScriptNotImplementedException)
            return;

        if (_customScript == null)
        {
            // With no script to report on, the original exception is rethrown and keeps its stack
            // trace.
            if (_exception is not null)
                ExceptionDispatchInfo.Capture(_exception).Throw();

            return;
        }

        // Failures in the configuration-open and configuration-closed events are dropped silently.
        if (_customScript.Name == ProgramEventTypes.ConfigurationOpen.ToString() ||
            _customScript.Name == ProgramEventTypes.ConfigurationClosed.ToString())
        {
            return;
        }

        // The busy indicator is cleared first, so the client does not stay blocked after a
        // failure.
        _owner?.GetClientCommunicationService()?.SetBusyIndicator(new BusyIndicatorState { IsBusy = false }, false);

        if (_customScript.RunningInDebugMode)
            IndicateAsMessageBox();
        else
            RaiseException();
    }

    /// <summary>
    /// Unlike the thrown report, this message also appends the stack trace.
    /// </summary>
    public Exception RefurbishedException()
    {
        var custom = _customScript;
        return new ScriptException(custom, $"{this}{Environment.NewLine}{Environment.NewLine}{_exception?.StackTrace}",
            _exception);
    }
}
