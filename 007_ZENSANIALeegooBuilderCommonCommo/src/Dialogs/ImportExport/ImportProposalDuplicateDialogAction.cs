namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport
{
    /// <summary>
    /// What to do with an imported proposal that exists already.
    /// </summary>
    public enum ImportProposalDuplicateDialogAction
    {
        Skip,
        Overwrite,
        OverwriteNoCheck,
        Replace,
        Appendix
    }
}
