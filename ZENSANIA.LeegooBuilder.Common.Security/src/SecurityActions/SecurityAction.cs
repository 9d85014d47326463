using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.Security.SecurityActions
{
    /// <summary>
    /// Provides information on which <see cref="SecurityResource"/>s and their claims are defined
    /// for which System Component.
    /// </summary>
    public class SecurityAction
    {
        /// <summary>
        /// Claims for the Calculation Data
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class CalculationDataAdmin : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Access to calculation data
            /// </summary>
            [ClaimId(280)]
            [ClaimDescriptionTermId("ClaimDescriptionManageCalculationData")]
            public static SecurityResource Manage { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Claims Administaration
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class Claims : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Access for Users Colleagues and User Colleague groups
            /// </summary>
            [ClaimId(240)]
            [ClaimDescriptionTermId("ClaimDescriptionManageClaims")]
            public static SecurityResource Manage { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Classes
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class Classes : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Access to Classes
            /// </summary>
            [ClaimId(120)]
            [ClaimDescriptionTermId("ClaimDescriptionManageClasses")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Modifying Classes
            /// </summary>
            [ClaimId(121)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyClasses")]
            public static SecurityResource Modify { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for common actions
        /// </summary>
        [ClaimGroup(ClaimGroupType.Common)]
        public class Common : SecurityResource
        {
            /// <summary>
            /// Claim for Log-In in Client Side
            /// </summary>
            [ClaimId(25)]
            [ClaimDescriptionTermId("ClaimDescriptionLoginAllowed")]
            public static SecurityResource Login { get; set; }

            /// <summary>
            /// Claim for login for the web application
            /// </summary>
            [ClaimId(27)]
            [ClaimDescriptionTermId("ClaimDescriptionWebLoginAllowed")]
            public static SecurityResource WebLogin { get; set; }

            /// <summary>
            /// Claim for Managing SingleSignOn functionality..
            /// </summary>
            [ClaimId(26)]
            [ClaimDescriptionTermId("ClaimDescriptionManageSingleSignOnAllowed")]
            public static SecurityResource ManageSingleSignOn { get; set; }
        }

        /// <summary>
        /// Claims for Companies and CompanyPersons
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class Company : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Managing Access to Companies
            /// </summary>
            [ClaimId(110)]
            [ClaimDescriptionTermId("ClaimDescriptionManageCompany")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Modifying Companies
            /// </summary>
            [ClaimId(111)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyCompany")]
            public static SecurityResource Modify { get; set; }

            /// <summary>
            /// Claim for Creating Companies
            /// </summary>
            [ClaimId(112)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateCompany")]
            public static SecurityResource Create { get; set; }

            /// <summary>
            /// Claim for Deleting Companies
            /// </summary>
            [ClaimId(113)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteCompany")]
            public static SecurityResource Delete { get; set; }

            /// <summary>
            /// Claim for Modifying InterestedParties
            /// </summary>
            [ClaimId(114)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyInterestedParty")]
            public static SecurityResource ModifyInterestedParty { get; set; }

            /// <summary>
            /// Claim for Creating InterestedParties
            /// </summary>
            [ClaimId(115)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateInterestedParty")]
            public static SecurityResource CreateInterestedParty { get; set; }

            /// <summary>
            /// Claim for Deleting InterestedParties
            /// </summary>
            [ClaimId(116)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteInterestedParty")]
            public static SecurityResource DeleteInterestedParty { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Concurrent Engineering
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class ConcurrentEngineering : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Performing "Checkin" of entrypoints by other user than the current owner.
            /// </summary>
            [ClaimId(290)]
            [ClaimDescriptionTermId("ClaimDescriptionCheckinEntrypointOfOtherUser")]
            public static SecurityResource CheckinEntrypointOfOtherUser { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Configurations and Configuratoreditor
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class Configuration : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Managing Access to Configurations
            /// </summary>
            [ClaimId(130)]
            [ClaimDescriptionTermId("ClaimDescriptionManageConfiguration")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Set EditStat of Configuration to Technical Ok State
            /// </summary>
            [ClaimId(131)]
            [ClaimDescriptionTermId("ClaimDescriptionConfigurationSetEditStateToTechnicalOk")]
            public static SecurityResource SetEditStateToTechnicalOk { get; set; }

            /// <summary>
            /// Claim for Set EditStat of Configuration to Editing State
            /// </summary>
            [ClaimId(132)]
            [ClaimDescriptionTermId("ClaimDescriptionConfigurationSetEditStateToEditing")]
            public static SecurityResource SetEditStateToEditing { get; set; }

            /// <summary>
            /// Claim for Set EditStat of Configuration to Released State
            /// </summary>
            [ClaimId(133)]
            [ClaimDescriptionTermId("ClaimDescriptionConfigurationSetEditStateToRelease")]
            public static SecurityResource SetEditStateToReleased { get; set; }

            /// <summary>
            /// Claim for executing the calculate action of the configuration
            /// </summary>
            [ClaimId(134)]
            [ClaimDescriptionTermId("ClaimDescriptionCalculateConfiguration")]
            public static SecurityResource Calculate { get; set; }

            /// <summary>
            /// Remove set of Edit Stat for Configuration with Technical Ok State
            /// </summary>
            [ClaimId(135)]
            [ClaimDescriptionTermId("ClaimDescriptionConfigurationRemoveEditStateTechnicalOk")]
            public static SecurityResource RemoveEditStateTechnicalOk { get; set; }

            /// <summary>
            /// Remove set of Edit Stat for Configuration with Editing State
            /// </summary>
            [ClaimId(136)]
            [ClaimDescriptionTermId("ClaimDescriptionConfigurationRemoveEditStateEditing")]
            public static SecurityResource RemoveEditStateEditing { get; set; }

            /// <summary>
            /// Remove set of Edit Stat for Configuration with Released State
            /// </summary>
            [ClaimId(137)]
            [ClaimDescriptionTermId("ClaimDescriptionConfigurationRemoveEditStateRelease")]
            public static SecurityResource RemoveEditStateReleased { get; set; }

            /// <summary>
            /// Claim for Open Price List with the projects configuration
            /// </summary>
            [ClaimId(138)]
            [ClaimDescriptionTermId("ClaimDescriptionOpenPriceList")]
            public static SecurityResource OpenPriceList { get; set; }

            /// <summary>
            /// Claim for Open Pricing module with the projects configuration
            /// </summary>
            [ClaimId(139)]
            [ClaimDescriptionTermId("ClaimDescriptionOpenPricing")]
            public static SecurityResource OpenPricing { get; set; }

            /// <summary>
            /// Claim to Export Calculation Data to Excel
            /// </summary>
            [ClaimId(141)]
            [ClaimDescriptionTermId("ExportCalculationDataToExcel")]
            public static SecurityResource ExportCalculationDataToExcel { get; set; }

            /// <summary>
            /// Claim to Override Subconfigurations ignored configurators
            /// </summary>
            [ClaimId(500)]
            [ClaimDescriptionTermId("ClaimDescriptionIgnoreValidConfiguratorsForSubConfiguration")]
            public static SecurityResource IgnoreValidConfiguratorsForSubConfiguration { get; set; }

            /// <summary>
            /// Claim for Open the Configuration Editor and create Configuration in Product structures
            /// </summary>
            [ClaimId(143)]
            [ClaimDescriptionTermId("ClaimOpenConfigurationEditor")]
            public static SecurityResource OpenConfigurationEditor { get; set; }

            /// <summary>
            /// Claim for execute Calculation in Configuration Editor and execute Web/Intranet Solution in Mode Test
            /// </summary>
            [ClaimId(144)]
            [ClaimDescriptionTermId("ClaimDescriptionOpenConfiguratorInTestMode")]
            public static SecurityResource OpenConfiguratorInTestMode { get; set; }
            
            /// <summary>
            /// Claim for Opening the configuration editor only with the local version
            /// </summary>
            [ClaimId(153)]
            [ClaimDescriptionTermId("ClaimDescriptionUseLockedConfiguratorVersion")]
            public static SecurityResource UseLockedConfiguratorVersion { get; set; }

            /// <summary>
            /// Claim for Block Insert Priced Componentes in Configurator under Text Components
            /// </summary>
            [ClaimId(145)]
            [ClaimDescriptionTermId("ClaimDescriptionInsertPricedComponentesBelowTextComponents")]
            public static SecurityResource InsertPricedComponentesBelowTextComponents { get; set; }

            /// <summary>
            /// Claim for Block access to Configurators in the Search & Access Tool
            /// </summary>
            [ClaimId(146)]
            [ClaimDescriptionTermId("ClaimDescriptionLibraryAccessConfigurators")]
            public static SecurityResource LibraryAccessConfigurators { get; set; }

            /// <summary>
            /// Claim for Block access to Price Lists in the Search & Access Tool
            /// </summary>
            [ClaimId(147)]
            [ClaimDescriptionTermId("ClaimDescriptionLibraryAccessPriceLists")]
            public static SecurityResource LibraryAccessPriceLists { get; set; }

            /// <summary>
            /// Claim for Block access to Free Elements in the Search & Access Tool
            /// </summary>
            [ClaimId(148)]
            [ClaimDescriptionTermId("ClaimDescriptionLibraryAccessFreeElements")]
            public static SecurityResource LibraryAccessFreeElements { get; set; }

            /// <summary>
            /// Claim for Block access to Proposal Templates in the Search & Access Tool
            /// </summary>
            [ClaimId(149)]
            [ClaimDescriptionTermId("ClaimDescriptionLibraryAccessProposalTemplates")]
            public static SecurityResource LibraryAccessProposalTemplates { get; set; }

            /// <summary>
            /// Claim for Block access to Productgroup Tree in the Search & Access Tool
            /// </summary>
            [ClaimId(150)]
            [ClaimDescriptionTermId("ClaimDescriptionLibraryAccessProductgroup")]
            public static SecurityResource LibraryAccessProductgroup { get; set; }

            /// <summary>
            /// Claim for Block access to Classification Tree in the Search & Access Tool
            /// </summary>
            [ClaimId(151)]
            [ClaimDescriptionTermId("ClaimDescriptionLibraryAccessClassification")]
            public static SecurityResource LibraryAccessClassification { get; set; }

            /// <summary>
            /// Claim for Block access to Detailed Product Search with the Configurator Search & Access Tool
            /// </summary>
            [ClaimId(152)]
            [ClaimDescriptionTermId("ClaimDescriptionLibraryAccessNavigator")]
            public static SecurityResource LibraryAccessNavigator { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Configurators
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class Configurator : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Access to Configurators
            /// </summary>
            [ClaimId(220)]
            [ClaimDescriptionTermId("ClaimDescriptionManageConfigurator")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Deleting Configurators
            /// </summary>
            [ClaimId(221)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteConfigurator")]
            public static SecurityResource Delete { get; set; }

            /// <summary>
            /// Claim for Remove Access Lock on Configurator
            /// </summary>
            [ClaimId(222)]
            [ClaimDescriptionTermId("ClaimDescriptionRemoveLockConfigurator")]
            public static SecurityResource RemoveLock { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for the Construction Kit
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class ConstructionKit : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Modifying Access to Construction Kit
            /// </summary>
            [ClaimId(140)]
            [ClaimDescriptionTermId("ClaimDescriptionManageConstructionKit")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Remove Access to Lock
            /// </summary>
            [ClaimId(142)]
            [ClaimDescriptionTermId("ClaimDescriptionRemoveLockConstructionKit")]
            public static SecurityResource RemoveLock { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Custom Definitions
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class CustomDefinitions : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Managing Access to Custom Definitions
            /// </summary>
            [ClaimId(250)]
            [ClaimDescriptionTermId("ClaimDescriptionManageCustomDefinitions")]
            public static SecurityResource Manage { get; set; }
            #endregion
        }
        
        /// <summary>
        /// Claims for Custom Tables
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class CustomTables : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Managing Access to Custom Tables
            /// </summary>
            [ClaimId(281)]
            [ClaimDescriptionTermId("ClaimDescriptionManageCustomTables")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Executing Non Restricted Query on Custom Table
            /// </summary>
            [ClaimId(282)]
            [ClaimDescriptionTermId("ClaimDescriptionExecuteNonRestrictedQueryCustomTables")]
            public static SecurityResource ExecuteNonRestrictedQuery { get; set; }

            /// <summary>
            /// Claim for Deleting Custom Table
            /// </summary>
            [ClaimId(283)]
            [ClaimDescriptionTermId("ClaimDescriptionAllowDeleteCustomTable")]
            public static SecurityResource AllowDeleteCustomTable { get; set; }

            /// <summary>
            /// Claim for Accessing All Custom Tables
            /// </summary>
            [ClaimId(284)]
            [ClaimDescriptionTermId("ClaimDescriptionViewAllCustomTables")]
            public static SecurityResource ViewAll { get; set; }

            /// <summary>
            /// Claim for Accessing Explicit Custom Tables
            /// </summary>
            [ClaimId(285)]
            [ClaimDescriptionTermId("ClaimDescriptionViewExplicitCustomTables")]
            public static SecurityResource ViewExplicit { get; set; }

            /// <summary>
            /// Claim for Accessing Own Custom Tables
            /// </summary>
            [ClaimId(286)]
            [ClaimDescriptionTermId("ClaimDescriptionViewOwnCustomTables")]
            public static SecurityResource ViewOwn { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Documentation Files 
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class DocumentationFiles : SecurityResource
        {
            /// <summary>
            /// Claim for seeing all files
            /// </summary>
            [ClaimId(711)]
            [ClaimDescriptionTermId("ClaimDescriptionSeeAllDocumentationFiles")]
            public static SecurityResource SeeAll { get; set; }

            /// <summary>
            /// Claim for manage all files
            /// </summary>
            [ClaimId(712)]
            [ClaimDescriptionTermId("ClaimDescriptionManageAllDocumentationFiles")]
            public static SecurityResource ManageAll { get; set; }

            /// <summary>
            /// Claim for seeing script documentation
            /// </summary>
            [ClaimId(713)]
            [ClaimDescriptionTermId("ClaimDescriptionSeeScriptDocumentation")]
            public static SecurityResource SeeScriptDocumentation { get; set; }

            /// <summary>
            /// Claim for manage script documentation
            /// </summary>
            [ClaimId(714)]
            [ClaimDescriptionTermId("ClaimDescriptionManageScriptDocumentation")]
            public static SecurityResource ManageScriptDocumentation { get; set; }
        }

        /// <summary>
        /// Claims for Elements
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class Element : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Access to Elements
            /// </summary>
            [ClaimId(40)]
            [ClaimDescriptionTermId("ClaimDescriptionManageElement")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Viewing All Elements
            /// </summary>
            [ClaimId(41)]
            [ClaimDescriptionTermId("ClaimDescriptionViewElementAll")]
            public static SecurityResource ViewAll { get; set; }

            /// <summary>
            /// Claim for Viewing own Busifield Elements
            /// </summary>
            [ClaimId(42)]
            [ClaimDescriptionTermId("ClaimDescriptionViewElementOwnBusifield")]
            public static SecurityResource ViewOwnBusifield { get; set; }

            /// <summary>
            /// Claim for Viewing own Department Elements
            /// </summary>
            [ClaimId(43)]
            [ClaimDescriptionTermId("ClaimDescriptionViewElementOwnDepartment")]
            public static SecurityResource ViewOwnDepartment { get; set; }

            /// <summary>
            /// Modifying Elements
            /// </summary>
            [ClaimId(44)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyElement")]
            public static SecurityResource Modify { get; set; }

            /// <summary>
            /// Claim for Creating Elements
            /// </summary>
            [ClaimId(45)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateElement")]
            public static SecurityResource Create { get; set; }

            /// <summary>
            /// Claim for Deleting Elements
            /// </summary>
            [ClaimId(46)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteElement")]
            public static SecurityResource Delete { get; set; }


            /// <summary>
            /// Claim for Editing Textelements
            /// </summary>
            [ClaimId(47)]
            [ClaimDescriptionTermId("ClaimDescriptionElementEditTextelements")]
            public static SecurityResource EditTextElements { get; set; }

            /// <summary>
            /// Claim for Editing Calculation Data
            /// </summary>
            [ClaimId(48)]
            [ClaimDescriptionTermId("ClaimDescriptionElementEditCalculationData")]
            public static SecurityResource EditCalculationData { get; set; }

            /// <summary>
            /// Claim for Editing Filter of Element Query
            /// </summary>
            [ClaimId(49)]
            [ClaimDescriptionTermId("ClaimDescriptionEditQueryElementsFilter")]
            public static SecurityResource EditQueryFilter { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for project administration of element documents
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class ElementDocument : SecurityResource
        {
            /// <summary>
            /// Claim for Creating, Changing, Deleting Element Documents
            /// </summary>
            [ClaimId(80)]
            [ClaimDescriptionTermId("ClaimDescriptionEditElementDocument")]
            public static SecurityResource Create { get; set; }
        }

        /// <summary>
        /// Claims for ExchangeRates
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class ExchangeRates : SecurityResource
        {
            #region System Administration Claims
            /// <summary>
            /// Claim for Managing Access to ExchangeRates
            /// </summary>
            [ClaimId(160)]
            [ClaimDescriptionTermId("ClaimDescriptionManageExchangeRates")]
            public static SecurityResource Manage { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Images
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class Images : SecurityResource
        {
            /// <summary>
            /// Claim for Managing Access to the Image Inventory
            /// </summary>
            [ClaimId(230)]
            [ClaimDescriptionTermId("ClaimDescriptionEditImageInventory")]
            public static SecurityResource Modify { get; set; }
        }

        /// <summary>
        /// Claim for Lb User
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class LBUser : SecurityResource
        {
            #region System Administration Claims
            /// <summary>
            /// Claim for Managing Access to LB Users
            /// </summary>
            [ClaimId(170)]
            [ClaimDescriptionTermId("ClaimDescriptionManageLBUser")]
            public static SecurityResource Manage { get; set; }


            /// <summary>
            /// Claim for using feature previews
            /// </summary>
            [ClaimId(172)]
            [ClaimDescriptionTermId("ClaimDescriptionUseFeaturePreviews")]
            public static SecurityResource UseFeaturePreviews { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Metrics
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class Metrics : SecurityResource
        {
            #region System Administration Claims
            /// <summary>
            /// Shows the Metrics
            /// </summary>
            [ClaimId(740)]
            [ClaimDescriptionTermId("ClaimDescriptionShowMetrics")]
            public static SecurityResource ShowMetrics { get; set; }

            /// <summary>
            /// Creates Metrics Log file
            /// </summary>
            [ClaimId(741)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateMetricsLogFile")]
            public static SecurityResource CreateMetricsLogFile { get; set; }

            /// <summary>
            /// Clears all Metrics
            /// </summary>
            [ClaimId(742)]
            [ClaimDescriptionTermId("ClaimDescriptionClearMetrics")]
            public static SecurityResource ClearMetrics { get; set; }

            /// <summary>
            /// Clears the Metrics of the user
            /// </summary>
            [ClaimId(743)]
            [ClaimDescriptionTermId("ClaimDescriptionClearUserMetrics")]
            public static SecurityResource ClearUserMetrics { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Productgroups
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class ProductGroup : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Access to ProductGroups
            /// </summary>
            [ClaimId(180)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProductGroup")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Viewing All Productgroups
            /// </summary>
            [ClaimId(181)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProductGroupAll")]
            public static SecurityResource ViewAll { get; set; }

            /// <summary>
            /// Claim for Viewing own Busifield Productgroups
            /// </summary>
            [ClaimId(182)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProductGroupOwnBusifield")]
            public static SecurityResource ViewOwnBusifield { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Projects
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class Project : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Managing All Projects
            /// </summary>
            [ClaimId(10)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProjectAll")]
            public static SecurityResource ManageAll { get; set; }

            /// <summary>
            /// Claim for Managing Own Projects
            /// </summary>
            [ClaimId(14)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProjectOwn")]
            public static SecurityResource ManageOwn { get; set; }

            /// <summary>
            /// Claim for Managing Own Supplier Projects
            /// </summary>
            [ClaimId(11)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProjectOwnSupplier")]
            public static SecurityResource ManageOwnSupplier { get; set; }

            /// <summary>
            /// Claim for Managing Own UserGroup Projects
            /// </summary>
            [ClaimId(12)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProjectOwnUsergroup")]
            public static SecurityResource ManageOwnUsergroup { get; set; }

            /// <summary>
            /// Claim for Managing Own UserGroup Projects Regarding Owner
            /// </summary>
            [ClaimId(403)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProjectOwnUsergroupRegardingOwner")]
            public static SecurityResource ManageOwnUsergroupOwner { get; set; }

            /// <summary>
            /// Claim for Managing Own Busifield Projects
            /// </summary>
            [ClaimId(13)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProjectOwnBusifield")]
            public static SecurityResource ManageOwnBusifield { get; set; }

            /// <summary>
            /// Claim for Deleting All Projects
            /// </summary>
            [ClaimId(15)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProject")]
            public static SecurityResource DeleteAll { get; set; }

            /// <summary>
            /// Claim for Deleting Own Projects
            /// </summary>
            [ClaimId(16)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProjectOwn")]
            public static SecurityResource DeleteOwn { get; set; }

            /// <summary>
            /// Claim for Deleting Own Supplier Projects
            /// </summary>
            [ClaimId(17)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProjectOwnSupplier")]
            public static SecurityResource DeleteOwnSupplier { get; set; }

            /// <summary>
            /// Claim for Deleting Own UserGroup Projects
            /// </summary>
            [ClaimId(18)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProjectOfOwnUserGroup")]
            public static SecurityResource DeleteOwnUserGroup { get; set; }

            /// <summary>
            /// Claim for Deleting Own UserGroup Projects Regarding Owner
            /// </summary>
            [ClaimId(404)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProjectOfOwnUserGroupRegardingOwner")]
            public static SecurityResource DeleteOwnUserGroupOwner { get; set; }

            /// <summary>
            /// Claim for Viewing All Projects
            /// </summary>
            [ClaimId(19)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProjectAll")]
            public static SecurityResource ViewAll { get; set; }

            /// <summary>
            /// Claim for Viewing Own Supplier Projects
            /// </summary>
            [ClaimId(400)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProjectOwnSupplier")]
            public static SecurityResource ViewOwnSupplier { get; set; }

            /// <summary>
            /// Claim for Viewing Own UserGroup Projects
            /// </summary>
            [ClaimId(401)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProjectOwnUserGroup")]
            public static SecurityResource ViewOwnUserGroup { get; set; }

            /// <summary>
            /// Claim for Viewing Own UserGroup Projects Regarding Owner
            /// </summary>
            [ClaimId(405)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProjectOwnUserGroupRegardingOwner")]
            public static SecurityResource ViewOwnUserGroupOwner { get; set; }

            /// <summary>
            /// Claim for Viewing Own Busifield Projects
            /// </summary>
            [ClaimId(402)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProjectOwnBusifield")]
            public static SecurityResource ViewOwnBusifield { get; set; }

            /// <summary>
            /// Clam for Removing Access Lock on Projects
            /// </summary>
            [ClaimId(20)]
            [ClaimDescriptionTermId("ClaimDescriptionRemoveLockProject")]
            public static SecurityResource RemoveLock { get; set; }

            /// <summary>
            /// Claim for Creating Project
            /// </summary>
            [ClaimId(21)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateProject")]
            public static SecurityResource Create { get; set; }

            /// <summary>
            /// Claim for Creating Project By CRM
            /// </summary>
            [ClaimId(331)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateProjectByCrm")]
            public static SecurityResource CreateByCrm { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Project Document
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class ProjectDocument : SecurityResource
        {
            /// <summary>
            /// Claim for Creating, Changing,  Deleting Project Documents
            /// </summary>
            [ClaimId(90)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProjectDocument")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for export a project document
            /// </summary>
            [ClaimId(91)]
            [ClaimDescriptionTermId("ClaimDescriptionImportExportProjectDocument")]
            public static SecurityResource ImportExport { get; set; }


            /// <summary>
            /// Claim for saving a project document
            /// </summary>
            [ClaimId(92)]
            [ClaimDescriptionTermId("ClaimDescriptionSaveProjectDocument")]
            public static SecurityResource Save { get; set; }

            /// <summary>
            /// Claim for Send a project document
            /// </summary>
            [ClaimId(93)]
            [ClaimDescriptionTermId("ClaimDescriptionSendProjectDocument")]
            public static SecurityResource Send { get; set; }
        }

        /// <summary>
        /// Claims for Proposals
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class Proposal : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Managing All Proposals
            /// </summary>
            [ClaimId(30)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalAll")]
            public static SecurityResource ManageAll { get; set; }

            /// <summary>
            /// Claim for Managing Own Proposals
            /// </summary>
            [ClaimId(39)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalOwn")]
            public static SecurityResource ManageOwn { get; set; }

            /// <summary>
            /// Claim for Managing Own Supplier Proposal
            /// </summary>
            [ClaimId(31)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalOwnSupplier")]
            public static SecurityResource ManageOwnSupplier { get; set; }


            /// <summary>
            /// Claim for Managing Own UserGroup Proposal
            /// </summary>
            [ClaimId(32)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalOwnUsergroup")]
            public static SecurityResource ManageOwnUsergroup { get; set; }

            /// <summary>
            /// Claim for Managing Own UserGroup Proposal With Owner 1
            /// </summary>
            [ClaimId(312)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalOwnUsergroupRegardingOwner1")]
            public static SecurityResource ManageOwnUsergroupOwner1 { get; set; }

            /// <summary>
            /// Claim for Managing Own UserGroup Proposal With Owner 2
            /// </summary>
            [ClaimId(313)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalOwnUsergroupRegardingOwner2")]
            public static SecurityResource ManageOwnUsergroupOwner2 { get; set; }

            /// <summary>
            /// Claim for Managing Own UserGroup Proposal With Owner 3
            /// </summary>
            [ClaimId(314)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalOwnUsergroupRegardingOwner3")]
            public static SecurityResource ManageOwnUsergroupOwner3 { get; set; }


            /// <summary>
            /// Claim for Managing Own Busifield Proposal
            /// </summary>
            [ClaimId(33)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalOwnBusifield")]
            public static SecurityResource ManageOwnBusifield { get; set; }


            /// <summary>
            /// Claim for Deleting All Proposals
            /// </summary>
            [ClaimId(38)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProposal")]
            public static SecurityResource DeleteAll { get; set; }

            /// <summary>
            /// Claim for Deleting Own Proposals
            /// </summary>
            [ClaimId(34)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProposalOwn")]
            public static SecurityResource DeleteOwn { get; set; }

            /// <summary>
            /// Claim for Deleting Own Supplier Proposals
            /// </summary>
            [ClaimId(37)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProposalOwnSupplier")]
            public static SecurityResource DeleteOwnSupplier { get; set; }

            /// <summary>
            /// Claim for Deleting Own UserGroup Proposals
            /// </summary>
            [ClaimId(36)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProposalOfOwnUserGroup")]
            public static SecurityResource DeleteOwnUserGroup { get; set; }

            /// <summary>
            /// Claim for Deleting Own UserGroup Proposals With Owner 1
            /// </summary>
            [ClaimId(315)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProposalOfOwnUserGroupRegardingOwner1")]
            public static SecurityResource DeleteOwnUserGroupOwner1 { get; set; }

            /// <summary>
            /// Claim for Deleting Own UserGroup Proposals With Owner 2
            /// </summary>
            [ClaimId(316)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProposalOfOwnUserGroupRegardingOwner2")]
            public static SecurityResource DeleteOwnUserGroupOwner2 { get; set; }

            /// <summary>
            /// Claim for Deleting Own UserGroup Proposals With Owner 3
            /// </summary>
            [ClaimId(317)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteProposalOfOwnUserGroupRegardingOwner3")]
            public static SecurityResource DeleteOwnUserGroupOwner3 { get; set; }


            /// <summary>
            /// Claim for Viewing All Proposals
            /// </summary>
            [ClaimId(305)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProposalAll")]
            public static SecurityResource ViewAll { get; set; }

            /// <summary>
            /// Claim for Viewing Own Supplier Proposals
            /// </summary>
            [ClaimId(306)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProposalOwnSupplier")]
            public static SecurityResource ViewOwnSupplier { get; set; }

            /// <summary>
            /// Claim for Viewing Own UserGroup Proposals
            /// </summary>
            [ClaimId(307)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProposalOwnUserGroup")]
            public static SecurityResource ViewOwnUserGroup { get; set; }

            /// <summary>
            /// Claim for Viewing Own UserGroup Proposals With Owner 1
            /// </summary>
            [ClaimId(318)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProposalOwnUserGroupRegardingOwner1")]
            public static SecurityResource ViewOwnUserGroupOwner1 { get; set; }

            /// <summary>
            /// Claim for Viewing Own UserGroup Proposals With Owner 2
            /// </summary>
            [ClaimId(319)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProposalOwnUserGroupRegardingOwner2")]
            public static SecurityResource ViewOwnUserGroupOwner2 { get; set; }

            /// <summary>
            /// Claim for Viewing Own UserGroup Proposals With Owner 3
            /// </summary>
            [ClaimId(320)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProposalOwnUserGroupRegardingOwner3")]
            public static SecurityResource ViewOwnUserGroupOwner3 { get; set; }

            /// <summary>
            /// Claim for Viewing Own Busifield Proposals
            /// </summary>
            [ClaimId(308)]
            [ClaimDescriptionTermId("ClaimDescriptionViewProposalOwnBusifield")]
            public static SecurityResource ViewOwnBusifield { get; set; }

            /// <summary>
            /// Claim for Releasing Proposals
            /// </summary>
            [ClaimId(301)]
            [ClaimDescriptionTermId("ClaimDescriptionReleaseProposal")]
            public static SecurityResource Release { get; set; }

            /// <summary>
            /// Claim for Undo Release Proposals
            /// </summary>
            [ClaimId(302)]
            [ClaimDescriptionTermId("ClaimDescriptionUndoReleaseProposal")]
            public static SecurityResource UndoRelease { get; set; }

            /// <summary>
            /// Claim for Exporting Proposals
            /// </summary>
            [ClaimId(303)]
            [ClaimDescriptionTermId("ClaimDescriptionExportProposal")]
            public static SecurityResource Export { get; set; }

            /// <summary>
            /// Claim for Importing Proposals
            /// </summary>
            [ClaimId(309)]
            [ClaimDescriptionTermId("ClaimDescriptionImportProposal")]
            public static SecurityResource Import { get; set; }

            /// <summary>
            /// Claim for Importing Proposals Without Master data
            /// </summary>
            [ClaimId(310)]
            [ClaimDescriptionTermId("ClaimDescriptionImportProposalWithMissingBaseData")]
            public static SecurityResource ImportProposalWithMissingBaseData { get; set; }

            /// <summary>
            /// Claim for Creating Proposal
            /// </summary>
            [ClaimId(311)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateProposal")]
            public static SecurityResource Create { get; set; }

            /// <summary>
            /// Claim for Creating Proposal By CRM
            /// </summary>
            [ClaimId(332)]
            [ClaimDescriptionTermId("ClaimDescriptionCreateProposalByCrm")]
            public static SecurityResource CreateByCrm { get; set; }

            /// <summary>
            /// Clam for Removing Access Lock on Priceposals
            /// </summary>
            [ClaimId(304)]
            [ClaimDescriptionTermId("ClaimDescriptionRemoveLockProposal")]
            public static SecurityResource RemoveLock { get; set; }

            /// <summary>
            /// Claim for Delete Configuration Protocol Entries
            /// </summary>
            [ClaimId(330)]
            [ClaimDescriptionTermId("ClaimDescriptionDeleteConfigurationProtocolEntries")]
            public static SecurityResource DeleteConfigurationProtocolEntries { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Proposal Document
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class ProposalDocument : SecurityResource
        {
            /// <summary>
            /// Claim for Creating, Changing,  Deleting Proposal Documents
            /// </summary>
            [ClaimId(50)]
            [ClaimDescriptionTermId("ClaimDescriptionManageProposalDocument")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for generate a proposal document
            /// </summary>
            [ClaimId(51)]
            [ClaimDescriptionTermId("ClaimDescriptionGenerateProposalDocument")]
            public static SecurityResource Generate { get; set; }

            /// <summary>
            /// Claim for seeing chapters of a proposal
            /// </summary>
            [ClaimId(52)]
            [ClaimDescriptionTermId("ClaimDescriptionSeeChaptersProposalDocument")]
            public static SecurityResource SeeChapters { get; set; }

            /// <summary>
            /// Claim for changing longtexts of a proposal
            /// </summary>
            [ClaimId(57)]
            [ClaimDescriptionTermId("ClaimDescriptionSpecializedLTProposalDocument")]
            public static SecurityResource SpecializeLongText { get; set; }

            /// <summary>
            /// Claim for export a proposal document
            /// </summary>
            [ClaimId(53)]
            [ClaimDescriptionTermId("ClaimDescriptionImportExportProposalDocument")]
            public static SecurityResource ImportExport { get; set; }

            /// <summary>
            /// Claim for saving a proposal document
            /// </summary>
            [ClaimId(54)]
            [ClaimDescriptionTermId("ClaimDescriptionSaveProposalDocument")]
            public static SecurityResource Save { get; set; }

            /// <summary>
            /// Claim for export a proposal document to Word
            /// </summary>
            [ClaimId(55)]
            [ClaimDescriptionTermId("ClaimDescriptionExportToWordProposalDocument")]
            public static SecurityResource ExportToWord { get; set; }

            /// <summary>
            /// Claim for export a proposal document to PDF
            /// </summary>
            [ClaimId(56)]
            [ClaimDescriptionTermId("ClaimDescriptionExportToPDFProposalDocument")]
            public static SecurityResource ExportToPDF { get; set; }

            /// <summary>
            /// Claim for Send a proposal document
            /// </summary>
            [ClaimId(59)]
            [ClaimDescriptionTermId("ClaimDescriptionSendProposalDocument")]
            public static SecurityResource Send { get; set; }
        }

        /// <summary>
        /// Claims for scripting
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class Scripting : SecurityResource
        {
            #region System Administration Claims

            /// <summary>
            /// Claim for modifing all configurator methods
            /// </summary>
            [ClaimId(60)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyConfiguratorMethod")]
            public static SecurityResource ModifyConfiguratorMethod { get; set; }

            /// <summary>
            /// Claim for modifing all element methods
            /// </summary>
            [ClaimId(61)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyElementMethod")]
            public static SecurityResource ModifyElementMethod { get; set; }

            /// <summary>
            /// Claim for modifing all program events
            /// </summary>
            [ClaimId(62)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyProgramEvent")]
            public static SecurityResource ModifyProgramEvent { get; set; }

            /// <summary>
            /// Claim for modifing all tool palette methods
            /// </summary>
            [ClaimId(63)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyToolPaletteMethod")]
            public static SecurityResource ModifyToolPaletteMethod { get; set; }

            /// <summary>
            /// Claim for modifing all snippets
            /// </summary>
            [ClaimId(64)]
            [ClaimDescriptionTermId("ClaimDescriptionModifySnippet")]
            public static SecurityResource ModifySnippet { get; set; }

            /// <summary>
            /// Claim for modifing all custom tools
            /// </summary>
            [ClaimId(65)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyCustomTools")]
            public static SecurityResource ModifyCustomTools { get; set; }

            /// <summary>
            /// Claim for modifing all templates
            /// </summary>
            [ClaimId(66)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyTemplates")]
            public static SecurityResource ModifyTemplates { get; set; }

            /// <summary>
            /// Claim for checkout of modifable scripts
            /// </summary>
            [Obsolete]
            [ClaimId(67)]
            [ClaimDescriptionTermId("ClaimDescriptionCheckoutScriptForEditing")]
            public static SecurityResource CheckoutScriptForEditing { get; set; }

            /// <summary>
            /// Claim for removing checkout of modifable scripts
            /// </summary>
            [Obsolete]
            [ClaimId(68)]
            [ClaimDescriptionTermId("ClaimDescriptionAbortScriptCheckout")]
            public static SecurityResource AbortScriptCheckout { get; set; }

            /// <summary>
            /// Claim for Check-In of modifable scripts
            /// </summary>
            [Obsolete]
            [ClaimId(69)]
            [ClaimDescriptionTermId("ClaimDescriptionCheckinScriptFromEditing")]
            public static SecurityResource CheckinScriptFromEditing { get; set; }

            /// <summary>
            /// Claim for Debugging all methods
            /// </summary>
            [ClaimId(70)]
            [ClaimDescriptionTermId("ClaimDescriptionUseScriptDebugging")]
            public static SecurityResource UseScriptDebugging { get; set; }

            /// <summary>
            /// Claim for Adding Files to the script helper
            /// </summary>
            [ClaimId(71)]
            [ClaimDescriptionTermId("ClaimDescriptionModifyScriptHelper")]
            public static SecurityResource ModifyScriptHelper { get; set; }


            #endregion
        }

        /// <summary>
        /// Claims for Shell View
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class ShellView : SecurityResource
        {
            /// <summary>
            /// Claim for UserManual visisbility
            /// </summary>
            [ClaimId(700)]
            [ClaimDescriptionTermId("ClaimDescriptionUserManualAccessAllowed")]
            public static SecurityResource UserManualAccessAllowed { get; set; }

            /// <summary>
            /// Claim for AdminManual visisbility
            /// </summary>
            [ClaimId(701)]
            [ClaimDescriptionTermId("ClaimDescriptionAdminManualAccessAllowed")]
            public static SecurityResource AdminManualAccessAllowed { get; set; }

            /// <summary>
            /// Claim for Changelog visisbility
            /// </summary>
            [ClaimId(702)]
            [ClaimDescriptionTermId("ClaimDescriptionChangelogAccessAllowed")]
            public static SecurityResource ChangelogAccessAllowed { get; set; }

            /// <summary>
            /// Claim for ThemeSelection
            /// </summary>
            [ClaimId(703)]
            [ClaimDescriptionTermId("ClaimDescriptionThemeSelectionAllowed")]
            public static SecurityResource ThemeSelectionAllowed { get; set; }

            /// <summary>
            /// Claim for ProfileSelection
            /// </summary>
            [ClaimId(704)]
            [ClaimDescriptionTermId("ClaimDescriptionProfileSelectionAllowed")]
            public static SecurityResource ProfileSelectionAllowed { get; set; }

            /// <summary>
            /// Claim for LanguageSelection
            /// </summary>
            [ClaimId(705)]
            [ClaimDescriptionTermId("ClaimDescriptionLanguageSelectionAllowed")]
            public static SecurityResource LanguageSelectionAllowed { get; set; }

            /// <summary>
            /// Claim for UnserSettingsReset
            /// </summary>
            [ClaimId(706)]
            [ClaimDescriptionTermId("ClaimDescriptionUserSettingsResetAllowed")]
            public static SecurityResource UserSettingsResetAllowed { get; set; }

            /// <summary>
            /// Claim for SingleViewUnserSettingsReset
            /// </summary>
            [ClaimId(707)]
            [ClaimDescriptionTermId("ClaimDescriptionSingleViewUserSettingsResetAllowed")]
            public static SecurityResource SingleViewUserSettingsResetAllowed { get; set; }

            /// <summary>
            /// Claim for ChangePassword
            /// </summary>
            [ClaimId(708)]
            [ClaimDescriptionTermId("ClaimDescriptionChangePasswordAllowed")]
            public static SecurityResource ChangePasswordAllowed { get; set; }

            /// <summary>
            /// Claim for Logout
            /// </summary>
            [ClaimId(709)]
            [ClaimDescriptionTermId("ClaimDescriptionLogoutAllowed")]
            public static SecurityResource LogoutAllowed { get; set; }

            /// <summary>
            /// Claim for Lightmode
            /// </summary>
            [ClaimId(710)]
            [ClaimDescriptionTermId("ClaimDescriptionLightModeAllowed")]
            public static SecurityResource LightModeAllowed { get; set; }
        }

        /// <summary>
        /// Claim for System Setings
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class SystemSettings : SecurityResource
        {
            /// <summary>
            /// Claim for Managing BradaTro System Settings
            /// </summary>
            [ClaimId(190)]
            [ClaimDescriptionTermId("ClaimDescriptionManageSystemSettings")]
            public static SecurityResource Manage { get; set; }
        }

        /// <summary>
        /// Claim for System Tables
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class SystemTables : SecurityResource
        {
            /// <summary>
            /// Claim for Managing Access to LB Tables
            /// </summary>
            [ClaimId(200)]
            [ClaimDescriptionTermId("ClaimDescriptionManageSystemTables")]
            public static SecurityResource Manage { get; set; }
        }

        /// <summary>
        /// Claim for SystemViews
        /// </summary>
        [ClaimGroup(ClaimGroupType.SystemAdministration)]
        public class SystemViews : SecurityResource
        {
            /// <summary>
            /// Claim for Managing Access to LB Views
            /// </summary>
            [ClaimId(260)]
            [ClaimDescriptionTermId("ClaimDescriptionManageSystemViews")]
            public static SecurityResource Manage { get; set; }
        }

        /// <summary>
        /// Claims for Proposal Header Items
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class TemplateSetHeaderItem : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Acces to TemplateSetItems
            /// </summary>
            [ClaimId(210)]
            [ClaimDescriptionTermId("ClaimDescriptionManageTemplateSetHeaderItem")]
            public static SecurityResource Manage { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Text Module Items
        /// </summary>
        [ClaimGroup(ClaimGroupType.ProductAdministration)]
        public class TextModulItem : SecurityResource
        {
            #region Product Administration Claims
            /// <summary>
            /// Claim for Managing Acces to TextModulItems
            /// </summary>
            [ClaimId(89)]
            [ClaimDescriptionTermId("ClaimDescriptionManageTextModulItem")]
            public static SecurityResource Manage { get; set; }

            /// <summary>
            /// Claim for Advanced Editing Acces to TextModulItems
            /// </summary>
            [ClaimId(744)]
            [ClaimDescriptionTermId("ClaimDescriptionAdvancedEditingTextModulItem")]
            public static SecurityResource AdvancedEditing { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Translation Manager
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class TranslationManager : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for Translation Manager
            /// </summary>
            [ClaimId(333)]
            [ClaimDescriptionTermId("ClaimDescriptionUseTranslationManager")]
            public static SecurityResource UseTranslationManager { get; set; }

            /// <summary>
            /// Claim for exporting wordfiles needed for translation
            /// </summary>
            [ClaimId(321)]
            [ClaimDescriptionTermId("ClaimDescriptionExportToWordfilesToTranslate")]
            public static SecurityResource ExportToWord { get; set; }

            /// <summary>
            /// Claim for importing translated wordfiles
            /// </summary>
            [ClaimId(322)]
            [ClaimDescriptionTermId("ClaimDescriptionImportWordfilesToTranslate")]
            public static SecurityResource ImportFromWord { get; set; }

            /// <summary>
            /// Claim for exporting excelfiles needed for translation
            /// </summary>
            [ClaimId(323)]
            [ClaimDescriptionTermId("ClaimDescriptionExportToExcelfilesToTranslate")]
            public static SecurityResource ExportToExcel { get; set; }

            /// <summary>
            /// Claim for importing excelfiles needed for translation
            /// </summary>
            [ClaimId(324)]
            [ClaimDescriptionTermId("ClaimDescriptionImportExcelfilesToTranslate")]
            public static SecurityResource ImportFromExcel { get; set; }
            #endregion
        }

        /// <summary>
        /// Claims for Replication/Travelmode
        /// </summary>
        [ClaimGroup(ClaimGroupType.Main)]
        public class Replication : SecurityResource
        {
            #region Main Claims
            /// <summary>
            /// Claim for use of Travelmode/Replication
            /// </summary>
            [ClaimId(270)]
            [ClaimDescriptionTermId("ClaimDescriptionUseTravelMode")]
            public static SecurityResource UseTravelMode { get; set; }

            /// <summary>
            /// Claim for transferring the Testdatabase to Proddatabase
            /// </summary>
            [ClaimId(275)]
            [ClaimDescriptionTermId("ClaimDescriptionExportTestDatabase")]
            public static SecurityResource ExportTestDatabase { get; set; }

            /// <summary>
            /// Claim for permission to overwrite telementrypoints
            /// </summary>
            [ClaimId(277)]
            [ClaimDescriptionTermId("ClaimDescriptionOverwriteLocalBaseDataWithTestDatabase")]
            public static SecurityResource OverwriteLocalBaseDataWithTestDatabase { get; set; }

            /// <summary>
            /// Claim for using the Main-Method "ExportDatabase"
            /// </summary>
            [ClaimId(279)]
            [ClaimDescriptionTermId("ClaimDescriptionExportDatabase")]
            public static SecurityResource ExportDatabase { get; set; }
            #endregion
        }

    }
}
