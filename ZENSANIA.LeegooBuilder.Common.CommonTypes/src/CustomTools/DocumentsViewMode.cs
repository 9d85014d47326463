namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools
{
    /// <summary>
    /// Which documents the documents view shows.
    /// </summary>
    public enum DocumentsViewMode
    {
        ProjectDocuments,
        ProposalDocuments
    }
}
