/*
 * Builds a logic view of a configurator from a ConfiguratorItem, and version data is added to it
 * afterwards. The constructor first copies identity, rules, construction kit, master structure,
 * formulas and lookups, then header flags, groups and attributes. AssignFromConfiguratorVersion
 * later supplies the version ID, version, remark, GUI definitions and release status. CacheKey
 * joins the version ID with the load mode, so one version loaded in two modes gets two keys.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public class LogicConfiguratorItem : ConfiguratorInfo
    {
        public RuleHeaders RuleHeaders { get; set; }
        public ConstructionKitHeader ConstructionKitHeader { get; set; }

        public Guid? MasterStructureID { get; set; }

        public ConfiguratorLookups ConfiguratorLookups { get; set; }

        public ConfiguratorFormulas ConfiguratorFormulas { get; set; }

        public List<SimpleConfiguratorAttribute> ConfiguratorAttributes { get; set; }
        public bool HasRegeneration { get; set; }
        public bool HasPreventElementScriptExecution { get; set; }

        public LoadConfiguratorMode LoadConfiguratorMode { get; set; }

        /// <summary>
        /// Product code (ConfigurationAttributes.MD_BeschProdukt) for proposal header (ProposalHeaders.MD_BeschProdukt). Can contain type-substitution like {CabinetTypeFirstL100}
        /// </summary>
        public string ProductCodeMask { get; set; }

        /// <summary>
        /// Variant code (ConfigurationAttributes.MD_BeschVariante) for proposal header (ProposalHeaders.MD_BeschVariante). Can contain type-substitution like {CabinetTypeFirstL100}
        /// </summary>
        public string VariantCodeMask { get; set; }

        /// <summary>
        /// A null mask and an empty mask both count as absent.
        /// </summary>
        public bool HasProposalHeaderSubstitutionData => !string.IsNullOrEmpty(ProductCodeMask) || !string.IsNullOrEmpty(VariantCodeMask);

        public List<Guid> AllConfiguratorVersionIDs { get; set; }

        /// <summary>
        /// Die gefilterte Liste der ConfiguratorAttributes, die am STC angezeigt werden sollen.
        /// </summary>
        public IQueryable<SimpleConfiguratorAttribute> FilteredConfiguratorAttributes { get; set; }

        /// <summary>
        /// Indikator ob die Filterung der ConfiguratorAttributes für den STC schon durchgeführt wurde.
        /// </summary>
        /// <remarks>
        /// Die war notwendig da die Filterung über die ConfiguratorAttributes am STC selber die Laufzeit enorm beeinflusst hat.
        /// </remarks>
        public Boolean IsConfiguratorAttributeFilteringDone { get; set; }

        /// <summary>Gibt den vollständig qualifizierten key innerhalb des Memorycaches zurück.</summary>
        public string CacheKey => BuildCacheKey(ConfiguratorVersionID, LoadConfiguratorMode);

        /// <summary>
        /// AssignAttributes runs with mustKeepDescriptions false, so it never reads
        /// ConfiguratorAttributes while that list is still unset.
        /// </summary>
        public LogicConfiguratorItem(ConfiguratorItem configuratorItem)
        {
            this.Name = configuratorItem.Name;
            this.ConfiguratorID = configuratorItem.ConfiguratorID;
            this.RuleHeaders = configuratorItem.RuleHeaders;
            this.ConstructionKitHeader = configuratorItem.ConstructionKitHeader;
            this.MasterStructureID = configuratorItem.MasterStructureID;
            this.ConfiguratorFormulas = configuratorItem.ConfiguratorFormulas;
            this.ConfiguratorLookups = configuratorItem.ConfiguratorLookups;

            AssignHeaderPropertiesFromConfigurator(configuratorItem);
            AssignGroups(configuratorItem.ConfiguratorAttributeGroups);
            AssignAttributes(configuratorItem.ConfiguratorAttributes);
        }

        /// <summary>
        /// Rebuilds the list from scratch, one wrapper per input in input order. The old list is
        /// replaced, not merged.
        /// </summary>
        public void AssignAttributes(IList<ConfiguratorAttribute> configuratorAttributes, bool mustKeepDescriptions = false)
        {
            var simpleAttributes = new List<SimpleConfiguratorAttribute>();
            foreach (var attribute in configuratorAttributes)
            {
                string description = null;
                // ConfiguratorAttributes must be non-null here because Find is called on it. An
                // attribute with no match by ConfiguratorAttributeID gets a null description.
                if (mustKeepDescriptions)
                {
                    description = ((ConfiguratorAttribute)ConfiguratorAttributes.Find(item => ((ConfiguratorAttribute)item).ConfiguratorAttributeID == attribute.ConfiguratorAttributeID))?.Description;
                }

                simpleAttributes.Add(new SimpleConfiguratorAttribute(attribute, description));
            }

            ConfiguratorAttributes = simpleAttributes;
        }

        /// <summary>
        /// Replaces GuiDefinitions outright; AssignGuiDefinitions is the path that carries captions
        /// over.
        /// </summary>
        public void AssignFromConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem)
        {
            this.ConfiguratorVersionID = configuratorVersionItem.ConfiguratorVersionID;
            this.Version = configuratorVersionItem.Version;
            this.Remark = configuratorVersionItem.Remark;
            this.GuiDefinitions = configuratorVersionItem.GuiDefinitions;
            ConfiguratorReleaseStatus = configuratorVersionItem.ConfiguratorReleaseStatus;
        }

        /// <summary>
        /// Public, so header flags and masks can be refreshed without touching attributes, groups,
        /// rules or lookups.
        /// </summary>
        public void AssignHeaderPropertiesFromConfigurator(ConfiguratorItem configuratorItem)
        {
            ConfiguringExpandLevel = configuratorItem.ConfiguringExpandLevel;
            HasRegeneration = configuratorItem.HasRegeneration;
            HasPreventElementScriptExecution = configuratorItem.HasPreventElementScriptExecution;
            IsRealTimeConfiguring = configuratorItem.IsRealTimeConfiguring;
            IsRealTimeCalculation = configuratorItem.IsRealTimeCalculation;
            IsSuppressProgressbarWhileConfiguring = configuratorItem.IsSuppressProgressbarWhileConfiguring;
            ProductCodeMask = configuratorItem.ProductCodeMask;
            VariantCodeMask = configuratorItem.VariantCodeMask;
        }

        /// <summary>
        /// Joins the two with one space: name "Door" with a Version whose text is "3" gives "Door
        /// 3".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Name))
            {
                return this.Name + " " + this.Version;
            }
            return base.ToString();
        }

        /// <summary>
        /// The GUID's fixed-length default 36-character form is followed directly by the enum's
        /// name, so keys stay distinct without a separator.
        /// </summary>
        public static string BuildCacheKey(Guid configuratorVersionID, LoadConfiguratorMode loadConfiguratorMode)
        {
            return $"{configuratorVersionID}{loadConfiguratorMode}";
        }

        /// <summary>
        /// Merges scTokenKeyWord definitions with source definitions if the scTokenKeyWord is set in both gui definitions.
        /// With that configurator gui definitions keep they're token keywords during reprocessing even if the source(s) are changed.
        /// </summary>
        /// <param name="sourceGuiDefinitions">The source definitions.</param>
        public void AssignGuiDefinitions(GUIDefinitions sourceGuiDefinitions)
        {
            // Looks up each source definition by ObjectName in the current GuiDefinitions. If
            // there are no current definitions, nothing is copied.
            foreach (var sourceGuiDefinition in sourceGuiDefinitions.ToList())
            {
                var targetGuiDefinition = GuiDefinitions?.FindInDepth(item => item.ObjectName == sourceGuiDefinition.ObjectName);
                // Only a non-empty current caption overwrites the source's caption.
                if (!string.IsNullOrEmpty(targetGuiDefinition?.LocalizedCaption))
                {
                    sourceGuiDefinition.LocalizedCaption = targetGuiDefinition.LocalizedCaption;
                }
            }

            // The replacement has to follow the loop, because the lookups read the previous
            // definitions. A null source throws from ToList before anything changes.
            GuiDefinitions = sourceGuiDefinitions;
        }
    }
}
