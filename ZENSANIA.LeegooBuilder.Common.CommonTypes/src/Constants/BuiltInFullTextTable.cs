namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Tables with a built-in full text index.
    /// </summary>
    public enum BuiltInFullTextTable
    {
        ElementText,
        ComponentText,
        ProposalDocument,
        ProjectDocument,
        StoredFile,
        ItemMaster,
        DataStructures
    }
}
