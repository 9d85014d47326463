/*
 * Declares the callback types that EventDelegates bundles for script code: output, logging, a
 * message box, a busy indicator, waiting for a background worker, and client refreshes. Most of
 * them take a string or nothing and return nothing.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Definitions
{
    public delegate void WriteLineDelegate(string text);
    public delegate void AddLogDelegate(string text);
    public delegate bool InitializeBusyIndicatorDelegate(Action callback);
    public delegate void ShowMessageBoxDelegate(string text);
    public delegate void ShowBusyIndicatorDelegate(string text);
    public delegate void HideBusyIndicatorDelegate();
    public delegate void WaitForBackgoundWorkerToBeFinishedDelegate();
    public delegate void UpdateConfigurationTreeOnClientDelegate();
    public delegate void UpdateSelectedProposalInProposalListDelegate();
    public delegate void UpdateSelectedProjectInProjectListDelegate();
}
