/*
 * Writes incoming values into a project's custom definition values, taken either from "Name=Value"
 * text or from a CRM gateway data item. Each public method loads the project by ID only when none
 * is passed, then hands the name and value to SetProjectCustomDefinitionValue. That method loads
 * the values on first use and writes either the pricing requirement or the string value. Malformed
 * text, a missing project and unknown names are dropped without error, and the changes stay on the
 * in-memory project.
 */
using System;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService
    {
        public void AddProjectCustomDefinitionValue(Guid internalProjectId, string value, bool requirement = false, Project project = null)
        {
            project ??= GetProject(internalProjectId);
            // -1 for null or for text without '=', 0 for a leading '='; both are rejected below.
            // "Color = red" gives the trimmed name "Color" and the untrimmed value " red".
            var separator = value?.IndexOf('=') ?? -1;
            if (project == null || separator <= 0)
                return;
            SetProjectCustomDefinitionValue(project, value.Substring(0, separator).Trim(), value.Substring(separator + 1), requirement);
        }

        public void AddProjectCustomDefinitionValues(Guid internalProjectId, string values, bool requirement = false, Project project = null)
        {
            // Loaded once and passed on, so the entries reuse it; "A=1;B=2\n" splits into two
            // calls, with empty entries removed.
            project ??= GetProject(internalProjectId);
            foreach (var value in values?.Split(new[] { ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>())
                AddProjectCustomDefinitionValue(internalProjectId, value, requirement, project);
        }

        public void AddProjectCustomDefinitionValues(Guid internalProjectId, CrmGatewayLeegooBuilderDataItem dataItem, bool requirement = false, Project project = null)
        {
            project ??= GetProject(internalProjectId);
            // A data item without a property name is ignored, while its DataValue is passed on as
            // is, null included.
            if (project == null || string.IsNullOrEmpty(dataItem?.PropertyName))
                return;
            SetProjectCustomDefinitionValue(project, dataItem.PropertyName, dataItem.DataValue, requirement);
        }

        /// <summary>
        /// Sets the project's value of the named custom definition (its values are loaded when the project has none);
        /// a name the project has no value item for is passed over.
        /// </summary>
        private void SetProjectCustomDefinitionValue(Project project, string customPropertyName, string value, bool requirement)
        {
            // Values are loaded only when the collection is null or empty, so values already
            // present keep their in-memory edits.
            if (project.ProjectCustomDefinitionValues == null || !project.ProjectCustomDefinitionValues.Any())
                IdentityService.Repository<IProjectsRepository>().LoadCustomDefinitionValues(project);
            var item = project.ProjectCustomDefinitionValues?[customPropertyName];
            // A name with no item, or no values at all, ends the call without change.
            if (item == null)
                return;
            if (requirement)
                item.PricingRequirement = value;
            else
                item.StringValue = value;
        }
    }
}
