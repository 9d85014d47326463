using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// Members the CRM import uses.
    /// </summary>
    public partial class Project
    {
        /// <summary>
        /// The project's documentation (not stored with the project row).
        /// </summary>
        public ProjectDocumentation Documentation { get; set; }

        /// <summary>
        /// The project's properties by their path in the CRM gateway's local data model, with one entry per loaded
        /// custom value ("LeegooBuilderDataModel.Project.ProjectCustomDefinitionValues.Name").
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, CrmGatewayPropertyInfo> PropertyCache
        {
            get
            {
                var result = CrmPropertyCache.Get(typeof(Project));
                if (ProjectCustomDefinitionValues != null)
                {
                    foreach (var item in ProjectCustomDefinitionValues.Where(item => !string.IsNullOrEmpty(item?.CustomPropertyName)))
                    {
                        var name = item.CustomPropertyName;
                        var entry = CrmPropertyCache.CustomDefinitionEntry($"LeegooBuilderDataModel.Project.{nameof(ProjectCustomDefinitionValues)}",
                            nameof(ProjectCustomDefinitionValueItem), name, item.CustomDataType, true, (root, value) =>
                            {
                                var valueItem = ((Project)root).ProjectCustomDefinitionValues?[name];
                                if (valueItem != null)
                                    valueItem.StringValue = value;
                            });
                        result[entry.FullyQualifiedPropertyName] = entry;
                    }
                }
                return result;
            }
        }
    }
}
