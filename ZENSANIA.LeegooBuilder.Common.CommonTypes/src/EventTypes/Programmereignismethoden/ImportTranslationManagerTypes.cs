/*
 * Pairs the input and output of a translation-manager import. The input holds the proposal and
 * user. The return type carries the import path, a cancel flag and an error message.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ImportTranslationManagerArgs
{
    public ImportTranslationManagerArgs(Proposal proposal, LBUser leegooBuilderUser)
    {
        Proposal = proposal;
        LeegooBuilderUser = leegooBuilderUser;
    }

    public Proposal Proposal { get; set; }
    public LBUser LeegooBuilderUser { get; set; }
}

/// <summary>
/// Every member starts null or false until a handler fills it in.
/// </summary>
public class ImportTranslationManagerReturnArgs
{
    public string TranslationManagerImportPath { get; set; }
    public bool Cancel { get; set; }
    public string ErrorMessage { get; set; }
}
