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
        Appendix,
        // travel mode's name for overwriting the proposal it carries back (the import knows Overwrite)
        Replace = Overwrite
    }
}
