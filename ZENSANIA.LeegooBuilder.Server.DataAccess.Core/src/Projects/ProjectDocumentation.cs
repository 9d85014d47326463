namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// The documentation of a project; the CRM import writes its HTML text.
    /// </summary>
    public class ProjectDocumentation
    {
        public HTMLDocumentationItem HTMLDocumentationItem { get; set; } = new HTMLDocumentationItem();
    }
}
