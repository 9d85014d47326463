/*
 * Holds the dependencies and cached state that the other parts of SystemViewsService share, and
 * builds the built-in column layouts used when a module has no usable stored columns.
 * GetDefaultViewColumnDefinition maps a ModuleName, and for the configuration editor also a
 * SystemViewName, to one builder. Each builder returns a new list of ViewColumnDefinition objects
 * whose FieldName is a dotted path such as "ConfigurationItem.Quantity" or "Additional.Anchor".
 * GetDynamicColumns falls back to these lists when every stored column lacks a field name.
 * GetSystemViewDefaultColumns turns them into SystemView rows numbered from 0 in list order, so
 * the order of entries in each builder is the column order a new view is saved with.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Autofac;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Legacy;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Resources;
// using ZENSANIA.LeegooBuilder.Common.DataContractHelpers;
// using ZENSANIA.LeegooBuilder.Common.DataStructure;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CalculationTypes;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.DocumentGeneration.Legacy;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.SubstitutionFields;
// using ZENSANIA.LeegooBuilder.Common.SerializeHelper;
// using ZENSANIA.LeegooBuilder.Common.SerializeHelper.ReportDefinition;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalService.SelectingCalculationInstances;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalService.SerializeCalculationInstances;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalService.UpdatingCalculationInstances;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalService.ValidatingCalculationInstances;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using Core = ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CalculationTypes.ValuesCalculationType;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CalculationTypes.ValuesCalculationType.ConstructionKit;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CalculationTypes.ValuesCalculationType.Element;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CalculationTypes.ValuesCalculationType.Element.ElementPart;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CalculationTypes.ValuesCalculationType.Element.ElementPart.Calculation.CalculationPart.CalculationStructure;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.Repositories;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender;
using Microsoft.EntityFrameworkCore;
using NLog;
using Z.EntityFramework.Plus;

using FieldCategory = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldCategory;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews
{
    // [IsScriptRelevant] (SystemViewsService.DefaultColumnsPriceListToShoppingCart.cs carries it)
    public partial class SystemViewsService : ServiceBase, ISystemViewsService
    {
        /// <summary>
        /// SubstituteHeaderText reads CurrentProposal from this service for every column header.
        /// When there is no current proposal, "&lt;|...|&gt;" fields are stripped instead of
        /// filled. The same stored header can therefore read differently depending on whether a
        /// proposal is open when the columns are loaded.
        /// </summary>
        private readonly IProposalService _proposalService;
        private readonly LeegooContextFactory _dbFactory;
        private readonly Logger _logger;
        private readonly ICachingService _cachingService;
        private readonly ISysCodesService _sysCodesService;
        /// <summary>
        /// Its CustomDefinitionsContainer supplies the project, proposal, element, configuration
        /// item and company definition dictionaries. Their values are copied into
        /// _customDefinitionInfos on first use. SetAdditionalPropertiesForColumnDefinition then
        /// matches columns whose path contains ".CustomDefinition." against that copy to set
        /// DataGrp and, for untyped columns, a FieldDataType.
        /// </summary>
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;
        private readonly ITranslatorService _translatorService;
        private readonly InstructionProcessor _instructionProcessor;
        private List<Type> _globalTypes;
        /// <summary>
        /// Null means not yet built. The CustomDefinitionInfos getter fills it with the values of
        /// the five containers in a fixed order: project, proposal, element, configuration item,
        /// company. When two definitions match the same column, FirstOrDefault in
        /// SetAdditionalPropertiesForColumnDefinition takes the one from the earlier container, so
        /// a project definition wins over a company definition with the same description.
        /// </summary>
        private List<BaseCustomDefinitionInfo> _customDefinitionInfos;

        #region ViewColumnDefinition Code

        /// <summary>
        /// Builds the fallback layout for a module. The switch picks one builder per ModuleName,
        /// and only the ConfigurationEditor case passes systemView on; every other case ignores it.
        /// For example, ModuleName.CalculationCards gives two new columns, and ConfigurationEditor
        /// with ConfigurationEditorPosition gives thirteen. Any of their Ids still equal to
        /// Guid.Empty are replaced below. GetDynamicColumns passes its systemView argument through
        /// unchanged, so SystemViewName.Undefined with the configuration editor reaches the
        /// NotSupportedException. This happens even when a stored view name was used for its
        /// database lookup.
        /// </summary>
        public IList<Core.System.ViewColumnDefinition> GetDefaultViewColumnDefinition(ModuleName moduleName, SystemViewName systemView)
        {
            // Modules with no case here fall through to null rather than an empty list, and the Id
            // step below is skipped by the null-conditional call. Callers must treat null as "no
            // default layout for this module", which is different from the empty list returned for
            // calculation master data.
            IList<Core.System.ViewColumnDefinition> result = moduleName switch
            {
                ModuleName.CalculationEditor => GetDefaultCalculationEditorViewColumnDefinition(),
                ModuleName.CalculationMasterData => GetDefaultCalculationMasterDataViewColumnDefinition(),
                ModuleName.ConfigurationEditor => GetDefaultConfigurationEditorViewColumnDefinition(systemView),
                ModuleName.Configurator => GetDefaultConfiguratorViewColumnDefinition(),
                ModuleName.PricingEditor => GetDefaultPricingEditorViewColumnDefinition(),
                ModuleName.PriceListEditor => GetDefaultPriceListEditorViewColumnDefinition(),
                ModuleName.ProjectEditor => GetDefaultProjectEditorViewColumnDefinition(),
                ModuleName.ProposalEditor => GetDefaultProposalEditorViewColumnDefinition(),
                ModuleName.ProjectList => GetDefaultProjectListViewColumnDefinition(),
                ModuleName.ProposalList => GetDefaultProposalListViewColumnDefinition(),
                ModuleName.ProjectSelection => GetDefaultProjectSelectionViewColumnDefinition(),
                ModuleName.ElementData => GetDefaultConfigurationEditorElementViewColumnDefinition(),
                ModuleName.ProductConfigurationList => GetDefaultProductConfigurationViewColumnDefinition(),
                ModuleName.ConstructionKit => GetDefaultConstructionKitViewColumnDefinition(),
                ModuleName.Elements => GetDefaultElementsViewColumnDefinition(),
                ModuleName.CalculationCards => GetDefaultCalculationCardsViewColumnDefinition(),
                ModuleName.ShoppingCart => GetDefaultShoppingCartViewColumnDefinition(),
                _ => null
            };

            // Only columns whose Id is still Guid.Empty get a fresh Guid, so an Id already set on
            // a default definition is kept as it is. Because the builders create new instances on
            // every call, each call hands out new Ids for those columns, and callers must not
            // expect the same Id twice for the same default column.
            result?.ForEach(x => x.Id = x.Id != Guid.Empty ? x.Id : Guid.NewGuid());

            // The caller owns the returned list and its items.
            // SetAdditionalPropertiesForColumnDefinition overwrites HeaderText, MaxLength, DataGrp
            // and possibly FieldDataType on them. GetSystemViewDefaultColumns copies their values
            // into SystemView rows. Such changes cannot leak into later results, since the next
            // call builds new objects again.
            return result;
        }


        /// <summary>
        /// No case in GetDefaultViewColumnDefinition calls this builder. Unlike the others, its
        /// columns set Width and leave Status, Fixed and Digits at their defaults.
        /// </summary>
        private IList<Core.System.ViewColumnDefinition> GetDefaultAttributeSelectionViewColumnDefinition()
        {
            // Both columns point at Project properties, unlike every layout the switch returns.
            // Their Ids are never touched by the Id step in GetDefaultViewColumnDefinition, so any
            // caller would have to assign them itself. Width is not among the values
            // GetSystemViewDefaultColumns copies into a SystemView row, so it would not be saved
            // through that path.
            return new List<Core.System.ViewColumnDefinition>
            {
                new Core.System.ViewColumnDefinition
                {
                    // FieldName is built as "<type name>.<property name>" with nameof, so renaming
                    // the property or type changes the stored path. Layouts saved earlier under
                    // the old path would then no longer match.
                    FieldName = $"{nameof(Project)}.{nameof(Project.ProjectID)}",
                    HeaderText = nameof(Project.ProjectID),
                    FieldCategory = FieldCategory.DatabaseFields,
                    IsViewOnly = true,
                    Width = 150
                },
                new Core.System.ViewColumnDefinition
                {
                    FieldName = $"{nameof(Project)}.{nameof(Project.Description)}",
                    HeaderText = nameof(Project.Description),
                    FieldCategory = FieldCategory.DatabaseFields,
                    IsViewOnly = true,
                    Width = 300
                },
            };
        }

        /// <summary>
        /// Serves ModuleName.CalculationCards. Its two paths equal the first and fifth paths of the
        /// calculation editor layout. The type prefix comes from ConfigurationItem while the
        /// property names come from PreviewConfigurationItem via nameof. Only the resulting strings
        /// are stored and compared, for instance against a template's PropertyPath in
        /// GetSystemViewDefaultColumns. Both types therefore have to keep these names for the paths
        /// to stay the same.
        /// </summary>
        private IList<Core.System.ViewColumnDefinition> GetDefaultCalculationCardsViewColumnDefinition()
        {
            // Same first column as the calculation editor, description pinned with Fixed = 1, but
            // only the quantity follows it.
            return new List<Core.System.ViewColumnDefinition>
            {
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.SubstitutedDescription)}", HeaderText = "Description", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Fixed = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Quantity)}", HeaderText = nameof(PreviewConfigurationItem.Quantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
            };
        }

        /// <summary>
        /// Three header texts are literals ("Description", "AOSelect", "QuantityTotal") and the
        /// rest come from nameof. None contains a "&lt;|...|&gt;" field or a '|', so
        /// SubstituteHeaderText returns them unchanged with or without a current proposal. The
        /// ElementID column uses a three-part path: for "ConfigurationItem.Element.ElementID",
        /// ParsePropertyInfo finds ConfigurationItem in GlobalTypes, walks its Element property and
        /// looks ElementID up on that type. That is how a string column on a nested path gets its
        /// MaxLength.
        /// </summary>
        private IList<Core.System.ViewColumnDefinition> GetDefaultCalculationEditorViewColumnDefinition()
        {
            // Every column here is view-only with Status "1". The description is the only column
            // with Fixed = 1, and the two identifier columns set Digits = 1.
            return new List<Core.System.ViewColumnDefinition>
            {
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.SubstitutedDescription)}", HeaderText = "Description", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Fixed = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(ConfigurationItem.Position)}", HeaderText = nameof(PreviewConfigurationItem.Position), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(ConfigurationItem.CatalogueID)}", HeaderText = nameof(PreviewConfigurationItem.CatalogueID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(ConfigurationItem.Aoselect)}", HeaderText = "AOSelect", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Quantity)}", HeaderText = nameof(PreviewConfigurationItem.Quantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.DifferingQuantity)}", HeaderText = nameof(PreviewConfigurationItem.DifferingQuantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.QuantityTotalEffective)}", HeaderText = "QuantityTotal", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Element)}.{nameof(Element.ElementID)}", HeaderText = nameof(Element.ElementID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
            };
        }

        /// <summary>
        /// view column definitions for calculation master data (the columns can be managed in the range of 
        /// master data view column definitions there). Therefore there is no need to manage view columns here
        /// in the master data by calculation type
        /// </summary>
        private IList<Core.System.ViewColumnDefinition> GetDefaultCalculationMasterDataViewColumnDefinition()
        {
            // An empty list, not null, so the Id step in GetDefaultViewColumnDefinition runs and
            // does nothing, and callers see a module that is known but has no default columns.
            return new List<Core.System.ViewColumnDefinition>();
        }

        /// <summary>
        /// Serves ModuleName.ElementData. Classification and ProductGroup are written as string
        /// literals rather than with nameof. Renaming properties on Element therefore leaves these
        /// two paths unchanged, while the other six would follow the rename. Fixed = 1 on the ID
        /// and description columns is copied as it stands into each SystemView row by
        /// GetSystemViewDefaultColumns, which keeps them pinned in a newly created view.
        /// </summary>
        private IList<Core.System.ViewColumnDefinition> GetDefaultConfigurationEditorElementViewColumnDefinition()
        {
            // Here the prefix is Element, not ConfigurationItem, because this grid lists elements
            // directly. The ID and the description in the login language are both pinned with
            // Fixed = 1.
            return new List<Core.System.ViewColumnDefinition>
            {
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.{nameof(Element.ElementID)}", HeaderText = nameof(Element.ElementID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Fixed = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.{nameof(Element.DescriptionInLoginLanguage)}", HeaderText = nameof(Element.DescriptionInLoginLanguage), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Fixed = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.{nameof(Element.CatalogueID)}", HeaderText = nameof(Element.CatalogueID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.Classification", HeaderText = "Classification", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.ProductGroup", HeaderText = "ProductGroup", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.{nameof(Element.ConfiguratorName)}", HeaderText = nameof(Element.ConfiguratorName), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.{nameof(Element.ConfiguratorVersion)}", HeaderText = nameof(Element.ConfiguratorVersion), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(Element)}.{nameof(Element.ConstructionKitName)}", HeaderText = nameof(Element.ConstructionKitName), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
            };
        }

        /// <summary>
        /// Serves ModuleName.ConfigurationEditor, the only module whose layout depends on the view.
        /// ConfigurationEditorElement yields sixteen columns and ConfigurationEditorPosition yields
        /// thirteen; any other value throws. The GetDynamicColumns overload taking
        /// LoadViewColumnsParameter converts the parameter's SystemViewName string with
        /// CommonUtils.StringToEnum before calling here. That string therefore decides which branch
        /// is taken.
        /// </summary>
        private IList<Core.System.ViewColumnDefinition> GetDefaultConfigurationEditorViewColumnDefinition(SystemViewName systemView)
        {
            // After the shared first seven columns, this view differs from the position view in
            // three ways. It adds DifferingQuantity, Origin and TechnicalData. It binds the
            // Position header to the Position property rather than to PathAsString.
            if (systemView == SystemViewName.ConfigurationEditorElement)
            {
                // The element view and the position view share their first seven columns: a
                // description, the Additional indicator columns and the AO column. The pinned ones
                // come first.
                return new List<Core.System.ViewColumnDefinition>
                {
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective)}", HeaderText = nameof(PreviewConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.Anchor)}", HeaderText = nameof(PreviewConfigurationItem.Anchor), Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.EditStateIndication)}", HeaderText = "EditState", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.HasAnySpecializedDescription)}", HeaderText = "SpecializedDescription", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.HasAnySpecializedLongText)}", HeaderText = "SpecializedLongText", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.HasAnySpecializedCalculationData)}", HeaderText = "SpecializedCalculationData", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Aoselect)}", HeaderText = "AO", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Position)}", HeaderText = nameof(PreviewConfigurationItem.Position), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Quantity)}", HeaderText = nameof(PreviewConfigurationItem.Quantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.DifferingQuantity)}", HeaderText = nameof(PreviewConfigurationItem.DifferingQuantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.QuantityTotalEffective)}", HeaderText = nameof(PreviewConfigurationItem.QuantityTotalEffective), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Element)}.{nameof(Element.ElementID)}", HeaderText = nameof(Element.ElementID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},               
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(Element.CatalogueID)}", HeaderText = nameof(Element.CatalogueID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(ConfigurationItem.Origin)}", HeaderText = nameof(ConfigurationItem.Origin), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(Element.TechnicalData)}", HeaderText = nameof(Element.TechnicalData), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(Element.ElementGroup)}", HeaderText = nameof(Element.ElementGroup), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                };
            }

            // Here the Position header is bound to PathAsString rather than to Position. The
            // column thus shows the path text under the same header text that the element view
            // uses for its Position column.
            if (systemView == SystemViewName.ConfigurationEditorPosition)
            {
                // Several paths, such as "ConfigurationItem.CatalogueID" and
                // "ConfigurationItem.ElementGroup", take the property name from Element but the
                // ConfigurationItem prefix. For string columns, ParsePropertyInfo therefore looks
                // these properties up on the ConfigurationItem type found in GlobalTypes, not on
                // Element.
                return new List<Core.System.ViewColumnDefinition>
                {
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective)}", HeaderText = nameof(PreviewConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.Anchor)}", HeaderText = nameof(PreviewConfigurationItem.Anchor), Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.EditStateIndication)}", HeaderText = "EditState", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.HasAnySpecializedDescription)}", HeaderText = "SpecializedDescription", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.HasAnySpecializedLongText)}", HeaderText = "SpecializedLongText", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.HasAnySpecializedCalculationData)}", HeaderText = "SpecializedCalculationData", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Aoselect)}", HeaderText = "AO", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.PathAsString)}", HeaderText = nameof(PreviewConfigurationItem.Position), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Quantity)}", HeaderText = nameof(PreviewConfigurationItem.Quantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.QuantityTotalEffective)}", HeaderText = nameof(PreviewConfigurationItem.QuantityTotalEffective), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Element)}.{nameof(Element.ElementID)}", HeaderText = nameof(Element.ElementID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},               
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(Element.CatalogueID)}", HeaderText = nameof(Element.CatalogueID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
                    new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(Element.ElementGroup)}", HeaderText = nameof(Element.ElementGroup), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                };
            }

            // Any view other than the element or position view of the configuration editor ends
            // here. The exception leaves GetDefaultViewColumnDefinition without going through its
            // null result, so this module fails loudly where an unknown module just yields null.
            throw new NotSupportedException($"System view '{systemView}' is not supported");
        }

        /// <summary>
        /// Serves ModuleName.Configurator. The blocked-editing column has a single space as header
        /// and a ToolTip. SubstituteHeaderText leaves " " as it is, so that header stays blank, and
        /// the ToolTip is not among the values GetSystemViewDefaultColumns copies into a SystemView
        /// row. In that method, Digits = 1 on ElementID, CatalogueID, Origin and TechnicalData is
        /// kept over any template, because a template fills Digits only when it is null.
        /// </summary>
        private IList<Core.System.ViewColumnDefinition> GetDefaultConfiguratorViewColumnDefinition()
        {
            // This layout is the configuration editor element view plus the blocked-editing
            // indicator and the two validity columns, and without the specialized-data indicators
            // and ElementGroup. It uses "AOSelect" as its header where the editor views use "AO".
            return new List<Core.System.ViewColumnDefinition>
            {
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective)}", HeaderText = nameof(PreviewConfigurationItem.SubstitutedDescriptionWithQuantityTotalEffective), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Fixed = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.Anchor)}", HeaderText = nameof(PreviewConfigurationItem.Anchor), Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.EditStateIndication)}", HeaderText = "EditState", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1},
                new Core.System.ViewColumnDefinition{FieldName = $"Additional.{nameof(PreviewConfigurationItem.IsConfiguratorEditingBlocked)}", HeaderText = " ", Status = "1", FieldCategory = FieldCategory.AdditionalFields, IsViewOnly = true, Fixed = 1, ToolTip = "BlockConfiguratorEditing"},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Aoselect)}", HeaderText = "AOSelect", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Position)}", HeaderText = nameof(PreviewConfigurationItem.Position), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Quantity)}", HeaderText = nameof(PreviewConfigurationItem.Quantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.DifferingQuantity)}", HeaderText = nameof(PreviewConfigurationItem.DifferingQuantity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.QuantityTotalEffective)}", HeaderText = nameof(PreviewConfigurationItem.QuantityTotalEffective), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.Element)}.{nameof(Element.ElementID)}", HeaderText = nameof(Element.ElementID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},               
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(Element.CatalogueID)}", HeaderText = nameof(Element.CatalogueID), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(ConfigurationItem.Origin)}", HeaderText = nameof(ConfigurationItem.Origin), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.ConfiguratorValidity)}", HeaderText = "Validity", Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(PreviewConfigurationItem.SubconfigurationValidity)}", HeaderText = nameof(PreviewConfigurationItem.SubconfigurationValidity), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true},
                new Core.System.ViewColumnDefinition{FieldName = $"{nameof(ConfigurationItem)}.{nameof(Element.TechnicalData)}", HeaderText = nameof(Element.TechnicalData), Status = "1", FieldCategory = FieldCategory.DatabaseFields, IsViewOnly = true, Digits = 1},                
            };
        }
        #endregion
    }     
}
