/*
 * Carries the input for copying element rules between construction kits: a source and a target
 * construction kit tree item, each with the configurator version it belongs to.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses
{
    public class ConstructionKitCopyElementRulesSettings
    {
        public TreeStructureItem<ConstructionKitItem> SourceConstructionKitTreeItem { get; set; }

        public TreeStructureItem<ConstructionKitItem> TargetConstructionKitTreeItem { get; set; }

        public Guid SourceConfiguratorVersionID { get; set; }

        public Guid TargetConfiguratorVersionID { get; set; }
    }
}
