namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentCreatorRepository
    {
        /// <summary>
        /// A long text key as stored in the master unit row: surrounding blanks removed; no value gives an empty key.
        /// </summary>
        private static string CleanLongtextKey(string longtextKey) => longtextKey?.Trim() ?? string.Empty;
    }
}
