namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    public partial class ProjectCustomDefinitionValues
    {
        /// <summary>
        /// The values keyed by project id and entry text "Name=Value" (e.g. "{project id}Color=Red"), built anew on each read.
        /// </summary>
        public Dictionary<string, ProjectCustomDefinitionValueItem> Collection
        {
            get
            {
                var result = new Dictionary<string, ProjectCustomDefinitionValueItem>();
                foreach (var item in this.Where(item => item != null))
                    result[$"{item.ProjectID}{item.CustomPropertyName}={item.StringValue}"] = item;
                return result;
            }
        }
    }
}
