/*
 * Resolves dotted placeholder paths such as "Proposal.Project.Number" against a set of start
 * objects and turns the values into text. It also lists and browses the paths that can be used.
 * SupportedSubstitutionFields builds the path list by reflection, then adds custom definitions,
 * group flags and SysCode suffixes. CreatePropertyNodes reuses that list through a shared global
 * cache to fill the tree that GetObjectHierarchy returns. Every resolve call runs through the
 * private TryParse, which calls GetPropertyValue to rewrite aliases, strip suffixes, pick the root
 * object, walk properties and apply accessors or SysCode text. TryParse then normalises the raw
 * value so Convert.ChangeType can produce the requested type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SubstitutionClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.DataTransfer.DTO.Common;
using Microsoft.EntityFrameworkCore;
using CommonUtils = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CommonUtils;
using ComponentCustomDefinitionValueItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentCustomDefinitionValueItem;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using ConstructionKitCustomDefinitionValueItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitCustomDefinitionValueItem;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;
using ElementCustomDefinitionValueItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using LocalAttribute = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.LocalAttribute;
using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using Template = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Template;
using TemplateSet = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateSet;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution
{
    /// <summary>
    /// Apart from the injected services and the three lazily filled type fields, the service keeps
    /// no state of its own. The list of supported paths per object kind lives in the global cache
    /// and is shared with every other instance.
    /// </summary>
    [IsScriptRelevant]
    public class SubstitutionService : ServiceBase, ISubstitutionService
    {
        /// <summary>
        /// Creates a short-lived database context. GetObjectHierarchy opens one only to read the
        /// customizing comments and disposes it before any tree node is built.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        private IProjectService ProjectService { get; set; }

        private IProposalService ProposalService { get; set; }

        private IElementsService ElementsService { get; set; }

        private ILocalAttributesService LocalAttributesService { get; set; }

        private ISysCodesService SysCodesService { get; set; }

        private ICustomDefinitionsService CustomDefinitionsService { get; set; }

        private IElementClassesService ElementClassesService { get; set; }

        private IGlobalAttributesService GlobalAttributesService { get; set; }

        private ICachingService CachingService { get; set; }

        private IConfigurationNavigatorService ConfigurationNavigatorService { get; set; }

        private ISysSettingsService SysSettingsService { get; set; }
        private ILBUsersService LBUsersService { get; set; }
        /// <summary>
        /// Backing fields for TypeOfString, TypeOfReal and TypeOfInt, which DatTypToType returns.
        /// Each one is filled from TypeOfHelper on first use.
        /// </summary>
        private System.Type _typeOfString;
        private System.Type _typeOfReal;
        private System.Type _typeOfInt;

        /// <summary>
        /// Stores each injected service. The identity service goes to the base class and is read
        /// back through IdentityService for the login language, login culture and the startup info
        /// that repositories need.
        /// </summary>
        public SubstitutionService( IProjectService projectService, IProposalService proposalService,
            IElementsService elementsService, ILocalAttributesService localAttributesService,
            ISysCodesService sysCodesService, ICustomDefinitionsService customDefinitionsService,
            IElementClassesService elementClassesService, IGlobalAttributesService globalAttributesService,
            ICachingService cachingService, IIdentityService identityService, LeegooContextFactory dbFactory,
            IConfigurationNavigatorService configurationNavigatorService, ISysSettingsService sysSettingsService,
            ILBUsersService lbUsersService )
            : base( identityService )
        {
            ProjectService = projectService;
            ProposalService = proposalService;
            ElementsService = elementsService;
            LocalAttributesService = localAttributesService;
            SysCodesService = sysCodesService;
            CustomDefinitionsService = customDefinitionsService;
            ElementClassesService = elementClassesService;
            GlobalAttributesService = globalAttributesService;
            CachingService = cachingService;
            _dbFactory = dbFactory;
            ConfigurationNavigatorService = configurationNavigatorService;
            SysSettingsService = sysSettingsService;
            LBUsersService = lbUsersService;
        }

        /// <summary>
        /// A single dictionary is shared through the global cache for all callers. It is filled
        /// lazily in CreatePropertyNodes, one entry per requested object.
        /// </summary>
        private Dictionary<RequestedObject, SubstitutionFields> PropertiesCache
        {
            get
            {
                // The lookup uses a fixed key in the global data, so the key text here must match
                // the one passed to Store below. Otherwise every read would create a fresh, empty
                // dictionary.
                Dictionary<RequestedObject, SubstitutionFields> propertiesCache = CachingService.GlobalData.Get<Dictionary<RequestedObject, SubstitutionFields>>( "PropertiesCache" );
                if ( propertiesCache != null )
                {
                    return propertiesCache;
                }
                // A new dictionary is stored under the same key before it is returned, so the next
                // read finds it instead of creating another.
                propertiesCache = new Dictionary<RequestedObject, SubstitutionFields>();
                CachingService.GlobalData.Store( "PropertiesCache", propertiesCache );
                return propertiesCache;
            }
        }

        /// <summary>
        /// Builds the list of every placeholder path for the requested objects, sorted by name.
        /// Reflection supplies the base names, and custom definitions, group flags and SysCode
        /// suffixes are added to them.
        /// </summary>
        public SubstitutionFields SupportedSubstitutionFields( RequestedObject requestetObjects =
            RequestedObject.Project | RequestedObject.Proposal )
        {
            // The list starts as the union of every object group. Later steps expand, prune and
            // finally filter it by the requested flags, so every group is built and pruned even
            // when only one object kind is requested.
            SubstitutionFields properties = new SubstitutionFields();

            // Each CollectProperties call yields one entry per public instance property, named
            // after the reflected type's Name. The prefix filters at the end of this method depend
            // on those type names.
            SubstitutionFields lbUserProperties = CollectProperties( TypeOfHelper.TypeOfLbUser );
            SubstitutionFields personProperties = CollectProperties( TypeOfHelper.TypeOfPersonItem );
            SubstitutionFields companyPersonProperties = CollectProperties( TypeOfHelper.TypeOfCompanyItem );
            SubstitutionFields elementProperties = CollectProperties( TypeOfHelper.TypeOfElement );
            SubstitutionFields configurationItemProperties = CollectProperties( TypeOfHelper.TypeOfConfigurationItem );
            SubstitutionFields proposalProperties = CollectProperties( TypeOfHelper.TypeOfProposal );
            SubstitutionFields projectProperties = CollectProperties( TypeOfHelper.TypeOfProject );
            SubstitutionFields templateProperties = CollectProperties( typeof (Template) );
            SubstitutionFields templateSetProperties = CollectProperties( typeof (TemplateSet) );
            SubstitutionFields serialPrintProperties = CollectProperties( typeof (SerialPrint) );

            // CustomDefinition
            AddCustomDefinitionInfos( companyPersonProperties, CustomDefinitionTableType.Company,
                TypeOfHelper.TypeOfCompanyItem, "CompanyItem" );
            // The class name passed here becomes the prefix of the added custom fields. It has to
            // match the prefix CollectProperties produced for the same type, or the added fields
            // fall outside the prefix filter at the end and are never returned.
            AddCustomDefinitionInfos( configurationItemProperties, CustomDefinitionTableType.Component,
                TypeOfHelper.TypeOfConfigurationItem, "ConfigurationItem" );
            AddCustomDefinitionInfos( proposalProperties, CustomDefinitionTableType.Proposal,
                TypeOfHelper.TypeOfProposal, "Proposal" );
            AddCustomDefinitionInfos( projectProperties, CustomDefinitionTableType.Project, TypeOfHelper.TypeOfProject,
                "Project" );
            AddCustomDefinitionInfos( elementProperties, CustomDefinitionTableType.Element, TypeOfHelper.TypeOfElement,
                "Element" );

            // GroupCharacteristics
            AddGroupCharacteristics( companyPersonProperties, "CB_FIRMA", TypeOfHelper.TypeOfCompanyItem, "Company" );
            // Group characteristic fields are built from SysCodes of the named data group in the
            // login language, because no language is passed. Configuration items and elements
            // share one data group.
            AddGroupCharacteristics( configurationItemProperties, "CB_BASE", TypeOfHelper.TypeOfConfigurationItem,
                "ConfigurationItem" );
            AddGroupCharacteristics( proposalProperties, "CB_BELEG", TypeOfHelper.TypeOfProposal, "Proposal" );
            AddGroupCharacteristics( elementProperties, "CB_BASE", TypeOfHelper.TypeOfElement, "Element" );

            // SysCode accessors
            AddAdditionalSysCodesAccessors( personProperties, SysCodePropertyCategory.PersonItem,
                TypeOfHelper.TypeOfPersonItem );
            // Every entry already in a group when this call runs is checked, so custom definition
            // and group characteristic entries added above are scanned too.
            AddAdditionalSysCodesAccessors( companyPersonProperties, SysCodePropertyCategory.CompanyItem,
                TypeOfHelper.TypeOfCompanyItem );
            AddAdditionalSysCodesAccessors( elementProperties, SysCodePropertyCategory.Element,
                TypeOfHelper.TypeOfElement );
            AddAdditionalSysCodesAccessors( configurationItemProperties,
                SysCodePropertyCategory.ConfigurationItem, TypeOfHelper.TypeOfConfigurationItem );
            AddAdditionalSysCodesAccessors( proposalProperties, SysCodePropertyCategory.Proposal,
                TypeOfHelper.TypeOfProposal );
            AddAdditionalSysCodesAccessors( projectProperties, SysCodePropertyCategory.Project,
                TypeOfHelper.TypeOfProject );
            AddAdditionalSysCodesAccessors( templateProperties, SysCodePropertyCategory.Template,
                typeof (Template) );
            // Template, TemplateSet and SerialPrint are all checked against the same SysCode
            // category.
            AddAdditionalSysCodesAccessors( templateSetProperties, SysCodePropertyCategory.Template,
                typeof (TemplateSet) );
            AddAdditionalSysCodesAccessors( serialPrintProperties, SysCodePropertyCategory.Template,
                typeof (SerialPrint) );

            // Übersetzung von objekten in fields
            properties.AddRange( lbUserProperties );
            // The groups are merged before expansion. AddProperties below then sees both the
            // top-level entries of each type and the entries that earlier AddProperties calls
            // appended.
            properties.AddRange( personProperties );
            properties.AddRange( companyPersonProperties );
            properties.AddRange( elementProperties );
            properties.AddRange( configurationItemProperties );
            properties.AddRange( proposalProperties );
            properties.AddRange( projectProperties );
            properties.AddRange( templateProperties );
            properties.AddRange( templateSetProperties );
            properties.AddRange( serialPrintProperties );

            //queries on all objects -----------------------------------------------------------
            AddProperties( properties, "LBUser", lbUserProperties );
            // Each call replaces every entry whose last segment equals the given name with the
            // target group's fields. For example, "Proposal.Owner1" becomes
            // "Proposal.Owner1.<field>" for each LBUser field. Expanded entries stay in the same
            // list, so a later call can expand them again. Person runs before Company, so
            // "Proposal.Person1.Company" is created first and then expanded into company fields.
            AddProperties( properties, "LockUser", lbUserProperties );
            AddProperties( properties, "Owner", lbUserProperties );
            AddProperties( properties, "Owner1", lbUserProperties );
            AddProperties( properties, "Owner2", lbUserProperties );
            AddProperties( properties, "Owner3", lbUserProperties );
            AddProperties( properties, "Person", personProperties );
            AddProperties( properties, "Person1", personProperties );
            AddProperties( properties, "Person2", personProperties );
            AddProperties( properties, "Person3", personProperties );
            AddProperties( properties, "Person4", personProperties );
            AddProperties( properties, "PersonOwner1", personProperties );
            AddProperties( properties, "PersonOwner2", personProperties );
            AddProperties( properties, "PersonOwner3", personProperties );
            AddProperties( properties, "PersonSignature1", personProperties );
            AddProperties( properties, "PersonSignature2", personProperties );
            AddProperties( properties, "RepresentativePerson", personProperties );
            AddProperties( properties, "Company", companyPersonProperties );
            AddProperties( properties, "Company1", companyPersonProperties );
            AddProperties( properties, "Company2", companyPersonProperties );
            AddProperties( properties, "Company3", companyPersonProperties );
            AddProperties( properties, "Company4", companyPersonProperties );
            AddProperties( properties, "ParentCompany", companyPersonProperties );
            AddProperties( properties, "RepresentativeCompany", companyPersonProperties );
            AddProperties( properties, "Element", elementProperties );
            AddProperties( properties, "Project", projectProperties );
            AddProperties( properties, "Proposal", proposalProperties );
            AddProperties( properties, "Company1", companyPersonProperties );
            AddProperties( properties, "Company2", companyPersonProperties );
            // Creator and Modifier are expanded with user fields last. The contains list further
            // down removes nested pairs such as ".Creator.Creator" and ".Modifier.Creator".
            AddProperties( properties, "Creator", lbUserProperties );
            AddProperties( properties, "Modifier", lbUserProperties );

            // removes for example Company.PersonsViewItemList
            SubstitutionFields itemsToBeRemoved = new SubstitutionFields();
            // Entries here are compared with the last segment of each path only. A collection or
            // back-reference name is therefore dropped wherever it appears as the final step,
            // whatever comes before it.
            List<string> removeEndsWith = new List<string>()
            {
                "ChangeTracker",
                "Companies",
                "ParentCompanies",
                "Item",
                "FirstChild",
                "LastChild",
                "Parent",
                "Next",
                "Previous",
                "Repository",
                "SelectedProfileID",
                "ProtectedFields",
                "AdditionalChecksums",
                "Checksum",
                "Persons",
                "ConfigEntries",
                "LockedElement",
                "Elements",
                "UserLogins",
                "ProjectFavorites",
                "ProposalFavorites",
                "LBUser",
                "Lbuser",
                "UserGroupAssignments",
                "RegionProfile",
                "SystemViewHeader",
                "UserSettings",
                "CreatedElementDocuments",
                "TranslatedElementDocuments",
                "CreatedElementDocuments",
                "TranslatedElementDocuments",
                "CreatedElementDocuments",
                "TranslatedElementDocuments",
                "CreatedElementDocuments",
                "TranslatedElementDocuments",
                "ProjectDocuments",
                "TemplateSetMatrix",
                "Projects",
                "Projects1",
                "Projects2",
                "ProposalsToOwner1",
                "ProposalsToOwner2",
                "ProposalsToOwner3",
                "ProposalsToProject_L",
                "ProposalsToCompany1",
                "ProposalsToCompany2",
                "ProposalsToCompany3",
                "ProposalsToCompany4",
                "ProposalsToRepresentativeCompany",
                "ProposalsToOwner1",
                "ProposalsToOwner2",
                "ProposalsToOwner3",
                "CompaniesToRepresentativePerson",
                "ProposalsToPerson1",
                "ProposalsToPerson10",
                "ProposalsToPerson11",
                "ProposalsToPerson2",
                "ProposalsToPerson3",
                "ProposalsToPerson4",
                "ProposalsToProject_L",
            };
            // Prefix rules cut whole subtrees. For example, every path under
            // "ConfigurationItem.Proposal." goes, so the proposal fields do not reappear beneath
            // each configuration item.
            List<string> removeStartsWith = new List<string>()
            {
                "ConfigurationItem.Proposal.",
                "ConfigurationItem.TreeItem.",
                "Template.Descriptions",
                "TemplateSet.Descriptions"
            };
            // Exact-name rules remove only the container entry itself. Paths that continue below
            // such a name are not affected by this list.
            List<string> removeEquals = new List<string>()
            {
                "Proposal.Configuration",
                "Proposal.GlobalAttributes",
                "Proposal.LocalAttributes",
                "Template.Data",
                "TemplateSet.Data",
                "SerialPrint.Data"
            };
            // Each entry is prefixed with a dot before matching, so ".Person.Company" hits any
            // path where a segment named Person is followed by text starting with "Company". One
            // example is "Proposal.Person.Company.Name".
            List<string> removeContainsWithDots = new List<string>()
            {
                "Person.Company",
                "Person1.Company",
                "Person2.Company",
                "Person3.Company",
                "Person4.Company",
                "PersonOwner1.Company",
                "PersonOwner2.Company",
                "PersonOwner3.Company",
                "PersonSignature1.Company",
                "PersonSignature2.Company",
                "RepresentativePerson.Company",
                "ParentCompany",
                "Creator.Modifier",
                "Modifier.Creator",
                "Creator.Creator",
                "Modifier.Modifier"
            }.Select( item => "." + item ).ToList();

            // Paths are pruned by last segment, by prefix, by exact name, or by containing a
            // dotted pair. This hides back-references and collections that would otherwise flood
            // the list.
            properties.ForEach( item =>
            {
                // Empty segments are dropped, so the last element is always the final real name,
                // even for a path with doubled dots.
                var parts = item.Name.Split( ".", StringSplitOptions.RemoveEmptyEntries );
                var lastPart = parts.Last();
                parts.First();
                if ( removeEndsWith.ContainsAny( lastPart ) )
                {
                    itemsToBeRemoved.Add( item );
                    return;
                }

                // The rule sets are tried in order, and a hit in an earlier set returns at once.
                // Within one set, several matching entries can add the same path more than once.
                // The Except below removes it either way.
                bool done = false;
                removeStartsWith.ForEach( x =>
                {
                    if ( item.Name.StartsWith( x ) )
                    {
                        itemsToBeRemoved.Add( item );
                        done = true;
                    }
                } );
                if ( done ) {return;}

                if ( removeEquals.ContainsAny( item.Name ) )
                {
                    itemsToBeRemoved.Add( item );
                    return;
                }

                done = false;
                removeContainsWithDots.ForEach( x =>
                {
                    if ( item.Name.Contains( x ) )
                    {
                        itemsToBeRemoved.Add( item );
                        done = true;
                    }
                } );
            } );

            // Except returns a plain sequence without the removed entry objects, and it yields
            // each remaining entry object only once. Copying it back into a SubstitutionFields
            // restores the collection type used below.
            SubstitutionFields cleanedUpList = new SubstitutionFields();
            properties.Except( itemsToBeRemoved ).ForEach( item => { cleanedUpList.Add( item ); } );
            properties = cleanedUpList;

            // Receives the final, name-sorted result that the method returns.
            SubstitutionFields cleanedUpProperties = new SubstitutionFields();

            // Wenn bestimmte Attribute gefragt sind, diese aussuchen
            SubstitutionFields propertiesOfSpecificObjects = new SubstitutionFields();

            // Only entries whose root segment matches a requested flag survive. With the default
            // Project | Proposal request, only "Project." and "Proposal." paths are returned.
            // Element, user, template and attribute paths are dropped.
            if ( requestetObjects.HasFlag( RequestedObject.Element ) )
            {
                propertiesOfSpecificObjects.AddRange( properties.Where( item => item.Name.StartsWith( "Element." ) ) );
            }
            // User paths are published as "User.*" although they are collected under LBUser. The
            // resolver accepts both roots.
            if ( requestetObjects.HasFlag( RequestedObject.User ) )
            {
                // The copy keeps Type and Owner and changes only the root name. For example,
                // "LBUser.Name" is returned as "User.Name".
                propertiesOfSpecificObjects.AddRange( properties.Where( item => item.Name.StartsWith( "LBUser." ) )
                    .Select( item => new SubstitutionField() { Name = "User." + item.Name.Substring( "LBUser.".Length ), Type = item.Type, Owner = item.Owner } ) );
            }

            if ( requestetObjects.HasFlag( RequestedObject.PersonItem ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "PersonItem." ) ) );
            }
            if ( requestetObjects.HasFlag( RequestedObject.Project ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "Project." ) ) );
            }
            if ( requestetObjects.HasFlag( RequestedObject.Proposal ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "Proposal." ) ) );
            }
            if ( requestetObjects.HasFlag( RequestedObject.CompanyItem ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "CompanyItem." ) ) );
            }
            if ( requestetObjects.HasFlag( RequestedObject.ConfigurationItem ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "ConfigurationItem." ) ) );
            }
            if ( requestetObjects.HasFlag( RequestedObject.Template ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "Template." ) ) );
            }
            if ( requestetObjects.HasFlag( RequestedObject.TemplateSet ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "TemplateSet." ) ) );
            }
            if ( requestetObjects.HasFlag( RequestedObject.SerialPrint ) )
            {
                propertiesOfSpecificObjects.AddRange( properties
                    .Where( item => item.Name.StartsWith( "SerialPrint." ) ) );
            }
            // Attribute fields are not taken from the reflected list. They are rebuilt by separate
            // service calls every time these flags are set.
            if ( requestetObjects.HasFlag( RequestedObject.LocalAttribute ) )
            {
                propertiesOfSpecificObjects.AddRange( GetLocalAttributes() );
            }
            if ( requestetObjects.HasFlag( RequestedObject.GlobalAttribute ) )
            {
                propertiesOfSpecificObjects.AddRange( GetGlobalAttributes() );
            }

            // Sorting happens once, after all flag-specific parts have been appended in flag
            // order.
            cleanedUpProperties.AddRange( propertiesOfSpecificObjects.OrderBy( item => item.Name ) );

            return cleanedUpProperties;
        }

        /// <summary>
        /// Gets the value of a property with substituting all SysCodes to long text
        /// </summary>
        /// <param name="startObjects">Container objects containing all needed mapping informations</param>
        /// <param name="fullyQualifiedPropertyName">Fully qualified property name (LBObject.PropertyName)</param>
        /// <param name="resultValue">Value of property</param>
        /// <param name="language">Language for substituting of SysCodes (optional). Default is LoginLanguge</param>
        /// <param name="doNotSubstituteSysCode">If true, no SysCode values will be substituted. Overrules syscode parameter in property name</param>
        /// <returns>Operationresult</returns>
        [Obsolete( "Use TryParse() overload with SubstitutionParseParameters instead" )]
        public OperationResult TryParse( SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName,
            out string resultValue,
            string language = null, bool doNotSubstituteSysCode = false )
        {
            // Forwards to the overload with type outputs and discards them. That overload wraps
            // the single language into LanguageOptions.
            return TryParse( startObjects, fullyQualifiedPropertyName, out resultValue, out System.Type type,
                out System.Type parentType, out string fieldName, out string entityFieldName, language, doNotSubstituteSysCode );
        }

        /// <summary>
        /// Gets the value of a property with substituting all SysCodes to long text
        /// </summary>
        /// <param name="startObjects">Container objects containing all needed mapping informations</param>
        /// <param name="fullyQualifiedPropertyName">Fully qualified property name (LBObject.PropertyName)</param>
        /// <param name="resultValue">Value of property</param>
        /// <param name="language">Language for substituting of SysCodes (optional). Default is LoginLanguge</param>
        /// <param name="type">Type of property</param>
        /// <param name="parentType">Type of parent property</param>
        /// <param name="doNotSubstituteSysCode">If true, no SysCode values will be substituted. Overrules syscode parameter in property name</param>
        /// <param name="fieldName">Name of the database field the property is mapped on</param>
        /// <param name="entityFieldName">Name of the entity property mapped on the database</param>
        /// <returns>Operationresult</returns>
        [Obsolete( "Use TryParse() overload with SubstitutionParseParameters instead" )]
        public OperationResult TryParse( SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName, out string resultValue,
            out System.Type type, out System.Type parentType, out string fieldName, out string entityFieldName,
            string language = null, bool doNotSubstituteSysCode = false )
        {
            // One language string fills the first, second and culture slots. A null language
            // therefore produces an options object holding three nulls, which is passed on
            // unchanged.
            return TryParse( startObjects, fullyQualifiedPropertyName, out resultValue, out type,
                out parentType, out fieldName, out entityFieldName, new LanguageOptions( language, language, language ),
                doNotSubstituteSysCode );
        }

        [Obsolete( "Use TryParse() overload with SubstitutionParseParameters instead" )]
        public OperationResult TryParse<T>( SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName, out T resultValue,
            string language = null, bool doNotSubstituteSysCode = false )
        {
            // Typed variant of the obsolete call. Inheritance stays off, and the type, parent type
            // and field name outputs are discarded.
            return TryParse( startObjects, fullyQualifiedPropertyName, out resultValue, out _, out _, out _, out _,
                new LanguageOptions( language, language, language ), doNotSubstituteSysCode );
        }

        public SubstitutionParseReturnParameters TryParse(
            SubstitutionParseParameters inputParameters)
        {
            // Delegates with T = string, so the value comes back as text.
            return TryParse<string>( inputParameters );
        }

        /// <summary>
        /// Unpacks the parameter object into the private TryParse. This is the only public path
        /// that passes UseInheritance on; the obsolete overloads and SubstituteBatch always pass
        /// false.
        /// </summary>
        public SubstitutionParseReturnParameters<T> TryParse<T>(
            SubstitutionParseParameters inputParameters )
        {
            // The value is converted to T twice: once inside the private TryParse and again here,
            // so T must survive Convert.ChangeType both times.
            var result = TryParse( inputParameters.StartObjects, inputParameters.FullyQualifiedPropertyName, out T resultValue, out var type, out var parentType, out var fieldName, out var entityFieldName,
                inputParameters.LanguageOptions, inputParameters.DoNotSubstituteSysCode, inputParameters.UseInheritance );

            // ResultValue is filled even when the OperationResult is unsuccessful. For an unknown
            // path it carries the text "Unknown Property '...'", and for a null met along the path
            // it carries an empty string. Callers must check OperationResult first.
            return new SubstitutionParseReturnParameters<T>
            {
                OperationResult = result,
                ResultValue = resultValue == null ? default : ( T ) Convert.ChangeType( resultValue, typeof ( T ) ),
                Type = type,
                ParentType = parentType,
                FieldName = fieldName,
                EntityFieldName = entityFieldName
            };
        }

        /// <summary>
        /// Returns null instead of an error result when building the tree fails.
        /// </summary>
        public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy( Proposal proposal,
            Guid? configurationItemId )
        {
            OperationResult operationResult = GetObjectHierarchy( proposal, configurationItemId, out TreeStructure<ObjectHierarchyItem> result );
            return operationResult.Successful ? result : null;
        }

        public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy( Guid? proposalId,
            Guid? configurationItemId )
        {
            // A missing id gives a null proposal, which the builder replaces with a dummy
            // proposal. The second argument to GetProposal is passed as false.
            return GetObjectHierarchy( proposalId.HasValue ? ProposalService.GetProposal( proposalId.Value, false ) : null, configurationItemId );
        }

        public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy()
        {
            // Without a proposal or configuration item, the tree is built from dummy objects and
            // the current user only.
            OperationResult operationResult = GetObjectHierarchy( null, null, out TreeStructure<ObjectHierarchyItem> result );
            return operationResult.Successful ? result : null;
        }

        /// <summary>
        /// Builds the browsable placeholder tree with current values. A missing proposal, project
        /// or configuration item is replaced by an empty dummy so that the structure still appears.
        /// </summary>
        public OperationResult GetObjectHierarchy(Proposal proposal,
            Guid? configurationItemId, out TreeStructure<ObjectHierarchyItem> hierarchy )
        {
            TreeStructure<ObjectHierarchyItem> resultTree = new TreeStructure<ObjectHierarchyItem>();

            try
            {
                // Customizing comments are copied into a plain list inside the using block. The
                // context can then be disposed before the tree is built, and all tooltip lookups
                // run in memory.
                var sysCustomizeAvbailableRows = new List<SysCustomizeAvailableRow>();
                using ( var dbContext = _dbFactory.Create() )
                {
                    // Comments from the customizing table become tooltips for fields that map to a
                    // database column.
                    var dt = dbContext.SYS_CUSTOMIZEAVAILABLE.Where(
                        item =>
                            item.TABNAME != "" && item.TABNAME != null && item.FIELDNAME != "" &&
                            item.FIELDNAME != null && item.COMMENT != "" );

                    // Only table name, field name and comment are projected. AsEnumerable switches
                    // to in-memory enumeration before the rows are copied.
                    dt.Select( p => new
                        {
                            tableName = p.TABNAME,
                            fieldName = p.FIELDNAME,
                            comment = p.COMMENT
                        } ).AsEnumerable()
                        .ForEach( row =>
                        {
                            sysCustomizeAvbailableRows.Add( new SysCustomizeAvailableRow
                            {
                                TableName = row.tableName,
                                FieldName = row.fieldName,
                                Comment = row.comment
                            } );
                        } );
                }

                // BeginInit and EndInit bracket all node additions. If anything throws in between,
                // EndInit is not reached, and the catch returns a null hierarchy instead.
                resultTree.BeginInit();

                if ( proposal == null )
                {
                    proposal = CreateDummyProposal();
                }
                // A proposal without a loaded project gets it fetched by InternalProjectID, or
                // gets an empty project when there is no id. This lets project paths below the
                // proposal still produce nodes.
                if ( proposal != null && proposal.Project == null )
                {
                    proposal.Project = proposal.InternalProjectID.HasValue
                        ? ProjectService.GetProject( ( Guid ) proposal.InternalProjectID )
                        : CreateDummyProject();
                }

                // Type.ToString gives the full type name, so the link points to a page named after
                // the type plus ".html". Property nodes append a "#Type_Property" anchor to the
                // same kind of link.
                string proposalBCrumb = $"{typeof ( Proposal )}.html";
                ObjectHierarchyItem proposalBC = new ObjectHierarchyItem( "Proposal", "Proposal",
                    TypeOfHelper.TypeOfProposal, proposal?.ToString(), string.Empty, string.Empty,
                    string.Empty, proposalBCrumb );
                TreeStructureItem<ObjectHierarchyItem> proposalNode =
                    resultTree.Root.RootTreeItem.Children.Add( proposalBC );

                // Building the proposal node uses the cached Proposal field list. That list
                // includes the expanded "Proposal.Project.*" paths, so a Project node appears
                // inside the proposal subtree first.
                CreatePropertyNodes( resultTree, proposalNode, TypeOfHelper.TypeOfProposal, proposal,
                    sysCustomizeAvbailableRows );

                // Project Node verschieben
                TreeStructureItem<ObjectHierarchyItem> projectTreeItem =
                    resultTree.FindInBreadth( item => item.Value.PropertyName == "Project" );
                // The first node found breadth-first whose PropertyName is "Project" is moved to
                // sit just before the proposal node.
                if ( projectTreeItem != null )
                {
                    resultTree.MoveTo( projectTreeItem, proposalNode, TreeStructureItemInsertMode.Before );
                }

                // ConfigurationItem
                string configurationItemCrumb = $"{typeof ( ConfigurationItem )}.html";
                // The item is found breadth-first by ComponentID. When there is no configuration
                // or no match, a dummy item is used, so the ConfigurationItem node always exists.
                TreeStructureItem<ConfigurationItem> configurationItem = proposal?.Configuration
                    ?.FindInBreadth( item => item.Value.ComponentID == configurationItemId );

                if ( configurationItem == null )
                {
                    configurationItem = CreateDummyConfigurationItem();
                }
                ObjectHierarchyItem configurationItemBc = new ObjectHierarchyItem( "ConfigurationItem",
                    "ConfigurationItem", TypeOfHelper.TypeOfTreeStructureItemOfConfigurationItem, configurationItem?.ToString(),
                    string.Empty, string.Empty, string.Empty, configurationItemCrumb );

                TreeStructureItem<ObjectHierarchyItem> configurationItemNode =
                    resultTree.Root.RootTreeItem.Children.Add( configurationItemBc );

                // The bare ConfigurationItem is passed, not its tree node, because
                // CreatePropertyNodes chooses the object kind from the runtime type of the start
                // object.
                CreatePropertyNodes( resultTree, configurationItemNode, TypeOfHelper.TypeOfTreeStructureItemOfConfigurationItem,
                    configurationItem?.Value, sysCustomizeAvbailableRows );

                // Template
                string templateCrumb = $"{typeof ( Template )}.html";
                ObjectHierarchyItem templateBc = new ObjectHierarchyItem( "Template", "Template",
                    typeof (Template), string.Empty, string.Empty, string.Empty,
                    string.Empty, templateCrumb );

                TreeStructureItem<ObjectHierarchyItem> templatetreeItem =
                    resultTree.Root.RootTreeItem.Children.Add( templateBc );

                // Template, TemplateSet and SerialPrint have no source object here. Fresh
                // instances are used, so their nodes show the structure with default values.
                CreatePropertyNodes( resultTree, templatetreeItem, typeof ( Template ),
                    new Template(), sysCustomizeAvbailableRows );

                // TemplateSet
                string templateSetCrumb = $"{typeof ( TemplateSet )}.html";
                ObjectHierarchyItem templateSetBc = new ObjectHierarchyItem( "TemplateSet", "TemplateSet",
                    typeof (TemplateSet), string.Empty, string.Empty, string.Empty,
                    string.Empty, templateSetCrumb );

                TreeStructureItem<ObjectHierarchyItem> templateSetNode =
                    resultTree.Root.RootTreeItem.Children.Add( templateSetBc );

                CreatePropertyNodes( resultTree, templateSetNode, typeof ( TemplateSet ),
                    new TemplateSet(), sysCustomizeAvbailableRows );

                // SerialPrint
                string serialPrintCrumb = $"{typeof ( SerialPrint )}.html";
                ObjectHierarchyItem serialPrintBc = new ObjectHierarchyItem( "SerialPrint", "SerialPrint",
                    typeof (SerialPrint), string.Empty, string.Empty, string.Empty,
                    string.Empty, serialPrintCrumb );

                TreeStructureItem<ObjectHierarchyItem> serialPrintNode =
                    resultTree.Root.RootTreeItem.Children.Add( serialPrintBc );

                CreatePropertyNodes( resultTree, serialPrintNode, typeof ( SerialPrint ),
                    new SerialPrint(), sysCustomizeAvbailableRows );

                // User
                LBUser lbUser = LBUsersService.GetCurrentLBUser();
                string userCrumb = $"{TypeOfHelper.TypeOfLbUser}.html";
                ObjectHierarchyItem userBC = new ObjectHierarchyItem( "User", "User", TypeOfHelper.TypeOfLbUser,
                    lbUser?.ToString(), string.Empty, string.Empty,
                    string.Empty, userCrumb );

                TreeStructureItem<ObjectHierarchyItem> userTreeItem =
                    resultTree.Root.RootTreeItem.Children.Add( userBC );

                CreatePropertyNodes( resultTree, userTreeItem, TypeOfHelper.TypeOfLbUser, lbUser,
                    sysCustomizeAvbailableRows );

                resultTree.EndInit();
                hierarchy = resultTree;
                // Success is reported only after EndInit, when the whole tree has been built.
                return new OperationResult() { Successful = true };
            }
            catch ( Exception ex )
            {
                hierarchy = null;
                // Any error while reading the database or building nodes ends up here. The
                // convenience overloads turn it into a null tree.
                return new OperationResult( ex, false, null );
            }
        }

        /// <summary>
        /// Resolves many placeholder paths against one proposal and configuration item. Paths that
        /// fail or return empty text are left out of the result.
        /// </summary>
        public Result<SubstituteBatchResultParameters> SubstituteBatch( SubstituteBatchParameters parameters )
        {
            SubstituteBatchResultParameters result = new SubstituteBatchResultParameters();

            try
            {
                // Without a proposal id, an empty dummy proposal is used. Paths against it resolve
                // to empty text and are then left out of the result.
                Proposal proposal = parameters?.StartObjectIds?.ProposalId.HasValue == true
                    ? ProposalService.GetProposal( parameters.StartObjectIds.ProposalId.Value, false )
                    : CreateDummyProposal();

                // The project comes from the loaded proposal or is fetched by InternalProjectID.
                // It may stay null, and then every "Project." path fails and is skipped.
                Project project = proposal.Project ?? ( proposal.InternalProjectID.HasValue
                    ? ProjectService.GetProject( proposal.InternalProjectID.Value )
                    : null );

                // The search is depth-first here but breadth-first in GetObjectHierarchy. With
                // unique ComponentIDs both return the same item. Without a match, a dummy item is
                // used.
                TreeStructureItem<ConfigurationItem> configurationItem = proposal.Configuration
                    ?.FindInDepth( item => item.Value.ComponentID == parameters?.StartObjectIds?.ConfigurationItemId )
                    ?? CreateDummyConfigurationItem();

                SubstitutionStartObjects substitutionStartObjects = new SubstitutionStartObjects()
                {
                    Proposal = proposal,
                    Project = project,
                    ConfigurationItem = configurationItem?.Value
                };

                // Companies, persons and owners are loaded once before the loop, so each
                // breadcrumb can walk into them.
                ProposalService.LoadCompaniesPersonsAndOwners( proposal );

                // Each breadcrumb is resolved as text with null languages and no inheritance.
                // GetPropertyValue fills in the login language and culture, and failed or empty
                // results are skipped rather than reported.
                parameters?.BreadCrumbs.ForEach( breadCrumb =>
                {
                    if ( TryParse<string>( substitutionStartObjects, breadCrumb, out string value, out _, out _, out _, out _,
                            null, false, false ).Successful && !string.IsNullOrEmpty( value ) )
                    {
                        result.SubstitutionResults.Add( breadCrumb, value );
                    }
                } );

                return result;
            }
            catch ( Exception ex )
            {
                // The exception is returned as a failed Result through the conversion that
                // Result<T> provides for exceptions.
                return ex;
            }
        }

        /// <summary>
        /// Only ProposalType is set. Every other field keeps the default from the Proposal
        /// constructor.
        /// </summary>
        private Proposal CreateDummyProposal()
        {
            return new Proposal()
            {
                ProposalType = 1
            };
        }

        private Project CreateDummyProject()
        {
            return new Project();
        }

        /// <summary>
        /// The dummy item is attached to a real configuration root and given an empty Element, so
        /// that paths through Element and the parent can still be walked.
        /// </summary>
        private TreeStructureItem<ConfigurationItem> CreateDummyConfigurationItem()
        {
            // A Configuration is created only to own the dummy node. The node is then added under
            // that configuration's root.
            Configuration configuration = new Configuration( true );
            TreeStructureItem<ConfigurationItem> node = new TreeStructureItem<ConfigurationItem>( configuration )
            {
                Value = new ConfigurationItem()
            };
            configuration.Root.RootTreeItem.Children.Add( node );
            node.Value.Element = new Element();
            return node;
        }


        /// <summary>
        /// All supported Properties are collecte
        /// </summary>
        /// <param name="resultTree">Root element of result tree</param>
        /// <param name="parentNode">Node to be added to the result tree</param>
        /// <param name="classType">Type of parent object</param>
        /// <param name="startObject">Object the parent node represents</param>
        private void CreatePropertyNodes( TreeStructure<ObjectHierarchyItem> resultTree,
            TreeStructureItem<ObjectHierarchyItem> parentNode, Type classType, object startObject,
            List<SysCustomizeAvailableRow> sysCustomizeAvailableRows )
        {
            // A null start object adds no children, so the parent node stays a leaf.
            if ( startObject == null )
            {
                return;
            }

            // The type checks run one after another without else, so the last matching check
            // decides the object kind. Proposal is the fallback when none matches.
            RequestedObject requestedObject = RequestedObject.Proposal;
            SubstitutionStartObjects startObjects = new SubstitutionStartObjects();
            if ( startObject is Proposal )
            {
                startObjects.Proposal = ( ( Proposal ) startObject );
                requestedObject = RequestedObject.Proposal;
                // Companies, persons and owners are loaded for a proposal because its expanded
                // person, owner and company paths walk into them.
                ProposalService.LoadCompaniesPersonsAndOwners( startObjects.Proposal );
            }
            if ( startObject is Project )
            {
                startObjects.Project = ( Project ) startObject;
                requestedObject = RequestedObject.Project;
            }
            if ( startObject is ConfigurationItem )
            {
                startObjects.ConfigurationItem = ( ConfigurationItem ) startObject;
                requestedObject = RequestedObject.ConfigurationItem;
            }
            if ( startObject is Template )
            {
                startObjects.Template = ( Template ) startObject;
                requestedObject = RequestedObject.Template;
            }
            if ( startObject is TemplateSet )
            {
                startObjects.TemplateSet = ( TemplateSet ) startObject;
                requestedObject = RequestedObject.TemplateSet;
            }
            if ( startObject is SerialPrint )
            {
                startObjects.SerialPrint = ( SerialPrint ) startObject;
                requestedObject = RequestedObject.SerialPrint;
            }
            if ( startObject is LBUser )
            {
                startObjects.User = ( LBUser ) startObject;
                requestedObject = RequestedObject.User;
            }
            SubstitutionFields properties = null;
            // The field list per object kind is computed once by SupportedSubstitutionFields and
            // stored in the shared cache. Later calls for the same kind reuse the stored list
            // instead of rebuilding it.
            if ( PropertiesCache?.TryGetValue( requestedObject, out properties ) == false )
            {
                properties = SupportedSubstitutionFields( requestedObject );
                PropertiesCache.Add( requestedObject, properties );
            }

            properties?.ForEach( property =>
            {
                // Each field is resolved with default parameters to show its current value. A
                // failed parse still yields a node, using whatever value and type the failed parse
                // reported.
                SubstitutionParseReturnParameters<string> result = TryParse<string>( new SubstitutionParseParameters( startObjects, property.Name ) );
                var parts = property.Name.Split( ".", StringSplitOptions.RemoveEmptyEntries );
                var lastPart = parts.Last();
                // For "Proposal.Status.ToLongText", lastPart becomes "Status". The three SysCode
                // variants therefore link to the same anchor as their base property.
                new List<string>() { ".ToLongText", ".ToNumber", ".ToShortText" }.ForEach(
                    syscodesMethod =>
                    {
                        lastPart = property.Name.EndsWith( syscodesMethod )
                            ? parts.SkipLast( 1 ).Last()
                            : lastPart;
                    } );
                // For "Proposal.GroupCharacteristics[3]", the last split part is
                // "GroupCharacteristics[3]", which is reduced to "GroupCharacteristics" for the
                // anchor.
                lastPart = property.Name.EndsWith( "]" ) && parts.Last().StartsWith( "GroupCharacteristics[" )
                    ? "GroupCharacteristics"
                    : lastPart;
                // The anchor points to documentation for the declaring type and property. SysCode
                // suffixes and GroupCharacteristics indices are folded back to their base name.
                string uri = "#" + ( result.ParentType + "_" + lastPart ).Replace( ".", "_" );
                // For a parent type named A.B and last part Status, this gives
                // "A.B.html#A_B_Status". Dots become underscores only in the anchor, not in the
                // page name.
                string breadCrumb = $"{result.ParentType}.html{uri}";
                
                string tooltip = string.Empty;
                // FieldName has the form TABLE.FIELD, so the first and last parts give the table
                // and column. Matching against the customizing rows is case-sensitive, and the
                // first matching row supplies the tooltip.
                if ( !string.IsNullOrEmpty( result.FieldName ) )
                {
                    var fieldParts = result.FieldName.Split( ".", StringSplitOptions.RemoveEmptyEntries );
                    string tableName = fieldParts.First();
                    string fieldName = fieldParts.Last();
                    tooltip = sysCustomizeAvailableRows.FirstOrDefault( item =>
                    {
                        if ( item?.TableName?.Equals( tableName ) == true )
                        {
                            return item?.FieldName?.Equals( fieldName ) == true;
                        }
                        return false;
                    } )?.Comment;
                }

                // The label is the last raw segment, so SysCode variants show as ToShortText,
                // ToLongText and ToNumber.
                ObjectHierarchyItem bc = new ObjectHierarchyItem( parts.Last(), property.Name, result.Type,
                    result.ResultValue, result.FieldName, result.EntityFieldName, tooltip, breadCrumb );
                // The child is attached below the node for its path without the last segment. That
                // means SysCode variants hang under their base property node, and deeper paths
                // hang under their navigation node.
                TreeStructureItem<ObjectHierarchyItem> child = new TreeStructureItem<ObjectHierarchyItem>( resultTree, bc );

                // find the parent node
                ( FindByBreadCrumb( property.Name ) ?? parentNode ).Children.Add( child );
            } );

            // Works upward from a path. For "Proposal.Person1.Company.Name" it looks for the node
            // of "Proposal.Person1.Company". If that node is missing, it resolves that path to
            // create it, first finding or creating the node of "Proposal.Person1".
            TreeStructureItem<ObjectHierarchyItem> FindByBreadCrumb( string breadCrumb )
            {
                string[] breadCrumbParts = breadCrumb.Split( ".", StringSplitOptions.RemoveEmptyEntries );
                // The last segment is cut off, so "A.B.C" gives the parent path "A.B".
                string parentBreadCrumb = string.Join( ".", breadCrumbParts?.SkipLast( 1 ) );
                TreeStructureItem<ObjectHierarchyItem> parentTreeItem =
                    resultTree.FindInBreadth( item => item.Value.Breadcrumb.Equals( parentBreadCrumb ) );
                if ( parentTreeItem != null )
                {
                    return parentTreeItem;
                }

                // An intermediate node gets its type and current value by resolving the parent
                // path itself. It carries no field names and no tooltip.
                SubstitutionParseReturnParameters<string> parentResult = TryParse<string>( new SubstitutionParseParameters( startObjects, parentBreadCrumb ) );
                string parentCrumb = $"{parentResult.Type}.html";
                ObjectHierarchyItem parentItem = new ObjectHierarchyItem( breadCrumbParts.SkipLast( 1 ).Last(), parentBreadCrumb,
                    parentResult.Type, parentResult.ResultValue, string.Empty, string.Empty, string.Empty, parentCrumb );
                TreeStructureItem<ObjectHierarchyItem> newTreeItem = new TreeStructureItem<ObjectHierarchyItem>( resultTree, parentItem );
                FindByBreadCrumb( parentBreadCrumb ).Children.Add( newTreeItem );
                return newTreeItem;
            }
        }

        private void CreateSubNodes( TreeStructureItem<ObjectHierarchyItem> parentNode, object startObject )
        {
        }

        /// <summary>
        /// Lists public instance properties, inherited ones included. Each entry gets the declared
        /// property type and the reflected class as Owner. For example, a property Number on a type
        /// Project gives "Project.Number".
        /// </summary>
        private SubstitutionFields CollectProperties( Type owner )
        {
            SubstitutionFields result = new SubstitutionFields();

            Type type = owner;
            // A null type yields an empty list rather than an exception.
            if ( type == null )
            {
                return result;
            }

            type.GetProperties( BindingFlags.Instance | BindingFlags.Public ).ForEach( item =>
             {
                 SubstitutionField property = new SubstitutionField()
                 {
                     Name = owner.Name + "." + item.Name,
                     Type = item.PropertyType.UnderlyingSystemType,
                     Owner = owner
                 };

                 result.Add( property );
             } );

            return result;
        }

        /// <summary>
        /// An entry ending in the given name is replaced by one entry for each of the target's
        /// properties, with the target's type prefix dropped.
        /// </summary>
        private void AddProperties( SubstitutionFields properties, string propertyName,
            SubstitutionFields propertiesToBeAdded )
        {
            properties.Where(
                item =>
                    item.Name.EndsWith( "." + propertyName ) )
                .ForEach( property =>
                {
                    if ( property == null )
                    {
                        throw new InstanceNotFoundException($"Property '{propertyName}' not found");
                    }
                    // The original entry is removed before its expansion is added, so the bare
                    // navigation path does not remain next to its sub-paths.
                    properties.Remove( property );

                    propertiesToBeAdded.ForEach( item =>
                    {
                        // The target's first segment (its type name) is dropped and the rest is
                        // appended. For example, "PersonItem.Address.City" under
                        // "Proposal.Person1" gives "Proposal.Person1.Address.City".
                        string[] parts = item.Name.Split( ".", StringSplitOptions.RemoveEmptyEntries );
                        string subItemName = string.Join( ".", parts.Skip( 1 ) );

                        // Owner comes from the replaced entry. Expanded paths are therefore
                        // credited to the class where the navigation property was found, not to
                        // the target class.
                        SubstitutionField newProperty = new SubstitutionField()
                        {
                            Name = property.Name + "." + subItemName,
                            Type = item.Type,
                            Owner = property.Owner
                        };
                        properties.Add( newProperty );
                    } );
                } );
        }

        /// <summary>
        /// Custom definitions are added as string fields, and the raw value collections for the
        /// class are removed from the list.
        /// </summary>
        private void AddCustomDefinitionInfos( SubstitutionFields properties, CustomDefinitionTableType customDefinitionTableType,
            Type owner, string className )
        {
            // Every custom definition is listed as a string field, whatever its data type.
            // GetPropertyValue converts number, decimal, boolean and date values only when a path
            // is actually resolved. The second argument is passed as false.
            CustomDefinitionsService.GetCustomDefinitionsInfos( customDefinitionTableType, false )
                .ForEach( item =>
                {
                    SubstitutionField property = new SubstitutionField()
                    {
                        Name = className + "." + item.CustomPropertyName,
                        Type = TypeOfHelper.TypeOfString,
                        Owner = owner
                    };
                    properties.Add( property );
                } );

            // not needed
            properties.RemoveWhere( item => item.Name.Equals( className + ".CustomDefinitionValues" ) );
            // Three spellings of the raw value collection are removed. For "CompanyItem" these are
            // "CompanyItem.CustomDefinitionValues",
            // "CompanyItem.CompanyItemCustomDefinitionValues" and
            // "CompanyItem.CompanyCustomDefinitionValues".
            properties.RemoveWhere( item => item.Name.Equals( className + "." + className + "CustomDefinitionValues" ) );
            properties.RemoveWhere( item => item.Name.Equals( $"{className}.{className.Replace( "Item", string.Empty )}CustomDefinitionValues" ) );
        }

        /// <summary>
        /// One boolean field is added for each SysCode in the data group, written as
        /// "GroupCharacteristics[code]".
        /// </summary>
        private void AddGroupCharacteristics( SubstitutionFields properties, string dataGroup, Type owner,
            string className, string language = null )
        {
            // The language only selects which SysCode list is read, because only the codes appear
            // in the names. For example, code 3 gives "Proposal.GroupCharacteristics[3]", typed
            // bool.
            string flowLanguage = language ?? IdentityService.LoginLanguage;
            SysCodesService.GetSysCodes( dataGroup, flowLanguage ).ForEach( item =>
            {
                SubstitutionField property = new SubstitutionField()
                {
                    Name = $"{className}.GroupCharacteristics[{item.Code}]",
                    Type = TypeOfHelper.TypeOfBool,
                    Owner = owner
                };
                properties.Add( property );
            } );
        }

        /// <summary>
        /// Each property that holds a SysCode gets ToShortText, ToLongText and ToNumber variants.
        /// The base property is then reported as a string, because by default it resolves to text.
        /// </summary>
        private void AddAdditionalSysCodesAccessors( SubstitutionFields properties, SysCodePropertyCategory category, Type owner )
        {
            SubstitutionFields additionalProperties = new SubstitutionFields();

            SubstitutionFields relatedItems = new SubstitutionFields();
            properties.ForEach( item =>
            {
                // Only the last segment is tested. For example, "Proposal.Status" is checked as
                // "Status" within the given category.
                string[] parts = item.Name.Split( ".", StringSplitOptions.RemoveEmptyEntries );
                string lastPart = parts?.Last();

                if ( SysCodesService.RepresentsSysCode( category, lastPart, out _, out bool userEditable ) )
                {
                    additionalProperties.Add( new SubstitutionField()
                    {
                        Name = item.Name + ".ToShortText",
                        Type = TypeOfHelper.TypeOfString,
                        Owner = owner
                    } );
                    additionalProperties.Add( new SubstitutionField()
                    {
                        Name = item.Name + ".ToLongText",
                        Type = TypeOfHelper.TypeOfString,
                        Owner = owner
                    } );
                    additionalProperties.Add( new SubstitutionField()
                    {
                        Name = item.Name + ".ToNumber",
                        Type = TypeOfHelper.TypeOfInt,
                        Owner = owner,
                    } );

                    relatedItems.Add( item );
                }
            } );

            // The variants are appended after the scan, so they are not themselves checked for
            // SysCodes in this call.
            properties.AddRange( additionalProperties );

            relatedItems.ForEach( item =>
            {
                item.Type = TypeOfHelper.TypeOfString;
            } );
        }

        /// <summary>
        /// Returns the value of a property with substituting all SysCodes to long text
        /// </summary>
        /// <param name="startObjects">Container objects containing all needed mapping informations</param>
        /// <param name="fullyQualifiedPropertyName">Fully qualified property name (LBObject.PropertyName)</param>
        /// <param name="resultValue">Value of property</param>
        /// <param name="type">Type of property</param>
        /// <param name="parentType">Type of parent property</param>
        /// <param name="fieldName">Name of the database field the property is mapped on</param>
        /// <param name="entityFieldName">Name of the entity property mapped on the database</param>
        /// <param name="doNotSubstituteSysCode">Unconditionally prevents the SysCode from being substituted.</param>
        /// <param name="languages">Language ion which the SysCode should be substituted</param>
        /// <param name="useInheritance">If True, the ConfigurationItem` is searched up the hierarchy. if it has no own value.</param>
        /// <returns>Operationresult</returns>
        private OperationResult TryParse<T>( SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName, out T resultValue,
            out Type type, out Type parentType, out string fieldName, out string entityFieldName,
            LanguageOptions languages = null, bool doNotSubstituteSysCode = false, bool useInheritance = false )
        {
            try
            {
                // GetPropertyValue's boolean becomes Successful even without an exception. A null
                // met along the path, or an unknown name, gives Successful false while resultValue
                // still holds the text it produced.
                bool success = GetPropertyValue( startObjects, fullyQualifiedPropertyName, out object resultObject,
                    out type, out parentType, out fieldName, out entityFieldName, languages, doNotSubstituteSysCode, useInheritance );

                // Nullable numeric values are unwrapped and enums become their int value, so that
                // Convert.ChangeType can turn them into T.
                var valueType = resultObject?.GetType();
                if ( valueType == TypeOfHelper.TypeOfNullableGuid )
                {
                    resultObject = ( ( Guid? ) resultObject ).Value;
                }
                else if ( valueType == TypeOfHelper.TypeOfNullableInt )
                {
                    resultObject = ( ( int? ) resultObject ).Value;
                }
                else if ( valueType == TypeOfHelper.TypeOfNullableDouble )
                {
                    resultObject = ( ( double? ) resultObject ).Value;
                }
                else if ( valueType == TypeOfHelper.TypeOfNullableFloat )
                {
                    resultObject = ( ( float? ) resultObject ).Value;
                }
                else if ( valueType == TypeOfHelper.TypeOfNullableDecimal )
                {
                    resultObject = ( ( decimal? ) resultObject ).Value;
                }
                else if ( valueType?.BaseType == typeof (Enum) )
                {
                    resultObject = ( int ) resultObject;
                }
                else if ( valueType?.FullName?.StartsWith( "ZENSANIA.", StringComparison.InvariantCultureIgnoreCase ) == true )
                {
                    // Values whose type lies in the application's own namespaces, compared
                    // case-insensitively, become text through their ToString and are returned at
                    // once. They skip the array and list rules below.
                    string value = resultObject.ToString();
                    resultValue = ( T ) Convert.ChangeType( value, typeof ( T ) );
                    return new OperationResult() { Successful = success };
                }

                // A Guid, including one unwrapped from a nullable above, becomes its default
                // hyphenated text form.
                if ( resultObject is Guid )
                {
                    Guid value = ( Guid ) resultObject;
                    resultObject = value.ToString();
                }

                // String arrays are joined one entry per line, leaving out empty entries.
                if ( valueType != null && valueType.IsArray &&
                     valueType.IsAssignableFrom( TypeOfHelper.TypeOfStringArray ) )
                {
                    // For example, { "A", "", "B" } gives "A" and "B", each followed by a line
                    // break. The trailing line break is kept.
                    string[] texts = resultObject as string[];
                    StringBuilder sb = new StringBuilder();
                    texts.ForEach( item =>
                    {
                        if ( !string.IsNullOrEmpty( item ) )
                        {
                            sb.AppendLine( item );
                        }
                    } );
                    resultObject = sb.ToString();
                }

                if ( valueType != null && valueType.IsArray &&
                     valueType.IsAssignableFrom( TypeOfHelper.TypeOfByteArray ) )
                {
                    byte[] bytes = resultObject as byte[];
                    // Byte arrays are decoded with the platform default encoding.
                    resultObject = bytes == null ? null : Encoding.Default.GetString( bytes );
                }

                // String lists are joined with '|'; any other list is reported as its count.
                if ( resultObject is IList<string> )
                {
                    resultObject = string.Join( "|", ( ( IList<string> ) resultObject ) );
                }
                else
                {
                    // String arrays were already turned into text above. Other arrays, such as
                    // int[], implement IList and are reported as their element count.
                    if ( resultObject is IList arr )
                    {
                        resultObject = arr.Count;
                    }
                }

                // With T = string, Convert.ChangeType formats numbers with the current culture, so
                // 1.5 becomes "1,5" under a culture with comma decimals. A null value gives
                // default(T).
                resultValue = resultObject == null
                    ? default
                    : ( T ) Convert.ChangeType( resultObject, typeof ( T ) );

                return new OperationResult() { Successful = success };
            }
            catch ( Exception ex )
            {
                // On any exception, every out value is reset: the value and types to their
                // defaults, and the field names to empty strings.
                resultValue = default;
                type = null;
                parentType = null;
                fieldName = string.Empty;
                entityFieldName = string.Empty;

                return new OperationResult( ex, false, null );
            }
        }

        /// <summary>
        /// Core resolver. It returns true when the walk reached a value, which may itself be null.
        /// It returns false with an empty string when a null was met partway along the path, and
        /// false with an "Unknown Property" text when reflection found neither the segment nor a
        /// custom definition collection.
        /// </summary>
        private bool GetPropertyValue( SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName, out object resultValue,
            out Type type, out Type parentType, out string fieldName, out string entityFieldName,
            LanguageOptions languages = null, bool doNotSubstituteSysCode = false, bool useInheritance = false )
        {
            // needed for insertion of Projectname in header / footer
            FillMissingProjectProperties( startObjects.Project );

            // FillMissingProjectProperties above runs on every call, including the recursive calls
            // made for inherited values. Project companies and persons are therefore loaded before
            // any path is read.
            Project project = startObjects.Project;
            Proposal proposal = startObjects.Proposal;
            ConfigurationItem configurationItem = startObjects.ConfigurationItem;

            // Defaults apply only when no options object is passed. The login language fills both
            // language slots, and the culture slot gets the login culture's IETF tag. An options
            // object with null entries is used as it is.
            if ( languages == null )
            {
                languages = new LanguageOptions( IdentityService.LoginLanguage, IdentityService.LoginLanguage, IdentityService.LoginCulture.IetfLanguageTag );
            }

            string usedFullyQualifiedPropertyName = fullyQualifiedPropertyName;
            // Aliases are rewritten before the suffixes are stripped. This way ".ShortSalutation"
            // becomes ".Salutation.ToShortText" and then gets the ToShortText override.
            usedFullyQualifiedPropertyName = SubstituteAliases( usedFullyQualifiedPropertyName );

            // Default lets the SysCode's display setting choose between short and long text.
            SysCodesOverride sysCodesOverride = SysCodesOverride.Default;

            // The suffixes are stripped in the order short, long, number, and each removes exactly
            // its own length: 12 for ".ToShortText", 11 for ".ToLongText" and 9 for ".ToNumber".
            // Only one suffix is expected; if several are present, the last one that matches sets
            // the override.
            if ( usedFullyQualifiedPropertyName.EndsWith( ".ToShortText" ) )
            {
                usedFullyQualifiedPropertyName = usedFullyQualifiedPropertyName.Substring( 0,
                    usedFullyQualifiedPropertyName.Length - 12 );
                sysCodesOverride = SysCodesOverride.ToShortText;
            }

            if ( usedFullyQualifiedPropertyName.EndsWith( ".ToLongText" ) )
            {
                usedFullyQualifiedPropertyName = usedFullyQualifiedPropertyName.Substring( 0,
                    usedFullyQualifiedPropertyName.Length - 11 );
                sysCodesOverride = SysCodesOverride.ToLongText;
            }

            if ( usedFullyQualifiedPropertyName.EndsWith( ".ToNumber" ) )
            {
                usedFullyQualifiedPropertyName = usedFullyQualifiedPropertyName.Substring( 0,
                    usedFullyQualifiedPropertyName.Length - 9 );
                sysCodesOverride = SysCodesOverride.ToNumber;
            }

            if ( string.IsNullOrEmpty( usedFullyQualifiedPropertyName ) == false)
            {
                // Round brackets are searched first. A path containing both forms is therefore
                // rewritten at the round one.
                int index = usedFullyQualifiedPropertyName.IndexOf( "GroupCharacteristics(",
                    StringComparison.InvariantCultureIgnoreCase );
                if ( index < 0 )
                {
                    index = usedFullyQualifiedPropertyName.IndexOf( "GroupCharacteristics[",
                        StringComparison.InvariantCultureIgnoreCase );
                }
                if ( index > 0 )
                {
                    // Index 21 is the length of both "GroupCharacteristics(" and
                    // "GroupCharacteristics[", so the bracket becomes a dot. For example
                    // "Proposal.GroupCharacteristics[3]" becomes
                    // "Proposal.GroupCharacteristics.3". A match at index 0 is ignored, because
                    // the path must start with an object name.
                    string insideParams = usedFullyQualifiedPropertyName.Substring( index + 21 ).TrimEnd( ')' )
                        .TrimEnd( ']' );
                    usedFullyQualifiedPropertyName = usedFullyQualifiedPropertyName.Substring( 0, index + 21 - 1 ) +
                                                     "." +
                                                     insideParams;
                }
            }

            // split names into parts and check for special words
            string[] parts = usedFullyQualifiedPropertyName.Split( ".", StringSplitOptions.None );
            // The list is a trimmable copy of the segments. The parts array itself stays whole,
            // because the Position indices and the custom definition key are still read from it
            // later.
            List<string> remainingParts = new List<string>( parts.Take( parts.Length ) );
            // The first path segment that names a collection accessor decides how the rest of the
            // path is read, as an indexer key or a sub-path instead of plain property steps.
            string specialFunction = remainingParts.FirstOrDefault( item => CollectionAccessors.All.Contains( item ) );

            // if there is a sub-property access, allow adding more ".property" parts
            string remainingPartsAfterFunction = string.Empty;
            // Everything after the accessor is kept as the lookup key. For
            // "X.LocalAttributes.Width" the key is "Width". For GroupCharacteristics the key is
            // only the last segment, the characteristic number.
            if ( parts.IndexOf( specialFunction ) != parts.Length - 1)
            {
                // For "ConfigurationItem.LocalAttributes.Width.Max", the key is "Width.Max". For
                // "ConfigurationItem.GroupCharacteristics.3", the last part is "3", so the
                // substring branch runs and also gives "3". Without an accessor, the key is the
                // last segment, for example "Number" for "Proposal.Number".
                remainingPartsAfterFunction = string.IsNullOrEmpty( specialFunction )
                    ? parts.Last()
                    : ( parts.Last() == CollectionAccessors.GroupCharacteristics
                        ? CollectionAccessors.GroupCharacteristics
                        : usedFullyQualifiedPropertyName.Substring( usedFullyQualifiedPropertyName.IndexOf( specialFunction, StringComparison.Ordinal ) +
                                                                    specialFunction.Length + 1 ) );
            }

            // remove last/close part from section "remainingParts"
            if ( string.IsNullOrEmpty( specialFunction ) == false )
            {
                // For example, "Proposal.Person1.Position" reads the person's own Position
                // property, while "ConfigurationItem.Position.2.3" uses the accessor.
                int closeIndex = remainingParts.IndexOf( specialFunction );

                // "Position" counts as an accessor only directly after ConfigurationItem. Anywhere
                // else it is treated as an ordinary property name.
                if ( closeIndex > 0 &&
                     ( specialFunction.Equals( "Position", StringComparison.InvariantCultureIgnoreCase ) &&
                       !remainingParts[closeIndex - 1]
                           .Equals( "ConfigurationItem", StringComparison.InvariantCultureIgnoreCase ) ) )
                {
                    specialFunction = string.Empty;
                }
                else
                {
                    // The path is trimmed so that it ends at the accessor. The property walk then
                    // stops at the collection and the key is applied later through the indexer.
                    while ( !remainingParts.Last().Equals( specialFunction ) )
                    {
                        // For "ConfigurationItem.Position.2.3", the list shrinks to
                        // ConfigurationItem and Position. The numbers are read later from the
                        // untouched parts array.
                        remainingParts.Remove( remainingParts.Last() );
                    }
                }
            }

            // The first segment picks the root object and is compared case-insensitively. Any root
            // not listed here throws, and the caller turns that into a failed result.
            if ( remainingParts.First().Equals( "Proposal", StringComparison.InvariantCultureIgnoreCase ) )
            {
                type = TypeOfHelper.TypeOfProposal;
                resultValue = proposal;
            }
            else if ( remainingParts.First().Equals( "Project", StringComparison.InvariantCultureIgnoreCase ) )
            {
                type = TypeOfHelper.TypeOfProject;
                resultValue = project;
            }
            else if ( remainingParts.First().Equals( "ConfigurationItem", StringComparison.InvariantCultureIgnoreCase ) )
            {
                type = TypeOfHelper.TypeOfConfigurationItem;
                resultValue = configurationItem;
            }
            else if ( remainingParts.First().Equals( "Template", StringComparison.InvariantCultureIgnoreCase ) )
            {
                type = typeof (Template);
                resultValue = startObjects.Template;
            }
            else if ( remainingParts.First().Equals( "TemplateSet", StringComparison.InvariantCultureIgnoreCase ) )
            {
                type = typeof (TemplateSet);
                resultValue = startObjects.TemplateSet;
            }
            else if ( remainingParts.First().Equals( "SerialPrint", StringComparison.InvariantCultureIgnoreCase ) )
            {
                type = typeof (SerialPrint);
                resultValue = startObjects.SerialPrint;
            }
            else if ( remainingParts.First().Equals( "User", StringComparison.InvariantCultureIgnoreCase ) ||
                      remainingParts.First().Equals( "LBUser", StringComparison.InvariantCultureIgnoreCase ) )
            {
                type = TypeOfHelper.TypeOfLbUser;
                // If no user is supplied, the current login user is used. This lets "User.*"
                // placeholders resolve without a start object.
                resultValue = startObjects.User ?? LBUsersService.GetCurrentLBUser();
            }
            else
            {
                throw new NotSupportedException( $"Object '{remainingParts.First()}' is not supported" );
            }

            parentType = null;
            object currentValue = resultValue;
            bool noProcessingPossible = false;
            // returnEmptyString is set when a step starts from a null value. The walk still
            // advances the type by reflection, so for "Proposal.Person1.Title2" with no Person1
            // the reported type is Title2's declared type. A null in the final property itself is
            // not flagged and comes back as a successful null.
            bool returnEmptyString = false;
            PropertyInfo propertyInfo = null;
            foreach ( string splittedPart in remainingParts.Skip( 1 ) )
            {
                // Once a computed value, a description or a custom definition key has taken over,
                // the remaining segments are skipped.
                if ( noProcessingPossible )
                {
                    continue;
                }

                // Description-like segments are computed from dictionaries instead of read by
                // reflection. After that, the rest of the path is ignored and no SysCode
                // substitution is applied.
                if ( SubstitutionRules.AllDescriptions.Contains( splittedPart ) )
                {
                    // The three description branches are tried in turn for a configuration item, a
                    // template and a template set. A description name on any other object falls
                    // through to normal reflection.
                    ConfigurationItem configurationItemCast = resultValue as ConfigurationItem;
                    if ( configurationItemCast != null )
                    {
                        parentType = resultValue.GetType().GetTypeInfo();
                        resultValue = ComputeDescriptionValue( proposal, configurationItemCast, languages, splittedPart );
                        noProcessingPossible = true;
                        doNotSubstituteSysCode = true;
                        continue;
                    }
                }

                if ( SubstitutionRules.AllDescriptions.Contains( splittedPart ) )
                {
                    Template template = resultValue as Template;
                    if ( template != null )
                    {
                        parentType = resultValue.GetType().GetTypeInfo();
                        // The lookup tries the first language, then falls back to the second. If
                        // neither matches, the description stays null.
                        string description = template.Descriptions.FirstOrDefault( x =>
                                x.Language.Equals( languages.First, StringComparison.InvariantCultureIgnoreCase ) )
                            ?.Text;
                        if ( description == null )
                        {
                            description = template.Descriptions
                                .FirstOrDefault( x => x.Language.Equals( languages.Second, StringComparison.InvariantCultureIgnoreCase ) )
                                ?.Text;
                        }

                        resultValue = description;
                        noProcessingPossible = true;
                        doNotSubstituteSysCode = true;
                        continue;
                    }
                }

                if ( SubstitutionRules.AllDescriptions.Contains( splittedPart ) )
                {
                    TemplateSet templateSet = resultValue as TemplateSet;
                    if ( templateSet != null )
                    {
                        parentType = resultValue.GetType().GetTypeInfo();
                        // Same first-language, then second-language lookup as for Template.
                        string description = templateSet.Descriptions.FirstOrDefault( x =>
                                x.Language.Equals( languages.First, StringComparison.InvariantCultureIgnoreCase ) )
                            ?.Text;
                        if ( description == null )
                        {
                            description = templateSet.Descriptions
                                .FirstOrDefault( x => x.Language.Equals( languages.Second, StringComparison.InvariantCultureIgnoreCase ) )
                                ?.Text;
                        }

                        resultValue = description;
                        noProcessingPossible = true;
                        doNotSubstituteSysCode = true;
                        continue;
                    }
                }

                // Computed properties such as Salutation end the walk. ComputeValue applies the
                // SysCode override itself, so the generic substitution below is turned off.
                if ( SubstitutionRules.ComputedProperties.Contains( splittedPart ) )
                {
                    resultValue = ComputeValue( proposal, resultValue, splittedPart, languages,
                        sysCodesOverride );
                    noProcessingPossible = true;
                    doNotSubstituteSysCode = true;
                    continue;
                }

                PersonItem personItem = resultValue as PersonItem;
                // When this system setting is on, Position and PositionU on a person are read from
                // the prepared string properties and never substituted as SysCodes.
                if ( personItem != null &&
                     SysSettingsService.IsSystemSettingEnabled( SysSettingsParameter.PersonItem_PrepareStringFormer ) )
                {
                    if ( splittedPart.Equals( "Position", StringComparison.InvariantCultureIgnoreCase ) ||
                         splittedPart.Equals( "PositionU", StringComparison.InvariantCultureIgnoreCase ) )
                    {
                        bool oldStyle = splittedPart.Equals( "PositionU", StringComparison.InvariantCultureIgnoreCase );
                        string positionPropertyName =
                            oldStyle ? nameof (PersonItem.PositionStringU) : nameof (PersonItem.PositionString);
                        // propertyInfo is pointed at the string property, so the database field
                        // hint below describes PositionString or PositionStringU.
                        propertyInfo = typeof (PersonItem).GetProperty( positionPropertyName );
                        parentType = type;
                        type = typeof (string).GetTypeInfo();

                        resultValue = oldStyle ? personItem.PositionStringU : personItem.PositionString;
                        if ( resultValue == null )
                        {
                            resultValue = string.Empty;
                        }

                        currentValue = resultValue;
                        noProcessingPossible = true;
                        doNotSubstituteSysCode = true;
                        continue;
                    }
                }

                // GetProperty by name is case-sensitive and looks at public members only. A
                // segment with different casing therefore falls into the custom definition branch
                // below.
                PropertyInfo partPropertyInfo = type.GetProperty( splittedPart );
                propertyInfo = partPropertyInfo;
                // An unknown property name is treated as a key into the CustomDefinitionValues
                // indexer. The key is the rest of the path, starting at that segment.
                if ( partPropertyInfo == null )
                {
                    // The key runs from the first occurrence of this segment's text to the end of
                    // the path. For example, "Proposal.MyField.Sub" gives the key "MyField.Sub".
                    int cutIndex = usedFullyQualifiedPropertyName?.IndexOf( splittedPart ) ?? 0;
                    remainingPartsAfterFunction = usedFullyQualifiedPropertyName?.Substring( cutIndex );
                    specialFunction = "CustomDefinitionValues";
                    partPropertyInfo = type.GetProperty( specialFunction );
                    noProcessingPossible = true;
                }

                parentType = type;
                // If the type has neither the segment nor a CustomDefinitionValues property, the
                // type becomes null here. That leads to the "Unknown Property" result after the
                // loop.
                type = partPropertyInfo?.PropertyType.GetTypeInfo();

                // special case for null values
                if ( resultValue == null )
                {
                    returnEmptyString = true;
                    continue;
                }

                // For the custom definition fallback, this reads the whole value collection. Its
                // indexer is applied with the key after the loop.
                resultValue = partPropertyInfo?.GetValue( resultValue );
                currentValue = resultValue;
            }

            // The field hint is built as "TABLE.FIELD" from the mapping attributes on the last
            // property reached. Without a DbField, both names stay empty.
            string field = ( ( DatabaseFieldMappingAttribute ) ( propertyInfo
                               ?.GetCustomAttributes( true )
                               .FirstOrDefault( item => item is DatabaseFieldMappingAttribute ) ) )
                ?.DbField ?? string.Empty;
            // The table name comes from the class that declares the property, so an inherited
            // property reports its base class's table.
            string tableName = ( propertyInfo?.DeclaringType?.GetCustomAttributes( true )
                                 .FirstOrDefault( item => item is DatabaseTableMappingAttribute ) as DatabaseTableMappingAttribute )
                ?.TableName ?? string.Empty;
            // A DbField F on a class mapped to table T gives "T.F". A DbField without a table
            // mapping gives ".F".
            fieldName = !string.IsNullOrEmpty( field ) ? tableName + "." + field : string.Empty;
            entityFieldName = string.Empty;
            if ( !string.IsNullOrWhiteSpace( field ) )
            {
                if ( propertyInfo?.DeclaringType != null )
                {
                    // The entity type is found by its simple name in the Template assembly. Its
                    // property name is then matched to the SQL column, ignoring case.
                    string name = "ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity." +
                                  propertyInfo.DeclaringType.Name;
                    // With throwOnError false, GetType returns null when no entity type of that
                    // name exists, which leaves entityFieldName empty.
                    Type entityType =
                        typeof (Template).Assembly.GetType( name, false, false );
                    entityFieldName = entityType?.GetProperties().FirstOrDefault( p =>
                        p.GetCustomAttributes( true )
                            .OfType<SqlColumnAttribute>()
                            .Any( a => string.Equals( a.ColumnName, field, StringComparison.OrdinalIgnoreCase ) ) )?.Name ?? string.Empty;
                }
            }

            // When the path has only a root segment, the loop never sets parentType, so it falls
            // back to object.
            parentType = parentType?.UnderlyingSystemType ?? TypeOfHelper.TypeOfObject;

            // If content is null -> return the current property type ( e.g. PersonItem.Title2 -> Title2 is a null string!)
            if ( returnEmptyString )
            {
                type = type?.UnderlyingSystemType ?? TypeOfHelper.TypeOfObject;
                resultValue = string.Empty;
                return false;
            }

            // A null type means the final step found neither the property nor a
            // CustomDefinitionValues collection.
            if ( type == null )
            {
                type = TypeOfHelper.TypeOfObject;
                resultValue = $"Unknown Property '{fullyQualifiedPropertyName}'";
                return false;
            }

            object defaultResultValue = null;

            if ( string.IsNullOrEmpty( specialFunction ) )
            {
                // defaultResultValue carries the walked value into the SysCode step below. The
                // accessor branch replaces it with the indexer value instead.
                defaultResultValue = resultValue;

                // if no value found -> check the parent
                if ( resultValue == null && useInheritance && parentType == TypeOfHelper.TypeOfConfigurationItem )
                {
                    // Only a direct property of the configuration item is inherited, because
                    // parentType must be the item type. "ConfigurationItem.Element.X" is therefore
                    // not inherited. Each ancestor is resolved by a full recursive call with the
                    // same options, and the first call returning true supplies the value, type and
                    // field names.
                    ConfigurationItem configItem = configurationItem.Parent;
                    while ( configItem != null )
                    {
                        SubstitutionStartObjects newStartObject = new SubstitutionStartObjects()
                        {
                            Project = startObjects.Project,
                            Proposal = startObjects.Proposal,
                            ConfigurationItem = configItem
                        };

                        if ( GetPropertyValue( newStartObject, fullyQualifiedPropertyName, out var newResultObject,
                            out Type newType, out Type newParentType, out string newFieldName, out string newEntityFieldName,
                            languages, doNotSubstituteSysCode, useInheritance ) )
                        {
                            resultValue = newResultObject;
                            type = newType;
                            parentType = newParentType;
                            fieldName = newFieldName;
                            entityFieldName = newEntityFieldName;
                            return true;
                        }

                        configItem = configItem.Parent;
                    }
                }
            }
            else
            {
                // The first indexed property of the collection type is used for the key lookup. If
                // the type has no indexer, the accessor branch yields nothing special.
                PropertyInfo indexerPropertyInfo = type.GetProperties().FirstOrDefault( item => item.GetIndexParameters().Length >= 1 );
                // The switch looks at the last entry of the trimmed list, which is the accessor
                // name. The custom definition fallback from the loop leaves an ordinary segment
                // there and so lands in default.
                if ( indexerPropertyInfo != null )
                {
                    switch ( remainingParts.Last() )
                    {
                        case CollectionAccessors.LocalAttributes:
                            // Attribute lookups start from the start configuration item, not from
                            // the object reached by the walk. The key is everything after the
                            // accessor.
                            resultValue = GetLocalAttribute( proposal, configurationItem, remainingPartsAfterFunction, out type );
                            return true;
                        case CollectionAccessors.GlobalAttributes:
                            resultValue = GetGlobalAttribute( proposal, configurationItem, remainingPartsAfterFunction, out type );
                            return true;
                        case CollectionAccessors.GroupCharacteristics:
                            // currentValue is the flag string read from the GroupCharacteristics
                            // property. If the key is not a number, that raw string is returned as
                            // text.
                            string currentGroupCharacteristics = currentValue as string;
                            if ( currentGroupCharacteristics != null && int.TryParse( remainingPartsAfterFunction, out int characteristic ) )
                            {
                                type = TypeOfHelper.TypeOfBool;
                                if ( string.IsNullOrEmpty( currentGroupCharacteristics ) )
                                {
                                    resultValue = false;
                                    return true;
                                }

                                // Characteristics are numbered from 1 and read as '1' or '0' in
                                // the flag string. For example "0101" with 2 gives true, and a
                                // number past the string's end gives false.
                                if ( currentGroupCharacteristics.Length < characteristic )
                                {
                                    resultValue = false;
                                    return true;
                                }

                                resultValue = currentGroupCharacteristics.ToArray()[characteristic - 1] == '1';
                                return true;
                            }

                            if ( currentValue == null )
                            {
                                type = TypeOfHelper.TypeOfBool;
                                resultValue = false;
                                return true;
                            }

                            type = TypeOfHelper.TypeOfString;
                            resultValue = currentValue;
                            return true;
                        case CollectionAccessors.Position:
                            // For "ConfigurationItem.Position.2.3" on "1.4.7.2.5", start 2 becomes
                            // index 1 and the end index is 4, giving "4.7.2". On "1.4.7", which
                            // has no more than four parts, everything from index 1 is returned,
                            // giving "4.7".
                            type = TypeOfHelper.TypeOfString;
                            string lastPart = parts.Last();
                            if ( int.TryParse( parts[parts.Length - 2], out int startIndex ) &&
                                 int.TryParse( lastPart, out int length ) )
                            {
                                startIndex--;
                                int endIndex = startIndex + length;
                                string[] components = currentValue?.ToString()?.Split( '.' );
                                if ( components != null && components.Length <= endIndex )
                                {
                                    resultValue = components[startIndex..].StringJoin( "." );
                                }
                                else
                                {
                                    resultValue = components != null && components.Length > startIndex
                                        ? components[startIndex..endIndex].StringJoin( "." )
                                        : string.Empty;
                                }
                            }
                            else
                            {
                                // "Position.a" alone returns everything from part a onward. A
                                // non-numeric key returns the value unchanged.
                                if ( int.TryParse( lastPart, out int startValue ) )
                                {
                                    // For example, "ConfigurationItem.Position.2" on "1.4.7" gives
                                    // "4.7". A start past the last part gives an empty string.
                                    // With a single number, the second-to-last part is the word
                                    // Position, so the two-number branch is not taken.
                                    startValue--;
                                    string[] components = currentValue?.ToString()?.Split( '.' );
                                    resultValue = ( components != null && components.Length > startValue )
                                        ? components[startValue..].StringJoin( "." )
                                        : string.Empty;
                                }
                                else
                                {
                                    resultValue = currentValue;
                                }
                            }
                            return true;
                        default:
                            if ( resultValue != null )
                            {
                                // The indexer receives the key string, such as an attribute name
                                // or a custom property name. The returned item's ToString is then
                                // inspected.
                                object propertyValue = indexerPropertyInfo.GetValue( resultValue, new object[] { remainingPartsAfterFunction } );
                                string name = propertyValue?.ToString();
                                // The indexer's string may be "name=value"; only the text after
                                // the first '=' is kept as the value. Without an '=', IndexOf
                                // returns -1, so the whole string is used.
                                int index = name?.IndexOf( "=" ) ?? 0;
                                // For example, an item text "Length = 12" gives "12" after
                                // trimming.
                                defaultResultValue = name?.Substring( index + 1 ).Trim();

                                // needed since we have to substitute correctly
                                if ( propertyValue is ICustomDefinitionValueInfo )
                                {
                                    ICustomDefinitionValueInfo customDefinitionValueItem = propertyValue as ICustomDefinitionValueInfo;
                                    string value = ( defaultResultValue as string );
                                    if ( value != null )
                                    {
                                        // The data type is stored as a description text and mapped
                                        // back to the enum. Every branch returns, so typed custom
                                        // definitions with a non-null text never reach the SysCode
                                        // substitution below.
                                        switch ( customDefinitionValueItem.CustomDataType.GetValueFromDescription<CustomDefinitionFieldDataType>() )
                                        {
                                            case CustomDefinitionFieldDataType.Number:
                                                type = ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.TypeOfHelper.TypeOfNullableInt;
                                                // Empty custom values become 0, 0.0 or false instead
                                                // of failing the conversion. A Boolean is stored as
                                                // a number text, for example "1".
                                                resultValue = string.IsNullOrEmpty( value ) ? 0 : Convert.ToInt32( value );
                                                return true;
                                            case CustomDefinitionFieldDataType.Decimal:
                                                type = ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.TypeOfHelper.TypeOfNullableDouble;
                                                resultValue = string.IsNullOrEmpty( value )
                                                    ? 0d
                                                    : Convert.ToDouble( value );
                                                return true;
                                            case CustomDefinitionFieldDataType.Boolean:
                                                type = ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.TypeOfHelper.TypeOfBool;
                                                resultValue = !string.IsNullOrEmpty( value ) &&
                                                              Convert.ToBoolean( Convert.ToInt32( value ) );
                                                return true;
                                            case CustomDefinitionFieldDataType.DateTime:
                                                type = ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.TypeOfHelper.TypeOfNullableDateTime;
                                                // Date and DateTime share one converter; only the
                                                // reported type differs.
                                                resultValue = CommonUtils.ConvertCustomValueStringToDateTime( value );
                                                return true;
                                            case CustomDefinitionFieldDataType.Date:
                                                type = ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.TypeOfHelper.TypeOfNullableDateOnly;
                                                resultValue = CommonUtils.ConvertCustomValueStringToDateTime( value );
                                                return true;
                                            default:
                                                type = ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.TypeOfHelper.TypeOfString;
                                                resultValue = value;
                                                return true;
                                        }
                                    }
                                }

                                // if it was a syscode on an item of a collection we need to substitute it here
                                if ( int.TryParse( defaultResultValue?.ToString(), out int lfd ) &&
                                     ProcessCustomDefinitionItemSysCode( propertyValue, lfd, languages.First, sysCodesOverride, out var sysCodeValue ) )
                                {
                                    // Reached only by items that are not
                                    // ICustomDefinitionValueInfo, or whose text was null, because
                                    // every branch of the switch above returns.
                                    type = TypeOfHelper.TypeOfString;
                                    resultValue = sysCodeValue;
                                    return true;
                                }
                            }
                            // An unresolved key leaves the switch with defaultResultValue holding
                            // the indexer text. That text then goes through the normal SysCode
                            // check.
                            break;
                    }
                }
            }

            Type usedType = null;

            // The SysCode check uses the path as the caller wrote it, with aliases and suffixes
            // still in place. Any error it reports is thrown here and turned into a failed result
            // by TryParse.
            if ( doNotSubstituteSysCode == false && defaultResultValue != null )
            {
                (OperationResult operationResult, SysCodeInfo sysCodeInfo) = SysCodesService.RepresentsSysCode( fullyQualifiedPropertyName );
                if ( operationResult != null )
                {
                    throw operationResult.GetException();
                }
                // The Int mapping casts the value to int and the String mapping casts it to
                // string, so the walked value must have that runtime type. Any other mapping, or
                // no SysCode info, keeps the value unchanged.
                defaultResultValue = sysCodeInfo?.DataMapping switch
                {
                    PropertyDataMapping.Int
                        => GetSysCodesValue( ( int ) defaultResultValue, sysCodeInfo.DataGroup, sysCodeInfo.DisplayShortText,
                            languages.First, sysCodesOverride, out usedType ),
                    PropertyDataMapping.String
                        => GetSysCodesValue( ( string ) defaultResultValue, sysCodeInfo.DataGroup, sysCodeInfo.DisplayShortText,
                            languages.First, sysCodesOverride, out usedType ),
                    _ => defaultResultValue
                };
            }

            // A SysCode substitution changes the reported type to string, or to int for ToNumber.
            type = usedType ?? type.UnderlyingSystemType;
            resultValue = defaultResultValue;
            return true;
        }

        /// <summary>
        /// Null projects are skipped; otherwise companies, persons and owners are loaded on each
        /// call.
        /// </summary>
        private void FillMissingProjectProperties( Project project )
        {
            if ( project == null )
            {
                return;
            }

            ProjectService.LoadCompaniesPersonsAndOwners( project );
        }

        /// <summary>
        /// Finds the SysCode by its short text within the data group and language; the first match
        /// wins.
        /// </summary>
        private string GetSysCodesValue( string shortText, string dataGroup, bool useShortForm, string language,
            SysCodesOverride sysCodesOverride, out Type usedType )
        {
            SysCodeItem sysCodeItem =
                SysCodesService.GetSysCodes( dataGroup, language ).FirstOrDefault( item => item.ShortText == shortText );

            return GetSysCodesValue( sysCodeItem, useShortForm, sysCodesOverride, out usedType );
        }

        /// <summary>
        /// Same lookup by numeric code instead of short text.
        /// </summary>
        private string GetSysCodesValue( int lfd, string dataGroup, bool useShortForm, string language,
            SysCodesOverride sysCodesOverride, out Type usedType )
        {
            SysCodeItem sysCodeItem =
                SysCodesService.GetSysCodes( dataGroup, language).FirstOrDefault( item => item.Code == lfd);

            return GetSysCodesValue( sysCodeItem, useShortForm, sysCodesOverride, out usedType );
        }

        /// <summary>
        /// An unknown code gives an empty string. By default the short or long text is chosen by
        /// the display setting, and ToNumber returns the code as text.
        /// </summary>
        private string GetSysCodesValue( SysCodeItem sysCodeItem, bool useShortForm, SysCodesOverride sysCodesOverride, out Type usedType )
        {
            usedType = TypeOfHelper.TypeOfString;
            if ( sysCodeItem == null )
            {
                return "";
            }

            switch ( sysCodesOverride )
            {
                case SysCodesOverride.Default:
                    // useShortForm comes from the SysCode info's DisplayShortText, or is false for
                    // custom definition items.
                    return useShortForm ? sysCodeItem.ShortText : sysCodeItem.Text;
                case SysCodesOverride.ToShortText:
                    return sysCodeItem.ShortText;
                case SysCodesOverride.ToLongText:
                    return sysCodeItem.Text;
                case SysCodesOverride.ToNumber:
                    usedType = TypeOfHelper.TypeOfInt;
                    // The code is nullable, so a missing code gives null text while the reported
                    // type is still int.
                    return sysCodeItem.Code?.ToString();
                default:
                    throw new ArgumentException( $"Unknown SysCodesOverride '{sysCodesOverride}'" );
            }
        }

        /// <summary>
        /// Without a configuration on the proposal, nothing is looked up, the type is object and
        /// the value is null.
        /// </summary>
        private object GetLocalAttribute( Proposal proposal, ConfigurationItem configurationItem, string attributeName,
            out Type type )
        {
            if ( proposal?.Configuration == null )
            {
                type = TypeOfHelper.TypeOfObject;
                return null;
            }
            ConfigurationItem currentConfigurationItem = configurationItem;
            LocalAttributeInfo localAttributeInfo = null;
            // The lookup climbs the parent chain until an attribute with a non-null value is
            // found, or the chain runs out.
            while ( ( localAttributeInfo == null || localAttributeInfo.DataValue == null ) && currentConfigurationItem != null )
            {
                localAttributeInfo = ConfigurationNavigatorService.FindLocalAttributeByName( currentConfigurationItem, attributeName );
                currentConfigurationItem = currentConfigurationItem.Parent;
            }

            // When an attribute is found, the type comes from its type code through DatTypToType,
            // which throws for codes it does not know.
            type = localAttributeInfo != null ? DatTypToType( localAttributeInfo.AttributeType ) : TypeOfHelper.TypeOfLocalAttributeInfo;
            return localAttributeInfo?.DataValue;
        }

        private object GetGlobalAttribute( Proposal proposal, ConfigurationItem configurationItem, string attributeName, out Type type )
        {
            if ( proposal?.Configuration == null )
            {
                type = TypeOfHelper.TypeOfObject;
                return null;
            }
            ConfigurationItem currentConfigurationItem = configurationItem;
            IConfigurationAttribute attribute = null;

            while ( attribute == null && currentConfigurationItem != null )
            {
                // Global attribute names are looked up in upper case, and the first match going up
                // the chain wins.
                attribute = ConfigurationNavigatorService.FindGlobalAttributeByName( currentConfigurationItem, attributeName.ToUpper() );
                currentConfigurationItem = currentConfigurationItem.Parent;
            }

            // The value is always returned as text through ValueAsString; the type only describes
            // what the text holds.
            type = attribute != null ? DatTypToType( attribute.DataType ) : TypeOfHelper.TypeOfConfigurationAttribute;
            return attribute?.ValueAsString;
        }

        /// <summary>
        /// Checks the item against six custom definition item types and takes the DataGroup of the
        /// one it matches. A non-empty group turns the number into SysCode text with useShortForm
        /// false. Otherwise the method returns false and the caller keeps the raw value.
        /// </summary>
        private bool ProcessCustomDefinitionItemSysCode( object item, int value, string language, SysCodesOverride sysCodesOverride, out string sysCodeValue )
        {
            string customDataGroup = string.Empty;

            ProjectCustomDefinitionValueItem projectCustomDefinitionValueItem =
                item as ProjectCustomDefinitionValueItem;
            if ( projectCustomDefinitionValueItem != null )
            {
                customDataGroup = projectCustomDefinitionValueItem.DataGroup;
            }

            ProposalCustomDefinitionValueItem proposalCustomDefinitionValueItem =
                item as ProposalCustomDefinitionValueItem;
            if ( proposalCustomDefinitionValueItem != null )
            {
                customDataGroup = proposalCustomDefinitionValueItem.DataGroup;
            }

            ElementCustomDefinitionValueItem elementCustomDefinitionValueItem = item as ElementCustomDefinitionValueItem;
            if ( elementCustomDefinitionValueItem != null )
            {
                customDataGroup = elementCustomDefinitionValueItem.DataGroup;
            }

            CompanyCustomDefinitionValueItem companyCustomDefinitionValueItem = item as CompanyCustomDefinitionValueItem;
            if ( companyCustomDefinitionValueItem != null )
            {
                customDataGroup = companyCustomDefinitionValueItem.DataGroup;
            }

            ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem =
                item as ComponentCustomDefinitionValueItem;
            if ( componentCustomDefinitionValueItem != null )
            {
                customDataGroup = componentCustomDefinitionValueItem.DataGroup;
            }

            ConstructionKitCustomDefinitionValueItem constructionKitCustomDefinitionValueItem =
                item as ConstructionKitCustomDefinitionValueItem;
            if ( constructionKitCustomDefinitionValueItem != null )
            {
                customDataGroup = constructionKitCustomDefinitionValueItem.DataGroup;
            }

            if ( !string.IsNullOrEmpty( customDataGroup ) )
            {
                sysCodeValue = GetSysCodesValue( value, customDataGroup, false, language, sysCodesOverride, out _ );
                return true;
            }
            sysCodeValue = string.Empty;
            return false;
        }

        private string ComputeDescriptionValue( Proposal proposal, ConfigurationItem configItem,
            LanguageOptions languages, string fieldName )
        {
            // A null item gives an empty string.
            if ( configItem == null )
            {
                return "";
            }

            string description;
            string returnValue;
            // A trailing "2" asks for the second language and is removed before the field name is
            // matched.
            if ( fieldName.EndsWith( "2" ) )
            {
                fieldName = fieldName.Substring( 0, fieldName.Length - 1 );
                languages = new LanguageOptions( languages.Second, languages.Second, languages.Culture );
            }

            // The lookup order is the item's dictionary, then its element's dictionary, first in
            // the first language and then in the second.
            description = configItem.Dictionary?.FirstOrDefault( x =>
                                x.Language == languages.First )
                            ?.Description;
            if ( string.IsNullOrEmpty( description ) )
            {
                description = configItem.Element?.Dictionary?.FirstOrDefault( x =>
                        x.Language == languages.First )
                    ?.Description;
            }
            if ( string.IsNullOrEmpty( description ) )
            {
                description = configItem.Dictionary
                    ?.FirstOrDefault( x => x.Language == languages.Second )?.Description;
            }
            if ( string.IsNullOrEmpty( description ) )
            {
                description = configItem.Element?.Dictionary?.FirstOrDefault( x =>
                        x.Language == languages.Second )
                    ?.Description;
            }
            // If no dictionary has a non-empty description in either language, the method returns
            // an empty string whatever field was asked for.
            description = description ?? string.Empty;

            if ( string.IsNullOrEmpty( description ) )
            {
                return "";
            }

            returnValue = string.Empty;
            // The Sub and non-Sub names are handled the same way and read the same dictionary
            // description. These two comparisons ignore case; the comparisons below do not.
            if ( fieldName.Equals( "SubstitutedDescriptionWithoutComment",
                     StringComparison.InvariantCultureIgnoreCase ) ||
                 fieldName.Equals( "SubstitutedSubDescriptionWithoutComment",
                     StringComparison.InvariantCultureIgnoreCase ) )
            {
                returnValue = SubstituteDescription( proposal, configItem, description, languages.First, languages.Culture );
                // The WithoutComment variants cut the text at the first "//" and trim trailing
                // spaces.
                returnValue = returnValue.Contains( "//" )
                    ? returnValue.Substring( 0, returnValue.IndexOf( "//", StringComparison.Ordinal ) ).TrimEnd()
                    : returnValue;
            }
            else if ( fieldName.Equals( "SubstitutedDescription", StringComparison.InvariantCultureIgnoreCase ) ||
                      fieldName.Equals( "SubstitutedSubDescription", StringComparison.InvariantCultureIgnoreCase ) )
            {
                returnValue = SubstituteDescription( proposal, configItem, description, languages.First, languages.Culture );
            }
            else if ( fieldName.Equals( "Description" ) || fieldName.Equals( "SubDescription" ) )
            {
                // The raw description is returned with any "<|...|>" expressions still in it.
                returnValue = description;
            }
            else if ( fieldName.Equals( "SubstitutedDescriptionWithQuantity" ) ||
                      fieldName.Equals( "SubstitutedSubDescriptionWithQuantity" ) )
            {
                double? quantity = null;
                if ( configItem.Quantity != null )
                {
                    quantity = configItem.Quantity.Value;
                }
                // A DifferingQuantitySource of 1 replaces the item's own quantity with the
                // differing one. Text elements get no quantity prefix.
                if ( configItem.DifferingQuantitySource == 1 )
                {
                    quantity = configItem.DifferingQuantity;
                }

                string descriptionText = SubstituteDescription( proposal, configItem, description, languages.First, languages.Culture );
                // Quantity and text are joined by one space. A null quantity is passed to
                // FormattedQuantity as null.
                returnValue = ( configItem.Element?.IsText ?? false )
                    ? descriptionText
                    : DocumentHelperClass.FormattedQuantity( quantity ) + " " + descriptionText;
            }
            else if ( fieldName.Equals( "SubstitutedDescriptionWithQuantityTotalEffective" ) ||
                      fieldName.Equals( "SubstitutedSubDescriptionWithQuantityTotalEffective" ) )
            {
                string descriptionText = SubstituteDescription( proposal, configItem, description, languages.First, languages.Culture );
                returnValue = ( configItem.Element?.IsText ?? false )
                    ? descriptionText
                    : DocumentHelperClass.FormattedQuantity( configItem.QuantityTotalEffective ) + " " + descriptionText;
            }

            // An unrecognised field name leaves returnValue empty.
            return returnValue;
        }

        /// <summary>
        /// Only the first "&lt;|expr|&gt;" is replaced; the method then calls itself until no pair
        /// is left. If the expression cannot be parsed, the description is returned unchanged.
        /// </summary>
        private string SubstituteDescription( Proposal proposal, ConfigurationItem configItem, string description,
            string language, string culture )
        {
            // A text without both markers is returned with trailing whitespace removed; null stays
            // null.
            if ( string.IsNullOrEmpty( description ) ||
                 !description.Contains( "<|" ) || !description.Contains( "|>" ) )
            {
                return description?.TrimEnd();
            }

            // For example, "Size <|WIDTH|> mm" gives first "Size ", the expression "WIDTH" and
            // rest " mm".
            string first = description.Substring( 0, description.IndexOf( "<|", StringComparison.Ordinal ) );
            int endAttributeExpressionIndex = description.IndexOf( "<|", StringComparison.Ordinal );
            int beginAttributeExpressionIndex = description.IndexOf( "|>", StringComparison.Ordinal );
            string attributeExpression = description.Substring( endAttributeExpressionIndex + 2,
                beginAttributeExpressionIndex - ( endAttributeExpressionIndex + 2 ) );

            (OperationResult operationResult, AttributeExpression expression) = AttributeExpressionParser.Parse( attributeExpression );

            // A parse error returns the whole description unexpanded, including any later
            // expressions.
            if ( operationResult != null )
            {
                return description;
            }
            string rest = description.Substring( beginAttributeExpressionIndex + 2 );

            // A configurator name in the expression redirects the lookup to the first item, in
            // depth order, whose configurator has that name. Without a name or a match, the
            // current item is used.
            ConfigurationItem configurationItem =
                FindNamedConfiguratorItem( proposal, configItem, expression.Configurator );

            string parsedValue;
            GlobalAttributeOutParameter globalAttribute;
            // The full expression text goes to FindInheritedValue, together with the language and
            // the unit conversions from the SysCode service. The search starts from the chosen
            // item.
            if ( new AttributeInheritance(IdentityService, configurationItem ?? configItem)
                .FindInheritedValue( attributeExpression, out parsedValue, false, language, out globalAttribute, SysCodesService.GetUnitsConversion() ) )
            {
                if ( globalAttribute.DataType == "R" )
                {
                    // For type "R", the raw ResultValue replaces the found text, is converted to
                    // local format and is read with the current culture. For example, 2.5 with no
                    // stored format prints as "2,5" under a culture with comma decimals.
                    parsedValue = globalAttribute.ResultValue;
                    double value = 0;
                    parsedValue = ExpressionSubstituter.ConvertToLocalFormat( parsedValue );
                    if ( !( parsedValue == null || string.IsNullOrEmpty( parsedValue ) ) )
                    {
                        value = Convert.ToDouble( parsedValue );
                    }
                    CultureInfo currentCulture = CultureInfo.GetCultureInfo( culture );
                    // Without a stored format, zero is printed with "#.########". That format
                    // shows an empty string for zero, while "0.########" would show "0".
                    string currentFormat = globalAttribute.ValueFormat ?? ( value != 0 ? "0.########" : "#.########" );
                    parsedValue = value.ToString( currentFormat, currentCulture );
                }
                // Type "T" values stored as yyyyMMdd are printed as a short or long culture date,
                // but only when an output mode is given.
                if ( parsedValue != null && globalAttribute.DataType == "T" &&
                    expression.OutputMode != null && DateTime.TryParseExact( parsedValue, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime ) )
                {
                    // ToShortText selects the culture's short date pattern "d"; any other output
                    // mode selects the long pattern "D".
                    string currentFormat = expression.OutputMode.Equals( "ToShortText", StringComparison.InvariantCultureIgnoreCase ) ? "d" : "D";
                    parsedValue = dateTime.ToString( currentFormat, CultureInfo.GetCultureInfo( culture ) );
                }

                if ( globalAttribute.Unit != null || globalAttribute.Unit2 != null )
                {
                    // Unit codes are replaced by SysCode text only when the value parses as an
                    // integer. The first unit field is used when Unit is set, otherwise the
                    // second.
                    if ( int.TryParse( parsedValue, out int code ) )
                    {
                        string fieldname = globalAttribute.Unit != null ? "MENGENEINHEIT" : "MENGENEINHEIT2";
                        parsedValue = SubstituteFromSysCodes.SubstituteCodeFromSysCodes( code, SysCodesService.GetSysCodesCache( language ), fieldname,
                            expression.ToShortText, language );
                    }
                }

                // If the inherited lookup fails, the value comes from the item's local attributes,
                // or else from the element's attribute definitions. An empty value simply drops
                // the placeholder.
                description = first + parsedValue + rest;
            }
            else
            {
                // Local attributes are loaded into the item on demand when none are present yet.
                if ( configItem.LocalAttributes == null )
                {
                    DataRepository.Repository<ILocalAttributesRepository>( IdentityService.ToCoreStartupInfo() )
                        .LoadLocalAttributesToConfigurationitem( configItem );
                }

                string valueText = string.Empty;

                LocalAttribute attribute = null;
                if ( configItem.LocalAttributes != null )
                {
                    foreach ( LocalAttribute localAttribute in configItem.LocalAttributes )
                    {
                        // Each attribute with an id gets its definition loaded if missing, because
                        // the match below compares definition names.
                        if ( localAttribute.LocalAttributeID != null )
                        {
                            localAttribute.AttributeDefinitionItem ??= DataRepository.Repository<IAttributeDefinitionsRepository>( IdentityService.ToCoreStartupInfo() )
                                .LoadByPrimaryKey( localAttribute.LocalAttributeID.Value );
                        }
                    }
                    // The first local attribute whose definition name equals the expression's
                    // attribute name wins; the comparison is case-sensitive.
                    attribute = configItem.LocalAttributes.FirstOrDefault(
                        x => x.AttributeDefinitionItem.AttributeName == expression.Attribute );
                }

                // Element attribute values are used only when no local attribute matched. A
                // matching local attribute with an empty value does not fall back to them.
                if ( attribute == null && configItem.Element != null )
                {
                    if ( configItem.Element?.AttributeDefinitionValues == null )
                    {
                        ElementHelper.LoadAttributeDefinitionValues( configItem.Element,
                            IdentityService.ToCoreStartupInfo() );
                    }

                    valueText = configItem.Element?.AttributeDefinitionValues
                            ?.FirstOrDefault( x =>
                                x.AttributeDefinitionItem?.AttributeName ==
                                expression.Attribute )
                        ?.Value;
                }
                else
                {
                    valueText = attribute?.AttributeValue;
                }

                if ( !string.IsNullOrEmpty( valueText ) )
                {
                    description = first + valueText + rest;
                }
                else
                {
                    description = first + rest;
                }
            }

            // Each call expands one expression and then recurses on the result. "A<|X|>B<|Y|>C"
            // therefore takes two calls, and an inserted value that itself contains a marker pair
            // is expanded as well.
            if ( description.Contains( "<|" ) && description.Contains( "|>" ) )
            {
                description = SubstituteDescription( proposal, configItem, description, language, culture );
            }

            return description.TrimEnd();
        }

        private ConfigurationItem FindNamedConfiguratorItem( Proposal proposal, ConfigurationItem configItem,
            string configuratorName )
        {
            // An empty configurator name means no redirect, so the caller keeps its current item.
            if ( string.IsNullOrEmpty( configuratorName ) )
            {
                return null;
            }

            // The proposal's configuration is preferred. Otherwise the item's tree owner is used
            // when it is a Configuration.
            Configuration configuration = proposal?.Configuration ?? ( configItem.TreeItem?.Owner as Configuration );
            if ( configuration == null )
            {
                return null;
            }

            foreach ( ConfigurationItem item in configuration.InDepth )
            {
                // Only items that have a configurator are compared, using a case-insensitive match
                // in the current culture; the first item in depth order is returned.
                if ( item.HasConfigurator && ConfiguratorNameEquals( item, configuratorName ) )
                {
                    return item;
                }
            }

            return null;
        }

        private static bool ConfiguratorNameEquals( ConfigurationItem item, string configuratorName )
        {
            string name = item.ConfiguratorVersionItem?.ConfiguratorItem?.Name;
            return name != null && name.Equals( configuratorName, StringComparison.CurrentCultureIgnoreCase );
        }

        private object ComputeValue( Proposal proposal, object obj, string propertyName, LanguageOptions languages,
            SysCodesOverride sysCodesOverride )
        {
            // Only ElementClassName and Salutation are computed; any other name gives null.
            switch ( propertyName )
            {
                case "ElementClassName":
                    return ComputeElementClassName( proposal, obj );
                case "Salutation":
                    return ComputeSalutation( proposal, obj, languages, sysCodesOverride );
            }

            return null;
        }

        private object ComputeElementClassName( Proposal proposal, object obj )
        {
            Element element = obj as Element;
            if ( element == null )
            {
                return null;
            }

            // A null proposal gives null, as does an element without a classification id or with
            // an id that is not in the class tree.
            if ( proposal == null )
            {
                return null;
            }

            if ( element.InternalClassificationID == null )
            {
                return null;
            }

            // The class tree is loaded with false as given and searched in depth order by
            // classification id.
            ElementClassItem elementClassItem = ElementClassesService.LoadElementClasses( false ).InDepth
                .FirstOrDefault( item => item.InternalClassificationID == element.InternalClassificationID );
            if ( elementClassItem == null )
            {
                return null;
            }

            // The class name is always taken in the system's default language, not the requested
            // one.
            string baseLanguge = SysSettingsService.GetDefaultLanguage();

            return elementClassItem.Dictionary.FirstOrDefault( item =>
                item.Language == baseLanguge )?.Description;
        }

        private object ComputeSalutation( Proposal proposal, object obj, LanguageOptions languages, SysCodesOverride sysCodesOverride )
        {
            if ( proposal == null )
            {
                return null;
            }

            PersonItem person = obj as PersonItem;
            // The person's gender code selects a SysCode item in the first language, and that
            // item's short text becomes the start of the salutation key.
            int? gender = person?.Gender;

            var sysCodeItem = SysCodesService.GetSysCodes( "GESCHLECHT", languages.First ).FirstOrDefault( x =>
                x.Code == gender );

            string targetShortText;

            switch ( sysCodesOverride )
            {
                case SysCodesOverride.Default:
                    // The salutation key is the gender short text plus "L" for the long form or
                    // "K" for the short form. An unknown gender falls back to "N".
                    targetShortText = ( sysCodeItem?.ShortText ?? "N" ) + "L";
                    break;
                case SysCodesOverride.ToShortText:
                    targetShortText = ( sysCodeItem?.ShortText ?? "N" ) + "K";
                    break;
                case SysCodesOverride.ToLongText:
                    targetShortText = ( sysCodeItem?.ShortText ?? "N" ) + "L";
                    break;
                default:
                    targetShortText = ( sysCodeItem?.ShortText ?? "N" ) + "L";
                    break;
            }

            // For example, a gender short text X gives the key "XL" by default or "XK" with
            // ToShortText. ToNumber takes the default branch, so it returns salutation text rather
            // than a number.
            return SysCodesService.GetSysCodes( "ANREDE", languages.First)
                .FirstOrDefault( x => x.ShortText == targetShortText )?.Text;
        }

        /// <summary>
        /// "T" and "S" map to string, "R" to double and "I" to int. Any other code throws.
        /// </summary>
        private Type DatTypToType( string datTyp )
        {
            switch ( datTyp )
            {
                case "T": // Text
                case "S": // Sprintf
                    return TypeOfString;
                case "R":
                    return TypeOfReal;
                case "I":
                    return TypeOfInt;
                default:
                    throw new ArgumentException( $"Unknown DatTyp '{datTyp}'" );
            }
        }
        /// <summary>
        /// Each of these three properties is filled once through ??= and then read from its backing
        /// field.
        /// </summary>
        private System.Type TypeOfString => _typeOfString ??= TypeOfHelper.TypeOfString;

        private System.Type TypeOfReal => _typeOfReal ??= TypeOfHelper.TypeOfDouble;

        private System.Type TypeOfInt => _typeOfInt ??= TypeOfHelper.TypeOfInt;

        private SubstitutionFields GetLocalAttributes()
        {
            SubstitutionFields localAttributes = new SubstitutionFields();

            // The class tree is loaded with true as given. A null tree gives an empty list.
            DataAccess.Core.ElementClasses.ElementClasses elementClasses = ElementClassesService.LoadElementClasses( true );
            var localAttributeType = TypeOfHelper.TypeOfLocalAttribute;
            if ( elementClasses == null )
            {
                return localAttributes;
            }
            // The first flat entry is skipped. Attribute names already listed are added only once.
            elementClasses.Root.RootTreeItem.GetFlatList().Skip( 1 ).ForEach( elementClass =>
            {
                var attributeDefinitions = elementClass.Value.AttributeDefinitions;
                if ( attributeDefinitions == null )
                {
                    return;
                }

                attributeDefinitions.ForEach( attribute =>
                {
                    // The name uses the singular LocalAttribute with square brackets. Duplicate
                    // names across classes are skipped, so the first class's attribute type wins.
                    // An unknown type code makes DatTypToType throw, which aborts the whole list.
                    string substitutionFieldName = "ConfigurationItem.LocalAttribute[" + attribute.AttributeName + "]";
                    if ( localAttributes.Any( item => item.Name.Equals( substitutionFieldName ) ) )
                    {
                        return;
                    }

                    SubstitutionField property = new SubstitutionField()
                    {
                        Name = substitutionFieldName,
                        Type = DatTypToType( attribute.AttributeType ),
                        Owner =
                            localAttributeType
                    };
                    localAttributes.Add( property );
                } );
            } );

            return localAttributes;
        }

        private SubstitutionFields GetGlobalAttributes()
        {
            SubstitutionFields globalAttributes = new SubstitutionFields();
            // Elements not hidden in the navigator and marked as configurable products are fetched
            // without a row limit. Their global attributes form the list.
            FilterElement filterQueryElements = new FilterElement
            {
                IsHiddenInNavigator = false,
                ConfigurableProducts = true,
                NotCheckMaxRowNumber = true,
                WithGeneralLock = false,
            };
            var globalAttributeType = TypeOfHelper.TypeOfGlobalAttribute;
            DataAccess.Core.Elements.Elements elements = ElementsService.GetElementsWithFilter( filterQueryElements )?.ObjectData;
            ConfiguratorAttributes queryResult =
                GlobalAttributesService.LoadAllGlobalAttributesOfSpecificElements( elements );

            if ( queryResult == null )
            {
                return globalAttributes;
            }

            queryResult.ForEach( attribute =>
            {
                // As with local attributes, the first attribute of a name fixes its type, and
                // later duplicates are ignored.
                string substitutionFieldName = "ConfigurationItem.GlobalAttribute[" + attribute.Name + "]";
                if ( globalAttributes.Any( item => item.Name.Equals( substitutionFieldName ) ) )
                {
                    return;
                }

                SubstitutionField property = new SubstitutionField()
                {
                    Name = substitutionFieldName,
                    Type = DatTypToType( attribute.AttributeType ),
                    Owner = globalAttributeType
                };
                globalAttributes.Add( property );
            } );

            return globalAttributes;
        }

        // some naming didn't match.. so replace is needed
        private string SubstituteAliases( string usedFullyQualifiedPropertyName )
        {
            // Every check tests the original path, and every replacement starts from the original.
            // When several aliases match, only the last matching rule's result is returned. For
            // example, "Proposal.CustomDefinition.Foo" becomes
            // "Proposal.ProposalCustomDefinitionValues.Foo".
            string usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName;
            if ( usedFullyQualifiedPropertyName.Contains( ".ShortSalutation" ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( ".ShortSalutation", ".Salutation.ToShortText" );
            }
            if ( usedFullyQualifiedPropertyName.Contains( ".LocalAttribute." ) )
            {
                // The check needs ".LocalAttribute." with a trailing dot, but the replacement text
                // lacks it. "X.LocalAttribute.Width" thus becomes "X.LocalAttributes.Width".
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @".LocalAttribute", ".LocalAttributes" );
            }
            if ( usedFullyQualifiedPropertyName.Contains( ".GlobalAttribute." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @".GlobalAttribute", ".GlobalAttributes" );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "Project.CustomDefinition." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Project.CustomDefinition.", "Project.ProjectCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "Project.CustomDefinitionValue." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Project.CustomDefinitionValue.", "Project.ProjectCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "Project.CustomDefinitions." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Project.CustomDefinitions.", "Project.ProjectCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "Project.CustomDefinitionValues." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Project.CustomDefinitionValues.", "Project.ProjectCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "ProjectCustomDefinitionValue." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"ProjectCustomDefinitionValue.", "ProjectCustomDefinitionValues." );
            }

            if ( usedFullyQualifiedPropertyName.Contains( "Proposal.CustomDefinition." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Proposal.CustomDefinition.", "Proposal.ProposalCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "Proposal.CustomDefinitionValue." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Proposal.CustomDefinitionValue.", "Proposal.ProposalCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "Proposal.CustomDefinitions." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Proposal.CustomDefinitions.", "Proposal.ProposalCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "Proposal.CustomDefinitionValues." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"Proposal.CustomDefinitionValues.", "Proposal.ProposalCustomDefinitionValues." );
            }
            if ( usedFullyQualifiedPropertyName.Contains( "ProposalCustomDefinitionValue." ) )
            {
                usedFullyQualifiedPropertyName1 = usedFullyQualifiedPropertyName.Replace( @"ProposalCustomDefinitionValue.", "ProposalCustomDefinitionValues." );
            }
            return usedFullyQualifiedPropertyName1;
        }

        /// <summary>
        /// One customizing row: table and field name identify a column, and Comment becomes that
        /// column's tooltip in the hierarchy.
        /// </summary>
        public class SysCustomizeAvailableRow
        {
            public string TableName { get; set; }
            public string FieldName { get; set; }
            public string Comment { get; set; }
        }

        /// <summary>
        /// Chosen from the path suffix in GetPropertyValue and passed down to the SysCode and
        /// salutation lookups.
        /// </summary>
        private enum SysCodesOverride
        {
            Default,
            ToShortText,
            ToLongText,
            ToNumber
        };

        /// <summary>
        /// Segment names that switch GetPropertyValue from walking properties to keyed access. All
        /// is the set each path segment is checked against, with case-sensitive matching.
        /// </summary>
        internal static class CollectionAccessors
        {
            internal const string ProjectCustomDefinitionValues = "ProjectCustomDefinitionValues";
            internal const string ProposalCustomDefinitionValues = "ProposalCustomDefinitionValues";
            internal const string CustomDefinitionValues = "CustomDefinitionValues";
            internal const string LocalAttributes = "LocalAttributes";
            internal const string GlobalAttributes = "GlobalAttributes";
            internal const string VKField = "VKField";
            internal const string VKTextField = "VKTextField";
            internal const string GroupCharacteristics = "GroupCharacteristics";
            internal const string Position = "Position";
            internal static readonly HashSet<string> All = new HashSet<string>
            {
                ProjectCustomDefinitionValues,
                ProposalCustomDefinitionValues,
                CustomDefinitionValues,
                LocalAttributes,
                GlobalAttributes,
                VKField,
                VKTextField,
                GroupCharacteristics,
                Position
            };
        }
    }
}
