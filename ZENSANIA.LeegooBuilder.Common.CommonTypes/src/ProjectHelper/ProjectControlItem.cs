/*
 * Binds one project input field. The base class takes the name, codes, texts and flags, and
 * reaches this item's value sources only through the GetItemSourcesBase override, which returns
 * ItemSources as it stands at call time.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    /// <summary>
    /// Display and binding model for one project input field; ControlName starts with "Project.".
    /// </summary>
    public class ProjectControlItem : ControlItemBase
    {
        public ControlItemSourcesBase ItemSources { get; set; }

        protected override string PrefixClassName => "Project";

        public ProjectControlItem(string controlName,
            SysCodes sysCodes,
            string translatedDescription,
            BaseCustomDefinitionInfo customDefinitionInfo,
            ControlItemSourcesBase itemSources,
            string fontFormat,
            bool required,
            bool isEnabled,
            bool isCustomDefinition)
            : base(controlName, sysCodes, translatedDescription, customDefinitionInfo, fontFormat, required, isEnabled, isCustomDefinition)
        {
            // Runs after the base constructor, so during that constructor ItemSources is still
            // null.
            ItemSources = itemSources;
        }

        protected override ControlItemSourcesBase GetItemSourcesBase()
        {
            return ItemSources;
        }
    }
}
