/*
 * Data contract bundling what a project grid loads: custom definitions, view column templates,
 * system codes, the login culture name and the active project filter with the values it was built
 * from. BuildProjectFilter sets FilterProject, MustShowFavoritesAlways and ProjectFilterValues
 * together from one set of control values, so the three stay consistent with each other.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    [DataContract]
    public class ProjectGridLoadSettings
    {
        [DataMember]
        public CustomDefinitionInfos CustomDefinitionInfos { get; set; }

        [DataMember]
        public SystemViews SystemViewColumnTemplateItemList { get; set; }

        [DataMember]
        public Dictionary<string, SystemViewColumnTemplateItem> DictionarySystemProjectViewColumnTemplates { get; set; }

        [DataMember]
        public Server.DataAccess.Core.Global.SysCodes SysCodes { get; set; }

        [DataMember]
        public string LoginCultureInfoName { get; set; }

        [DataMember]
        public Server.DataAccess.Core.Projects.FilterProject FilterProject{ get; set; }

        [DataMember]
        public bool MustSetFilterByUserSettings { get; set; }

        [DataMember]
        public bool MustShowFavoritesAlways { get; set; }

        [DataMember]
        public FilterControlItemValues ProjectFilterValues { get; set; }

        /// <summary>
        /// When the values are null or empty, FilterProject becomes null and
        /// MustShowFavoritesAlways becomes false, while ProjectFilterValues still stores the given
        /// values as they are.
        /// </summary>
        public void BuildProjectFilter(FilterControlItemValues projectFilterValues, Guid loginUserId)
        {
            this.FilterProject = ProjectFilterHelper.BuildProjectFilter(projectFilterValues, loginUserId, out var mustShowFavoritesAlways);
            this.MustShowFavoritesAlways = mustShowFavoritesAlways;
            this.ProjectFilterValues = projectFilterValues;
        }
    }
}
