/*
 * Keeps an in-memory tree of custom tools (ribbon pages, page groups, command groups, commands and
 * context menu items) together with their per-language descriptions and per-group rights, and
 * writes changes back through repositories. GetCustomToolInfos is the entry point: it loads the
 * tool tree into a globally cached entry, loads the dictionary and the rights, links both onto the
 * tools, makes sure a fixed set of static view items and their categories exists, and then builds
 * a parallel tree of CustomToolInfo objects for callers. Edits come back as CustomToolInfo
 * objects, are copied onto the tool entities, marked for insert or update, and written by Save,
 * which stores the tree first and then each tool's dictionary and rights. Rights carry checksums
 * that are checked when they are linked and refreshed before they are saved. Creating, deleting
 * and looking up infos all read CustomToolInfos, so GetCustomToolInfos must have run on the
 * instance first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ProgramId = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ProgramId;
using ToolType = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ToolType;
using ToolCommandType = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ToolCommandType;

// ReSharper Disable All

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTools
{
    using CustomTools = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTools;

    /// <summary>
    /// Holds two views of the same tools: CustomTools, the entity tree that is saved, and
    /// CustomToolInfos, a tree of copies handed to callers. Methods that change one tree do not
    /// update the other unless they do so explicitly.
    /// </summary>
    public class CustomToolsService : ServiceBase
    {
        /// <summary>
        /// Supplies the checks for whether a ribbon object may be inserted or deleted, and the
        /// message term used when it may not.
        /// </summary>
        internal IServerValidator ServerValidator;
        /// <summary>
        /// Supplies the language codes (the "SPRACHE_IF" set) that decide which description
        /// languages each tool should carry.
        /// </summary>
        internal ISysCodesService SysCodesService;
        internal ILBUsersService LbUsersService;
        internal ICachingService CachingService;
        /// <summary>
        /// Verifies the checksum of each right when it is linked to a tool, and recomputes it
        /// before each right is saved.
        /// </summary>
        internal ChecksumValidator checksumValidator;
        /// <summary>
        /// Backing field for LbUserGroups. It is filled on first use and then kept for the lifetime
        /// of this instance.
        /// </summary>
        LBUsergroups lbUserGroupsCache;

        /// <summary>
        /// Unlike the other caches, this tree is not held on the instance. It is read from and
        /// written to the caching service's global data under the key "CustomTools", so other
        /// service instances using the same cache see the same tree. GetCustomTools treats a null
        /// result as "not loaded".
        /// </summary>
        private CustomTools CustomTools
        {
            get
            {
                return CachingService.GlobalData.Get<CustomTools>("CustomTools");
            }
            set
            {
                CachingService.GlobalData.Store<CustomTools>("CustomTools", value);
            }
        }

        /// <summary>
        /// The caller-facing tree. It is rebuilt only by GetCustomToolInfos; CreateCustomToolInfo
        /// and DeleteCustomTool add items to it or remove them.
        /// </summary>
        private TreeStructure<CustomToolInfo> CustomToolInfos { get; set; }
        /// <summary>
        /// Every right loaded from the repository, for all tools. It is cached per instance and
        /// cleared on a forced reload.
        /// </summary>
        private CustomToolRights CustomToolRights { get; set; }
        /// <summary>
        /// Every description entry for all tools. Entries are shared by reference with each tool's
        /// own Dictionary after LinkCustomToolsDescriptions runs.
        /// </summary>
        private CustomToolsDictionary CustomToolsDictionary { get; set; }

        public CustomToolsService(			
            IServerValidator serverValidator,
            ISysCodesService sysCodesService,
            ILBUsersService lbUsersService,
            ICachingService cachingService,
            IIdentityService identityService,
            ChecksumValidator checksumValidator
            )
            : base(identityService)
        {
            this.ServerValidator = serverValidator;
            this.SysCodesService = sysCodesService;
            this.LbUsersService = lbUsersService;
            this.CachingService = cachingService;
            this.checksumValidator = checksumValidator;
        }

        /// <summary>
        /// The language used for new description entries, and for the lookups that decide whether a
        /// tool already has a description in the current user's language.
        /// </summary>
        string LoginLanguage
        {
            get
            {
                return this.IdentityService.LoginLanguage;
            }
        }

        /// <summary>
        /// Loads the tool tree once; later calls return at once while the cache holds a tree. If
        /// the dictionary is already loaded, descriptions are linked right away. In any case
        /// EnsureExistanceOfStaticViewItems loads the dictionary, which links them. Static items
        /// may be created and saved here, so the loaded tree can differ from the database until
        /// that save finishes.
        /// </summary>
        private void GetCustomTools()
        {
            if (CustomTools != null) return;

            var customToolsRepository = IdentityService.Repository<ICustomToolsRepository>();

            CustomTools = customToolsRepository.LoadCustomTools();

            LinkCustomToolsDescriptions();

            EnsureExistanceOfStaticViewItems(CustomTools);
        }

        /// <summary>
        /// Rights are loaded only when none are cached. Linking reads CustomTools, so the tool tree
        /// must already be loaded; GetCustomToolInfos keeps that order.
        /// </summary>
        public CustomToolRights GetToolRights()
        {
            if (CustomToolRights == null)
            {
                var customToolRightsRepository = IdentityService.Repository<ICustomToolRightsRepository>();

                CustomToolRights = customToolRightsRepository.LoadRights();
            }

            // Linking runs on every call, even when the rights are cached. A right that a tool
            // already holds is not added again.
            LinkCustomToolRights(CustomToolRights);

            return CustomToolRights;
        }

        /// <summary>
        /// Walks every tool except the root, which the depth-first enumeration yields first. It
        /// attaches each loaded right whose ToolID matches the tool. A right with a bad checksum
        /// aborts the whole linking with a SecurityException, even if some tools were already
        /// linked.
        /// </summary>
        private void LinkCustomToolRights(CustomToolRights customToolRights)
        {
            foreach (var customTool in CustomTools.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList())
            {
                foreach (var right in customToolRights.Where(item => item.ToolID == customTool.Value.ToolID))
                {
                    if (!checksumValidator.IsChecksumValid(right))
                    {
                        throw new System.Security.SecurityException($"Invalid checksum of custom tool right item (Id: '{right.ToolRightID}').");
                    }

                    // Matching on ToolRightID keeps repeated calls from attaching the same right
                    // twice.
                    if (customTool.Value.CustomToolRights.Any(existing => existing.ToolRightID == right.ToolRightID)) continue;

                    customTool.Value.CustomToolRights.Add(right);
                }
            }
        }

        /// <summary>
        /// Loaded once per instance. The link step after loading is what gives each tool its
        /// Dictionary when the tool tree was loaded before the dictionary.
        /// </summary>
        public CustomToolsDictionary GetDictionary()
        {
            if (CustomToolsDictionary != null) return CustomToolsDictionary;

            var customToolsDictionaryRepository = IdentityService.Repository<ICustomToolsDictionaryRepository>();

            CustomToolsDictionary = customToolsDictionaryRepository.LoadDictionary();

            LinkCustomToolsDescriptions();

            return CustomToolsDictionary;
        }

        /// <summary>
        /// Runs only when both the tree and the dictionary are loaded, so it is called from both
        /// loaders and the later of the two does the work. Each tool's Dictionary is replaced, not
        /// merged: any entry only in the old collection is dropped from that tool. The entries
        /// added are the same objects as in CustomToolsDictionary.
        /// </summary>
        private void LinkCustomToolsDescriptions()
        {
            if (CustomTools is null || CustomToolsDictionary is null) return;

            foreach (var customTool in CustomTools.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList().Select(treeStructureItem => treeStructureItem.Value))
            {
                customTool.Dictionary = new CustomToolsDictionary();

                foreach(var dictionaryEntry in CustomToolsDictionary.Where(d => d.ToolID == customTool.ToolID))
                {
                    customTool.Dictionary.Add(dictionaryEntry);
                }
            }
        }

        /// <summary>
        /// Fills the info's GroupRightsDictionary, keyed by the group id as a string. A right
        /// counts as granted only when Permission is exactly 1; null or 0 gives false. When a group
        /// has several rights, the last one wins.
        /// </summary>
        private void LinkGroupRights(CustomToolInfo customToolInfo)
        {
            foreach (var right in CustomToolRights.Where(c => c.ToolID == customToolInfo.ToolId))
            {
                // Indexer assignment overwrites any earlier value for the same group key instead
                // of throwing.
                customToolInfo.GroupRightsDictionary[right.GroupID.ToString()] = right.Permission.GetValueOrDefault() == 1;
            }
        }

        /// <summary>
        /// Searches the whole entity tree depth-first, root excluded, and returns the first match
        /// or null. The cost grows with the number of tools.
        /// </summary>
        private TreeStructureItem<CustomTool> FindCustomToolByToolId(Guid customToolId)
        {
            return
                CustomTools.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList().FirstOrDefault(
                    treeStructureItem => treeStructureItem.Value.ToolID == customToolId);
        }

        /// <summary>
        /// Adds a new, non-static tool to the entity tree, under the given parent or at the top
        /// level when the parent id is null. An id that names no tool throws instead of falling
        /// back to the top level. CustomToolInfos must be non-null because of the BeginInit call,
        /// and CustomToolsDictionary must be loaded. The tool is written to the database only when
        /// saveToDatabase is true; otherwise it stays in memory until a later Save.
        /// </summary>
        private CustomTool CreateCustomTool(Guid? parentCustomToolId, ProgramId programId, ToolType toolType, string description, bool saveToDatabase = false)
        {
            TreeStructureItem<CustomTool> parentTreeStructureItem = null;

            // Resolving the parent before building the new item means that a missing parent throws
            // before anything has been added to either tree.
            if (parentCustomToolId != null)
            {
                parentTreeStructureItem = FindCustomToolByToolId((Guid)parentCustomToolId);
                if (parentTreeStructureItem == null)
                {
                    throw new InstanceNotFoundException(string.Format(
                        "Error creating customToolEdit.\nParentCustomToolInfo with ToolId {0} not found!",
                        parentCustomToolId));
                }
            }

            // The id comes from the repository and is not generated locally. Type and ProgramFlag
            // are stored as the integer codes that CustomToolInfo produces.
            var newItem = new CustomTool
                        {
                            ToolID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                            Type = CustomToolInfo.ToolTypeToInt(toolType),
                            ProgramFlag = CustomToolInfo.ProgramIdToInt(programId),
                            IsStaticBool = false};

            // The nested BeginInit/EndInit pairs bracket the insertion into the tree.
            CustomToolInfos.BeginInit();

            if (parentTreeStructureItem != null)
            {
                newItem.ParentID = parentCustomToolId;
                CustomTools.BeginInit();
                parentTreeStructureItem.Children.Add(newItem);
                CustomTools.EndInit();
            }
            else
            {
                CustomTools.Root.RootTreeItem.Children.Add(newItem);
            }
            CustomToolInfos.EndInit();

            // Creation of required CustomTool dictionary entry.
            newItem.Dictionary = new CustomToolsDictionary();
            // Only the login-language entry gets the caller's description, and only this entry is
            // also added to CustomToolsDictionary.
            var determineEntry = new CustomToolsDictionaryEntry {Description = description};
            determineEntry.ToolsDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            determineEntry.ToolID = newItem.ToolID;
            determineEntry.Language = this.LoginLanguage;
            newItem.Dictionary.Add(determineEntry);
            // Also add it to the dictionary reference.
            CustomToolsDictionary.Add(determineEntry);
            
            // Add a dictionary entry for each defined supported language that can be missing...
            SysCodesService.GetSysCodes("SPRACHE_IF", this.LoginLanguage).ForEach(item =>
            {
                if (newItem.Dictionary.Any(item2 => item2.Language.Equals(item.ShortText, StringComparison.InvariantCultureIgnoreCase))) return;
                var dictionaryEntry = new CustomToolsDictionaryEntry();
                dictionaryEntry.Language = item.ShortText;
                dictionaryEntry.Description = string.Empty;
                dictionaryEntry.ToolsDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                dictionaryEntry.ToolID = newItem.ToolID;
                newItem.Dictionary.Add(dictionaryEntry);                
            });

            if (saveToDatabase) Save();

            return newItem;
        }

        /// <summary>
        /// Creates a tool under the given tree item and returns it as found again in the entity
        /// tree. A parent whose Value is null is the root, so the new tool becomes a top-level item
        /// with no ParentID. The customTools argument is not read; the tool always goes into the
        /// cached CustomTools tree.
        /// </summary>
        private TreeStructureItem<CustomTool> CreateCustomToolTreeStructureItem(TreeStructure<CustomTool> customTools, ProgramId programId, ToolType tooltype, TreeStructureItem<CustomTool> parentTreeStructureItem, string description)
        {
            Guid? parentTreeStructureItemToolID = null;
            if (parentTreeStructureItem.Value != null)
            {
                parentTreeStructureItemToolID = parentTreeStructureItem.Value.ToolID;
            }

            // Create new custom tool...
            var customTool = this.CreateCustomTool(parentTreeStructureItemToolID, programId, tooltype, description);
            if (parentTreeStructureItem.Value != null)
            {
                customTool.ParentID = parentTreeStructureItem.Value.ToolID;
            }
            // Return new custom tool from the tree.
            return this.FindCustomToolByToolId(customTool.ToolID);
        }

        /// <summary>
        /// Adds a category (a RibbonPageGroup) under a static view unless one of its children
        /// already has a description in the login language that equals the given text. It returns
        /// whether it added one, so the caller can decide whether to save. The language match here
        /// is exact, while other lookups in this class ignore case.
        /// </summary>
        private bool AddStaticCategoryItem(TreeStructure<CustomTool> customTools, TreeStructureItem<CustomTool> viewItem, string description, ProgramId programId)
        {
            if(viewItem.Children.Any(child => child.Value.Dictionary.Any(d => d.Language == LoginLanguage && d.Description == description)))
                return false;

            // Create category tool...
            this.CreateCustomToolTreeStructureItem(customTools, programId, ToolType.RibbonPageGroup, viewItem, description);
            return true;
        }

        /// <summary>
        /// Makes sure that one static view item for the program id exists at the top level, with
        /// its categories and with non-empty descriptions. It returns true when anything changed.
        /// The view is found by ProgramFlag, so a view whose description was renamed is still
        /// reused. Setting IsStaticBool does not count as a change on its own.
        /// </summary>
        private bool AddStaticViewItem(TreeStructure<CustomTool> customTools, ProgramId programId, string description, params string[] staticCategories)
        {
            // Search for static view item...
            var staticViewItemTreeItem = customTools.Root.RootTreeItem.Children.FirstOrDefault(i => i.Value.ProgramFlag == CustomToolInfo.ProgramIdToInt(programId));
            var modified = false;
            if (staticViewItemTreeItem == null) // Discovered item not found --> add new one.
            {
                staticViewItemTreeItem = this.CreateCustomToolTreeStructureItem(customTools, programId, ToolType.StaticView, customTools.Root.RootTreeItem, description);
                modified = true;
            }
            staticViewItemTreeItem.Value.IsStaticBool = true;
                
            // Add static category items...
            foreach(var category in staticCategories)
                modified |= AddStaticCategoryItem(customTools, staticViewItemTreeItem, category, programId);
                
            // Each item should have a dictionary...
            if (staticViewItemTreeItem.Value.Dictionary.All(x => !string.Equals(x.Language, LoginLanguage, StringComparison.InvariantCultureIgnoreCase)))
            {
                var newDictionaryEntry = new CustomToolsDictionaryEntry();
                newDictionaryEntry.ToolsDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                newDictionaryEntry.ToolID = staticViewItemTreeItem.Value.ToolID;
                newDictionaryEntry.Language = this.LoginLanguage;
                newDictionaryEntry.Description = description;
                staticViewItemTreeItem.Value.Dictionary.Add(newDictionaryEntry);
                // Also add to CustomToolsDictionary list.
                this.CustomToolsDictionary.Add(newDictionaryEntry);
                modified = true;
            }

            // Fills every blank description, including the padding entries CreateCustomTool made
            // for other languages, with the view's text.
            if (staticViewItemTreeItem.Value.Dictionary.Any(x => string.IsNullOrEmpty(x.Description)))
            {
                foreach (var emptyDicEntry in staticViewItemTreeItem.Value.Dictionary.Where(x => string.IsNullOrEmpty(x.Description)))
                {
                    emptyDicEntry.Description = description;
                    modified = true;
                }
            }

            // StaticCategoryItem can also have a missing Dictionary...
            foreach (var staticCategoryItem in staticViewItemTreeItem.Children)
            {
                // Each item should have a dictionary...
                if (staticCategoryItem.Value.Dictionary.All(x => !string.Equals(x.Language, LoginLanguage, StringComparison.InvariantCultureIgnoreCase)))
                {
                    var newDictionaryEntry = new CustomToolsDictionaryEntry();
                    newDictionaryEntry.ToolsDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                    newDictionaryEntry.ToolID = staticCategoryItem.Value.ToolID;
                    newDictionaryEntry.Language = this.LoginLanguage;
                    // For a category, any existing non-empty description in another language is
                    // reused first; the view's text is the fallback. For example, a category
                    // holding only a German "Firmen" gets a login-language entry "Firmen".
                    newDictionaryEntry.Description = staticCategoryItem.Value.Dictionary.FirstOrDefault(d => !string.IsNullOrEmpty(d.Description))?.Description ?? description;
                    staticCategoryItem.Value.Dictionary.Add(newDictionaryEntry);
                    // Also add to CustomToolsDictionary list.
                    this.CustomToolsDictionary.Add(newDictionaryEntry);
                    modified = true;
                }

                if (staticCategoryItem.Value.Dictionary.Any(x => string.IsNullOrEmpty(x.Description)))
                {
                    // The fallback text is fixed before the loop, so all blank entries of one
                    // category get the same description.
                    var desc = staticCategoryItem.Value.Dictionary.FirstOrDefault(d => !string.IsNullOrEmpty(d.Description))?.Description ?? description;
                    foreach (var emptyDicEntry in staticCategoryItem.Value.Dictionary.Where(x => string.IsNullOrEmpty(x.Description)))
                    {
                        emptyDicEntry.Description = desc;
                        modified = true;
                    }
                }
            }

            // Finally cleanup duplicate static categories without childs...
            foreach (var duplicate in staticViewItemTreeItem.Children.Select(x => new { x, Description = x.Value.Dictionary.FirstOrDefault(y => string.Equals(y.Language, LoginLanguage, StringComparison.InvariantCultureIgnoreCase))?.Description }).Where(x => x.Description != null).GroupBy(x => x.Description).Where(x => x.Count() > 1).SelectMany(x => x.Skip(1).Select(d => d.x)).ToList().Where(duplicate => duplicate.Children.Count == 0))
            {
                staticViewItemTreeItem.Children.Delete(duplicate);
                modified = true;
            }
            return modified;
        }

        // This method shal remove unwanted static items and shall insert missing items.
        private void EnsureExistanceOfStaticViewItems(TreeStructure<CustomTool> customTool)
        {
            // The dictionary has to be loaded before any static item is added, because
            // CreateCustomTool and AddStaticViewItem add entries to CustomToolsDictionary. Loading
            // it here also links descriptions onto the freshly loaded tools.
            GetDictionary();

            var modified = AddStaticViewItem(CustomTools, ProgramId.ProjectAndProposalView, "Project & Proposals", "Project & Proposals", "Import/Export");
            // Each AddStaticViewItem call comes first in its OR, so every view is checked even
            // after an earlier one reported a change. A single Save then covers all of them.
            modified = AddStaticViewItem(CustomTools, ProgramId.ConfigEditorView, "ConfigEditor", "ConfigEditor") || modified;
            modified = AddStaticViewItem(CustomTools, ProgramId.ConfiguratorView, "Configurator", "Configurator") || modified;
            modified = AddStaticViewItem(CustomTools, ProgramId.DocumentGeneratorView, "DocumentGenerator", "DocumentGenerator") || modified;
            modified = AddStaticViewItem(CustomTools, ProgramId.DocumentsView, "Documents", "Documents") || modified;
            modified = AddStaticViewItem(CustomTools, ProgramId.ElementsView, "Elements", "Elements") || modified;
            modified = AddStaticViewItem(CustomTools, ProgramId.CompaniesView, "Companies & Persons", "Companies", "Persons") || modified;
            modified = AddStaticViewItem(CustomTools, ProgramId.PartyForProposal, "Companies & Persons (Proposal)", "Company1", "Company2", "Company3", "Company4") || modified;

            if (modified) Save();
        }

        /// <summary>
        /// Writes the whole tool tree and then, for each remaining tool, its dictionary and rights.
        /// Any repository error on the tree stops the save with a BusinessLayerException before
        /// dictionaries or rights are touched.
        /// </summary>
        private void Save()
        {
            #region Remember removed tools and ignore "phantom" deletions of deleted dependents
            // The deleted tools are captured before the tree is saved; the later loops identify
            // them by their ids in this set.
            var deletedTools = CustomTools.Root.RootTreeItem.DepthFirstEnumerator
                .Skip(1)
                .Where(tool => tool != null && tool.ChangeTracker.State == ObjectState.Deleted).ToList();
            var deletedToolIds = deletedTools.Select(tool => tool.ToolID).ToHashSet();
            #endregion

            // Actually save CustomTools...
            var saveErrorInfo = IdentityService.Repository<ICustomToolsRepository>().Save(CustomTools);
            if (saveErrorInfo != null)
                throw new BusinessLayerException("Unable to save CustomTools.\nTermid: " + saveErrorInfo.Message);

            #region Delete entities of deleted tools.
            // Each captured tool is marked deleted again after the tree save.
            foreach (var tool in deletedTools)
                tool.MarkAsDeleted();
            #endregion

            var toolsDictionaryRepository = IdentityService.Repository<ICustomToolsDictionaryRepository>();
            foreach (var treeStructureItem in CustomTools.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList())
            {
                var tool = treeStructureItem.Value;
                // Dictionaries and rights of a deleted tool are not saved. Dependents that were
                // only added in memory are settled instead, so they are not sent as inserts for a
                // tool that is being removed.
                if (tool is null || deletedToolIds.Contains(tool.ToolID))
                {
                    if (tool is not null) NeutralizeDependentsOfDeletedTool(tool);
                    continue;
                }

                // Save dictionary
                toolsDictionaryRepository.Save(tool.Dictionary);

                // Save custom tool rights...
                SaveCustomToolRights(tool);
            }
        }

        /// <summary>
        /// Calls AcceptChanges on dictionary entries and rights still in the Added state, so their
        /// pending insert is discarded. Both lists are copied first because AcceptChanges changes
        /// the state being filtered on.
        /// </summary>
        private static void NeutralizeDependentsOfDeletedTool(CustomTool tool)
        {
            if (tool.Dictionary is not null)
            {
                foreach (var entry in tool.Dictionary.Where(entry => entry.ChangeTracker.State == ObjectState.Added).ToList())
                {
                    entry.AcceptChanges();
                }
            }

            foreach (var right in tool.CustomToolRights.Where(right => right.ChangeTracker.State == ObjectState.Added).ToList())
            {
                right.AcceptChanges();
            }
        }

        /// <summary>
        /// Rights whose Permission is anything but 1, including null, are marked deleted before
        /// saving. Saving them still matters because it removes any matching database row. The
        /// checksum is refreshed after the state change and before the save, and the first failing
        /// right stops the loop with an exception.
        /// </summary>
        private void SaveCustomToolRights(CustomTool customTool)
        {
            var customToolRightsRepository = IdentityService.Repository<ICustomToolRightsRepository>();
            foreach (var customToolRight in customTool.CustomToolRights)
            {
                if ((customToolRight.Permission ?? 0) != 1)
                {
                    customToolRight.MarkAsDeleted();
                }

                checksumValidator.UpdateChecksum(customToolRight);

                // Save also groups with 'Permission' == 0... Used to remove possibly existing DB entries.
                var errorInfo = customToolRightsRepository.Save(customToolRight);
                if (errorInfo != null)
                    throw new BusinessLayerException("Unable to save CustomToolGroupRight.\nTermid: " + errorInfo.Message);

            }
        }

        /// <summary>
        /// With forceReload every cache is cleared, including the shared global tool tree, so
        /// everything is reloaded from the repositories. Otherwise an existing info tree is
        /// returned as it is.
        /// </summary>
        public TreeStructure<CustomToolInfo> GetCustomToolInfos(bool forceReload)
        {
            if (forceReload)
            {
                CustomToolInfos = null;
                this.CustomTools = null;
                CustomToolsDictionary = null;
                CustomToolRights = null;
            }

            if (CustomToolInfos != null) return CustomToolInfos;

            // The empty info tree is assigned before the tools are loaded because creating static
            // items inside GetCustomTools calls CustomToolInfos.BeginInit.
            CustomToolInfos = new TreeStructure<CustomToolInfo>();

            GetCustomTools();

            GetDictionary();

            // Rights are loaded after the tools, since linking them walks the tool tree.
            GetToolRights();

            // Depth-first order visits each parent before its children, so the parent's info
            // already exists when a child looks for it. A child whose ParentId names no loaded
            // tool ends up at the top level.
            foreach (var item in CustomTools.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList())
            {
                var customToolInfo = ToCustomToolInfo(item);

                TreeStructureItem<CustomToolInfo> parent = null;
                if (customToolInfo.ParentId != null)
                {
                    parent = FindCustomToolInfoByToolId((Guid)customToolInfo.ParentId);
                }

                if (parent == null)
                    CustomToolInfos.Root.RootTreeItem.Children.Add(customToolInfo);
                else
                {
                    parent.Children.Add(customToolInfo);
                }
            }

            return CustomToolInfos;
        }

        /// <summary>
        /// Maps the tool type to the matching ServerValidator check. ContextMenuItem is always
        /// allowed. Any other type, such as StaticView, returns false with an empty message.
        /// </summary>
        private bool ValidatePrerequisitsCreateCustomTool(
            TreeStructureItem<CustomToolInfo> parentItem,
            ToolType toolType,
            out string errorMessage)
        {
            var result = false;
            errorMessage = string.Empty;
            switch (toolType)
            {
                case ToolType.RibbonPage:
                    result = this.ServerValidator.ValidateCanExecuteInsertRibbonCategoryCommand(parentItem, out errorMessage);
                    break;
                case ToolType.RibbonCommand:
                    result = this.ServerValidator.ValidateCanExecuteInsertRibbonCommandCommand(parentItem, out errorMessage);
                    break;
                case ToolType.RibbonCommandGroup:
                    result = this.ServerValidator.ValidateCanExecuteInsertRibbonCommandGroupCommand(parentItem, out errorMessage);
                    break;
                case ToolType.RibbonPageGroup:
                    result = this.ServerValidator.ValidateCanExecuteInsertRibbonPageGroupCommand(parentItem, out errorMessage);
                    break;
                case ToolType.ContextMenuItem:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Creates the tool entity and then adds a copy of it to the info tree under the info for
        /// the same parent. The info's parent lookup fails with InstanceNotFoundException when the
        /// entity parent exists but has no info item. By then the entity has already been added,
        /// and saved if saveToDatabase was true.
        /// </summary>
        public TreeStructureItem<CustomToolInfo> CreateCustomToolInfo(Guid? parentCustomToolId, ProgramId programId, ToolType toolType, string description, bool saveToDatabase = false)
        {
            var customTool = CreateCustomTool(parentCustomToolId, programId, toolType, description, saveToDatabase);

            var newCustomToolInfo = ToCustomToolInfo(customTool);

            TreeStructureItem<CustomToolInfo> parentItem = newCustomToolInfo.ParentId == null
                ? CustomToolInfos.Root.RootTreeItem
                : this.FindCustomToolInfoByToolId((Guid)newCustomToolInfo.ParentId);
            if (parentItem == null)
            {
                throw new InstanceNotFoundException("Error in CreateCustomToolInfo: parent not found");
            }
            // Add the new CustomToolInfo to its parent's children...
            var newItem = parentItem.Children.Add(newCustomToolInfo);

            // ToCustomToolInfo fills GroupRightsContainer; this step also fills
            // GroupRightsDictionary from the loaded rights.
            this.LinkGroupRights(newCustomToolInfo);

            return newItem;
        }

        /// <summary>
        /// Not-found and validation failures are returned as CoreErrorInfo rather than thrown.
        /// Exceptions raised by Save still propagate. A null result means the tool was removed from
        /// the database and from the info tree.
        /// </summary>
        public CoreErrorInfo DeleteCustomTool(Guid customToolId)
        {
            TreeStructureItem<CustomTool> customTool =
                FindCustomToolByToolId(customToolId);

            if (customTool == null)
            {
                return new CoreErrorInfo(new InstanceNotFoundException(string.Format(
                    "Error deleting customToolEdit.\nCustomTool with ToolId {0} not found!", 
                    customToolId.ToString())));
            }

            TreeStructureItem<CustomToolInfo> customToolInfo = FindCustomToolInfoByToolId(customToolId);
            if (customToolInfo == null)
            {
                return new CoreErrorInfo(new InstanceNotFoundException(string.Format(
                    "Error deleting customToolEdit.\nCustomToolInfo with ToolId {0} not found!", 
                    customToolId.ToString())));
            }

            // Test if the item to delete can be deleted...
            string messageTerm =  string.Empty;            
            if (!ServerValidator.ValidateCanExecuteDeleteRibbonObjectCommand(customToolInfo,out messageTerm))
            {
                return new CoreErrorInfo(new BusinessLayerException(string.Format("Unable to delete CustomTool.\nTermid: {0}", messageTerm)));
            }

            // Save to db all the tools.
            Save();

            var customToolsRepository = IdentityService.Repository<ICustomToolsRepository>();

            // Physically remove it from the DB...
            customToolsRepository.Save(CustomTools);
            customTool.MarkAsDeleted();
            var saveErrorInfo = customToolsRepository.Save(CustomTools);
            if (saveErrorInfo == null)
            {
                customTool.MarkAsDeleted();
            }

            // Finally delete it in the CustomToolInfo tree too.
            try
            {
                // The info item is removed even when the database save returned an error; that
                // error is what gets returned.
                customToolInfo.Delete();
            }
            catch (Exception exception)
            {
                return new CoreErrorInfo(exception);
            }
            return saveErrorInfo;
        }

        /// <summary>
        /// Only a missing tool is reported through the return value. Write and save errors are
        /// thrown. The entity is found by the info's ToolId, overwritten from the info, and the
        /// whole tree is saved.
        /// </summary>
        public CoreErrorInfo SaveCustomTool(CustomToolInfo customToolInfo)
        {
            TreeStructureItem<CustomTool> customTool =
                FindCustomToolByToolId(customToolInfo.ToolId);

            if (customTool == null)
            {
                return new CoreErrorInfo(new InstanceNotFoundException(string.Format(
                    "Error saving customToolEdit.\nCustomTool with ToolId {0} not found!", 
                    customToolInfo.ToolId)));
            }

            WriteProperiesToCustomTool(customToolInfo, customTool.Value);

            // Mark modified items...
            PrepareCustomToolForSave(customTool.Value);

            // Save to db
            Save();

            return null;
        }

        /// <summary>
        /// Decides between insert and update by asking the database whether the id exists, not by
        /// the tracker state. For a new tool, its dictionary entries and its granted rights
        /// (Permission 1) are marked added too. Rights with other permissions stay as they are, and
        /// Save later marks them deleted.
        /// </summary>
        private void PrepareCustomToolForSave(CustomTool tool)
        {
            var customToolsRepository = IdentityService.Repository<ICustomToolsRepository>();

            var dbItem = customToolsRepository.LoadByPrimaryKey(tool.ToolID);
            if(dbItem != null) // already saved tool
            {
                tool.MarkAsModified();
                return;
            }

            // it is new custom tool, should be inserted...
            tool.MarkAsAdded();

            if(tool.Dictionary is not null)
            {
                foreach (var dic in tool.Dictionary.Where(entry => entry.ChangeTracker.State != ObjectState.Added))
                {
                    dic.MarkAsAdded();
                }
            }

            foreach (var tr in tool.CustomToolRights.Where(right => right.Permission == 1 && right.ChangeTracker.State != ObjectState.Added))
            {
                tr.MarkAsAdded();
            }
        }
        /// <summary>
        /// Reads from the info tree, so the result is the info's own copy of the entries, not the
        /// entity's. The empty entries added here for missing languages have no ToolsDictionaryID
        /// or ToolID; they only reach the entity when written back through
        /// WriteProperiesToCustomTool, which assigns a new id.
        /// </summary>
        public CustomToolsDictionary GetCustomToolDictionary(Guid customToolId)
        {
            TreeStructureItem<CustomToolInfo> customTool = FindCustomToolInfoByToolId(customToolId);

            if (customTool == null)
            {
                throw new InstanceNotFoundException(string.Format("Error getting dictionary of customToolEdit.\nCustomTool with ToolId {0} not found!", customToolId));
            }

            if (customTool.Value.Dictionary == null)
            {
                return null;
            }

            // Add a dictionary entry for each defined supported language that can be missing...
            SysCodesService.GetSysCodes("SPRACHE_IF", this.LoginLanguage).ForEach(item =>
            {
                if (!customTool.Value.Dictionary.Any(item2 => item2.Language.Equals(item.ShortText, StringComparison.InvariantCultureIgnoreCase))) {
                    customTool.Value.Dictionary.Add(new CustomToolsDictionaryEntry {Language = item.ShortText, Description = string.Empty});
                }
            });
            return customTool.Value.Dictionary;
        }

        /// <summary>
        /// Same depth-first search as FindCustomToolByToolId, but over the info tree.
        /// CustomToolInfos must have been built.
        /// </summary>
        private TreeStructureItem<CustomToolInfo> FindCustomToolInfoByToolId(Guid customToolId)
        {
            return
                CustomToolInfos.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList().FirstOrDefault(
                    treeStructureItem => treeStructureItem.Value.ToolId == customToolId);
        }

        /// <summary>
        /// Creates the entity through CreateCustomTool and then looks up the new id in the info
        /// tree. It returns null unless an info item with that id has already been added there.
        /// </summary>
        private TreeStructureItem<CustomToolInfo> CreateCustomToolInfoTreeStructureItem(
            TreeStructure<CustomToolInfo> customTools, ProgramId programId, 
            ToolType tooltype, 
            TreeStructureItem<CustomToolInfo> parentTreeStructureItem, string description)
        {
            Guid? parentTreeStructureItemToolID = null;
            if (parentTreeStructureItem.Value != null)
            {
                parentTreeStructureItemToolID = parentTreeStructureItem.Value.ToolId;
            }

            // Create new custom tool...
            var customTool = CreateCustomTool(parentTreeStructureItemToolID, programId, tooltype, description);

            // Return new custom tool from the tree.
            return FindCustomToolInfoByToolId(customTool.ToolID);
        }
        /// <summary>
        /// The user groups are fetched once per instance, so groups added later show up only in a
        /// new service instance.
        /// </summary>
        LBUsergroups LbUserGroups
        {
            get
            {
                return lbUserGroupsCache ?? (lbUserGroupsCache = LbUsersService.GetUserGroups());
            }
        }
        /// <summary>
        /// Builds a detached copy of the entity for callers. A null ProgramFlag or Type becomes -1
        /// and a null CommandType becomes 0. Integer flags count as true only when they equal 1.
        /// The command parameter string is split into script id and custom parameter.
        /// </summary>
        private CustomToolInfo ToCustomToolInfo(CustomTool customTool)
        {
            var result = new CustomToolInfo(this.IdentityService.LoginLanguage)
                 {
                     Dictionary = new CustomToolsDictionary(),
                     ToolId = customTool.ToolID,
                     ApplicationId = customTool.ApplicationID,
                     SciptId = customTool.SciptID,
                     ProgramFlag = customTool.ProgramFlag ?? -1, // Do not create a false result if database field is empty.
                     SequentialNumber = customTool.SequentialNumber,
                     CreateDate = customTool.CreateDate,
                     ModifyDate = customTool.ModifyDate,
                    Creator = customTool.Creator,
                    Modifier = customTool.Modifier,
                    ParentId = customTool.ParentID,

                    IsStatic = customTool.IsStaticBool ,
                    AllowInContextMenu = customTool.AllowInContextMenuBool,
                    Type = customTool.Type ?? -1,
                    ImageId = customTool.ImageID,
                    IsBaseDataManipulating = customTool.BasedataModification == 1,
                    IsConfigurationDataManipulating = customTool.ConfigurationdataModification == 1,
                    CommandType = (ToolCommandType)(customTool.CommandType ?? 0),
                };
            FillCommandParameterToCustomToolInfo(result, customTool.CommandParameters);
            result.Modal = customTool.Modal == 1;
            // Entries are copied field by field, so edits to the info never touch the entity's
            // dictionary. ToolID is not copied.
            foreach (var dictionaryEntry in customTool.Dictionary)
            {
                var dictionaryEntryCopy = new CustomToolsDictionaryEntry();
                dictionaryEntryCopy.ToolsDictionaryID = dictionaryEntry.ToolsDictionaryID;
                dictionaryEntryCopy.Language = dictionaryEntry.Language;
                dictionaryEntryCopy.Description = dictionaryEntry.Description;
                result.Dictionary.Add(dictionaryEntryCopy);
            }
            // Every known user group starts as not granted, then the tool's own rights switch
            // groups on. GroupID.Value throws if a right has no group id.
            foreach (var lbUserGroup in LbUserGroups)
            {
                result.GroupRightsContainer.Add(lbUserGroup.GroupID, false);
            }
            foreach (var customToolRight in customTool.CustomToolRights)
            {
                result.GroupRightsContainer.SetPermission(customToolRight.GroupID.Value, customToolRight.Permission == 1);
            }
            return result;
        }

        private CustomToolInfo ToCustomToolInfo(TreeStructureItem<CustomTool> customTool)
        {
            return this.ToCustomToolInfo(customTool.Value);
        }

        /// <summary>
        /// Copies an info back onto an entity. Booleans are stored as 1 or 0, and the script id and
        /// custom parameter are joined back into one string. It only sets values; tracker states
        /// are decided by the caller, except for the new rights created here.
        /// </summary>
        public static void WriteProperiesToCustomTool(CustomToolInfo customToolInfo, CustomTool customTool)
        {
            customTool.ToolID = customToolInfo.ToolId;
            customTool.ApplicationID = customToolInfo.ApplicationId;
            customTool.SciptID = customToolInfo.SciptId;
            customTool.SequentialNumber = customToolInfo.SequentialNumber;
            customTool.ProgramFlag = customToolInfo.ProgramFlag;
            customTool.CreateDate = customToolInfo.CreateDate;
            customTool.ModifyDate = customToolInfo.ModifyDate;
            customTool.Creator = customToolInfo.Creator;
            customTool.Modifier = customToolInfo.Modifier;
            customTool.ParentID = customToolInfo.ParentId;
            customTool.Type = customToolInfo.Type;
            customTool.ImageID = customToolInfo.ImageId;
            customTool.BasedataModification = customToolInfo.IsBaseDataManipulating ? 1 : 0;
            customTool.ConfigurationdataModification = customToolInfo.IsConfigurationDataManipulating ? 1 : 0;
            customTool.IsStaticBool = customToolInfo.IsStatic;
            customTool.AllowInContextMenuBool = customToolInfo.AllowInContextMenu;
            customTool.CommandType = (int)customToolInfo.CommandType;
            customTool.CommandParameters = BuildCustomToolCommandParameter(customToolInfo);
            customTool.Modal = customToolInfo.Modal ? 1 : 0;
            // Descriptions are merged by exact language match. A language the entity lacks gets a
            // new entry with a fresh id, and only Description is updated on existing entries.
            // Entries that exist only on the entity are kept.
            foreach (var dictionaryEntry in customToolInfo.Dictionary)
            {
                var existing = customTool.Dictionary.FirstOrDefault(item => item.Language == dictionaryEntry.Language);
                if (existing == null)
                {
                    existing = new CustomToolsDictionaryEntry
                                   {
                                       ToolsDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(), 
                                       CustomTool = customTool,
                                       Language = dictionaryEntry.Language,
                                   };
                    customTool.Dictionary.Add(existing);
                }
                existing.Description = dictionaryEntry.Description;
            }
            
            // A group that is unchecked and has no right creates nothing. A checked group with no
            // right gets a new right, marked Added. An existing right is set to 1 or 0. For
            // example, an existing right with Permission 0 and a checked box becomes 1, and Save
            // keeps it instead of deleting it.
            for (var i = 0; i < customToolInfo.GroupRightsContainer.Count; i++)
            {
                var groupId = customToolInfo.GroupRightsContainer.GetGroupId(i);
                var checkboxValue = customToolInfo.GroupRightsContainer[i];
                var right = customTool.CustomToolRights.FirstOrDefault(item => item.GroupID == groupId);
                if (right == null && checkboxValue)
                {
                    right = new CustomToolRight
                                {
                                    ToolID = customTool.ToolID, 
                                    GroupID = groupId, 
                                    ToolRightID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid()
                                };
                    right.MarkAsAdded();
                    customTool.CustomToolRights.Add(right);
                }

                if (right != null)
                {
                    right.Permission = checkboxValue ? 1 : 0;
                }
            }
        }

        /// <summary>
        /// Each info is written, marked and saved on its own, so the whole tree is saved once per
        /// item. An earlier item stays saved if a later one fails. Every ToolId must exist, since
        /// the lookup result is used without a null check.
        /// </summary>
        public void UpdateCustomTools(List<CustomToolInfo> customToolInfos)
        {
            foreach (var customToolInfo in customToolInfos)
            {
                TreeStructureItem<CustomTool> customTool =
                    FindCustomToolByToolId(customToolInfo.ToolId);
                WriteProperiesToCustomTool(customToolInfo, customTool.Value);

                // Mark modified items...
                PrepareCustomToolForSave(customTool.Value);

                // Save to db
                Save();
            }
        }

        /// <summary>
        /// Only Script commands with a non-empty custom parameter are combined; any other value
        /// passes through unchanged. Example: CommandParameters "42" and ScriptCustomParameter "x"
        /// give "ID=42;Param=x".
        /// </summary>
        private static string BuildCustomToolCommandParameter(CustomToolInfo customToolInfo)
        {
            if (string.IsNullOrEmpty(customToolInfo.ScriptCustomParameter) || customToolInfo.CommandType != ToolCommandType.Script)
            {
                return customToolInfo.CommandParameters;
            }
            return "ID="+customToolInfo.CommandParameters + ";Param=" + customToolInfo.ScriptCustomParameter;
        }

        /// <summary>
        /// Reverses BuildCustomToolCommandParameter. "ID=42;Param=x" gives CommandParameters "42"
        /// and ScriptCustomParameter "x". A string without an "ID=" part keeps the whole text as
        /// CommandParameters, and the custom parameter stays null.
        /// </summary>
        private static void FillCommandParameterToCustomToolInfo(CustomToolInfo customToolInfo, string commandParameters)
        {
            customToolInfo.CommandParameters = commandParameters;
            customToolInfo.ScriptCustomParameter = null;
            if (string.IsNullOrEmpty(commandParameters)) return;

            var parameters = commandParameters.Split(";");
            var scriptIdParam = parameters.FirstOrDefault(item => item.StartsWith("ID="));
            // The prefix lengths 3 and 6 are those of "ID=" and "Param=".
            if (!string.IsNullOrEmpty(scriptIdParam)) customToolInfo.CommandParameters = scriptIdParam.Substring(3);
            var customParam = parameters.FirstOrDefault(item => item.StartsWith("Param="));
            if (!string.IsNullOrEmpty(customParam)) customToolInfo.ScriptCustomParameter = customParam.Substring(6);
        }
    }
}
