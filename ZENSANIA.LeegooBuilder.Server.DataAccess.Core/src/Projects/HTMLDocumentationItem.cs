namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// A documentation text in HTML.
    /// </summary>
    public class HTMLDocumentationItem
    {
        public string DocumentationText { get; set; } = string.Empty;
    }
}
