namespace ZENSANIA.LeegooBuilder.Business.Contracts.Api.Components
{
    /// <summary>
    /// A proposal component as the API names it; proposal list filters address its fields as
    /// "Component.&lt;property name&gt;" keys.
    /// </summary>
    public class Component
    {
        public string CatalogueID { get; set; }

        public string ElementID { get; set; }
    }
}
