/*
 * Delegate types for callbacks the script engine can invoke: writing a line, showing a message,
 * opening a special-requirements dialog and updating the configuration tree on the client, waiting
 * for background work, and showing, initializing and hiding a busy indicator.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    using System;
    using System.Collections.Generic;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

    public delegate void WriteLineDelegate(string text);

    public delegate void ShowMessageBoxDelegate(string text);

    public delegate void OpenSpecialRequirementsDialogOnClientDelegate(
        List<SpecialRequirement> specialRequirements);

    public delegate void UpdateConfigurationTreeOnClientDelegate();

    public delegate void ShowBusyIndicatorDelegate(string text);

    /// <summary>
    /// The sole delegate here with a return value: it returns a bool and receives an Action for the
    /// target to use.
    /// </summary>
    public delegate bool InitializeBusyIndicatorDelegate(Action callback);

    public delegate void HideBusyIndicatorDelegate();

    public delegate void WaitForBackgoundWorkerToBeFinishedDelegate();
}
