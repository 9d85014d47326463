/*
 * Pairs the input and output of a translation-manager export. The input holds the proposal and
 * user. The return type carries the export path, a cancel flag and an error message for the caller
 * to check.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ExportTranslationManagerArgs
{
    public ExportTranslationManagerArgs(Proposal proposal, LBUser leegooBuilderUser)
    {
        Proposal = proposal;
        LeegooBuilderUser = leegooBuilderUser;
    }

    public Proposal Proposal { get; set; }
    public LBUser LeegooBuilderUser { get; set; }
}

/// <summary>
/// Every member starts null or false, so an untouched instance reports no path, no cancel and no
/// error.
/// </summary>
public class ExportTranslationManagerReturnArgs
{
    public string TranslationManagerExportPath { get; set; }
    public bool Cancel { get; set; }
    public string ErrorMessage { get; set; }
}
