/*
 * Defines the parameter objects handed to custom scripts from each view, one class per view. Each
 * constructor stamps ProgramId so a script can tell which view launched it; the setter is
 * internal, so code outside this assembly cannot change it. The view subscribes to the events, and
 * each event-backed property invokes its event at read time to fetch the current selection, so
 * values are live rather than stored. With no subscriber such a property yields null, or Unknown
 * for the company type. A few classes instead carry plain settable properties that the caller
 * fills.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ProgramId = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ProgramId;
using CompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools
{
    /// <summary>
    /// Common base that carries only the ProgramId of the originating view.
    /// </summary>
    public class OptionalCustomToolsScriptParameterClasses
    {
        public ProgramId ProgramId { get; internal set; }
    }

    /// <summary>
    /// Project and proposal overview parameters; the view supplies the selection and the filtered
    /// lists through the events below.
    /// </summary>
    public class ProjectAndProposalViewOptionalCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public ProjectAndProposalViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.ProjectAndProposalView;
        }

        /// <summary>
        /// These events act as callbacks that return values. If several handlers are subscribed,
        /// invoking the event runs all of them, and the property receives the value from the last
        /// one.
        /// </summary>
        public event GetSelectedProjectInfoItemDelegate OnGetSelectedProjectInfoItem;

        public event GetFilteredProjectItemsStructureDelegate OnGetFilteredProjectItemsStructure;

        public event GetFilteredProjectItemsDelegate OnGetFilteredProjectItems;

        public event GetSelectedProposalInfoItemDelegate OnGetSelectedProposalInfoItem;

        public event GetFocusedProposalInfoItemDelegate OnGetFocusedProposalInfoItem;

        public event GetFilteredProposalItemsDelegate OnGetFilteredProposalItems;

        /// <summary>
        /// Queried on each read, so two reads can return different objects if the selection changed
        /// in between.
        /// </summary>
        public Project SelectedProjectInfoItem
        {
            get { return OnGetSelectedProjectInfoItem?.Invoke(); }
        }

        // Wird nur auf der Projektübersicht zur Verfügung gestellt
        [System.Obsolete("This is a lazy loading property if the related control uses virtualization. Do not use this property inside a loop. This could cause bad performance.")]
        public TreeStructure<Project> FilteredProjectItemsStructure
        {
            // Each read calls the handler again, so store the result in a local variable before
            // looping, as the Obsolete message warns.
            get { return OnGetFilteredProjectItemsStructure?.Invoke(); }
        }

        [System.Obsolete("This is a lazy loading property if the related control uses virtualization. Do not use this property inside a loop. This could cause bad performance.")]
        public List<TreeStructureItem<Project>> FilteredProjectItems
        {
            get { return OnGetFilteredProjectItems?.Invoke(); }
        }

        public Proposal SelectedProposalInfoItem
        {
            get { return OnGetSelectedProposalInfoItem?.Invoke(); }
        }

        public Proposal FocusedProposalInfoItem
        {
            get { return OnGetFocusedProposalInfoItem?.Invoke(); }
        }

        [System.Obsolete("This is a lazy loading property if the related control uses virtualization. Do not use this property inside a loop. This could cause bad performance.")]
        public List<Proposal> FilteredProposalItems
        {
            get { return OnGetFilteredProposalItems?.Invoke(); }
        }
    }

    /// <summary>
    /// Configuration editor parameters, exposing both the current target side and the source side
    /// of the editor, as a single item or as many.
    /// </summary>
    public class ConfigurationEditorViewOptionalCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public ConfigurationEditorViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.ConfigEditorView;
        }

        public event GetCurrentConfigurationItemDelegate OnGetCurrentConfigurationItem;
        public event GetCurrentConfigurationItemsDelegate OnGetCurrentConfigurationItems;
        /// <summary>
        /// The source events reuse the delegate types of the current-item events, so one handler
        /// method can serve either side.
        /// </summary>
        public event GetCurrentConfigurationItemDelegate OnGetCurrentSourceConfigurationItem;
        public event GetCurrentConfigurationItemsDelegate OnGetCurrentSourceConfigurationItems;

        public TreeStructureItem<ConfigurationItem> SelectedConfigurationItem
        {
            get { return OnGetCurrentConfigurationItem?.Invoke(); }
        }

        public IEnumerable<TreeStructureItem<ConfigurationItem>> SelectedConfigurationItems
        {
            get { return OnGetCurrentConfigurationItems?.Invoke(); }
        }

        public TreeStructureItem<ConfigurationItem> SelectedSourceConfigurationItem
        {
            get { return OnGetCurrentSourceConfigurationItem?.Invoke(); }
        }

        public IEnumerable<TreeStructureItem<ConfigurationItem>> SelectedSourceConfigurationItems
        {
            get { return OnGetCurrentSourceConfigurationItems?.Invoke(); }
        }

        /// <summary>
        /// Supplies the proposal on the source side; like the items, it is fetched again on each
        /// read.
        /// </summary>
        public event GetSourceProposalDelegate OnGetSourceProposal;

        public Server.DataAccess.Core.Proposals.Proposal SourceProposal
        {
            get { return OnGetSourceProposal?.Invoke(); }
        }
    }

    /// <summary>
    /// Configurator parameters extend the editor parameters with the tree selection. The base
    /// constructor runs first and sets ConfigEditorView, then this constructor overwrites it with
    /// ConfiguratorView.
    /// </summary>
    public class ConfiguratorViewOptionalCustomScriptParameters : ConfigurationEditorViewOptionalCustomScriptParameters
    {
        public ConfiguratorViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.ConfiguratorView;
        }

        public event GetSelectedConfigurationTreeItemDelegate OnSelectedConfigurationTreeItem;

        public TreeStructureItem<ConfigurationItem> SelectedConfigurationTreeItem
        {
            get { return OnSelectedConfigurationTreeItem?.Invoke(); }
        }
    }

    /// <summary>
    /// Element view parameters: the current element and the filtered set.
    /// </summary>
    public class ElementsViewOptionalCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public ElementsViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.ElementsView;
        }

        public event GetCurrentElementDelegate OnGetCurrentElement;

        public event GetFilteredElementsDelegate OnGetFilteredElements;

        public Element SelectedElement
        {
            get { return OnGetCurrentElement?.Invoke(); }
        }

        /// <summary>
        /// Fetched on each read, like the other properties; null when no handler is attached.
        /// </summary>
        public Elements FilteredElements
        {
            get { return OnGetFilteredElements?.Invoke(); }
        }
    }

    /// <summary>
    /// Document creation parameters with a ProposalDocument the caller sets directly instead of
    /// fetching it through an event. The class shares the DocumentGeneratorView id with
    /// DocumentgeneratorViewOptionalCustomScriptParameters, so ProgramId alone does not tell the
    /// two apart.
    /// </summary>
    public class DocumentCreatorOptionalScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public DocumentCreatorOptionalScriptParameters()
        {
            ProgramId = ProgramId.DocumentGeneratorView;
        }

        public DataTransferObjects.Entity.ProposalDocument ProposalDocument { get; set; }
    }

    public class DocumentgeneratorViewOptionalCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public DocumentgeneratorViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.DocumentGeneratorView;
        }

        public event GetSelectedProposalDocumentInfoDelegate OnGetSelectedProposalDocumentInfo;

        public ProposalDocumentInfo SelectedProposalDocumentInfo
        {
            get { return OnGetSelectedProposalDocumentInfo?.Invoke(); }
        }
    }

    /// <summary>
    /// Document archive parameters, again plain settable properties. ProgramId is DocumentsView,
    /// the same as in DocumentsViewOptionalCustomScriptParameters.
    /// </summary>
    public class DocumentArchiveCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public DocumentArchiveCustomScriptParameters()
        {
            ProgramId = ProgramId.DocumentsView;
        }

        /// <summary>
        /// The active archive view, set by the caller alongside the project or proposal document.
        /// </summary>
        public DocumentsViewMode ActiveView { get; set; }

        public DataTransferObjects.Entity.ProposalDocument ProposalDocument { get; set; }

        public DataTransferObjects.Entity.ProjectDocument ProjectDocument { get; set; }
    }

    /// <summary>
    /// Live counterpart for the documents view: the view mode and the selected documents come from
    /// events.
    /// </summary>
    public class DocumentsViewOptionalCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public DocumentsViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.DocumentsView;
        }

        public event GetDocumentsViewModeDelegate OnGetDocumentsViewMode;
        public event GetSelectedProjectDocumenttDelegate OnGetSelectedProjectDocument;
        public event GetGetSelectedProposalDocumentsDelegate OnGetSelectedProposalDocument;

        /// <summary>
        /// Nullable, so a missing handler yields null instead of a default view mode.
        /// </summary>
        public DocumentsViewMode? ViewMode
        {
            get { return OnGetDocumentsViewMode?.Invoke(); }
        }

        /// <summary>
        /// These use the data-access document types, unlike the entity ProposalDocument and
        /// ProjectDocument types in the archive and creator classes.
        /// </summary>
        public Server.DataAccess.Core.Documents.ProjectDocument SelectedProjectDocument
        {
            get { return OnGetSelectedProjectDocument?.Invoke(); }
        }

        public Server.DataAccess.Core.Documents.ProposalDocument SelectedProposalDocument
        {
            get { return OnGetSelectedProposalDocument?.Invoke(); }
        }
    }

    /// <summary>
    /// Companies view parameters with the selected company and person.
    /// </summary>
    public class CompaniesViewOptionalCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public CompaniesViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.CompaniesView;
        }

        public event GetSelectedCompanyItemDelegate OnSelectedCompanyItem;

        public event GetSelectedPersonItemDelegate OnSelectedPersonItem;

        public CompanyItem SelectedCompanyItem
        {
            get { return OnSelectedCompanyItem?.Invoke(); }
        }

        public PersonItem SelectedPersonItem
        {
            get { return OnSelectedPersonItem?.Invoke(); }
        }
    }

    /// <summary>
    /// Customer view parameters: the same company and person data as the companies view under
    /// different event names, plus the company type.
    /// </summary>
    public class CustomerViewOptionalCustomScriptParameters : OptionalCustomToolsScriptParameterClasses
    {
        public CustomerViewOptionalCustomScriptParameters()
        {
            ProgramId = ProgramId.DynamicDataCustomerView;
        }

        public event GetSelectedCompanyItemDelegate OnGetSelectedCompanyItem;

        public event GetSelectedPersonItemDelegate OnGetSelectedPersonItem;

        public event GetSelectedCompanyTypeDelegate OnGetSelectedCompanyType;

        public CompanyItem SelectedCompanyItem
        {
            get { return OnGetSelectedCompanyItem?.Invoke(); }
        }

        public CompanyType SelectedCompanyType
        {
            // With no subscriber, the ?. call gives null and the ?? returns CompanyType.Unknown
            // instead.
            get { return OnGetSelectedCompanyType?.Invoke() ?? CompanyType.Unknown; }
        }

        public PersonItem SelectedPersonItem
        {
            get { return OnGetSelectedPersonItem?.Invoke(); }
        }
    }

    /// <summary>
    /// Variant of the project and proposal parameters built on the Ef delegate types. It has no
    /// tree-structure property, and its filtered project list holds Project objects directly
    /// instead of tree items.
    /// </summary>
    public class ProjectAndProposalViewOptionalCustomScriptParametersEf : OptionalCustomToolsScriptParameterClasses
    {
        public ProjectAndProposalViewOptionalCustomScriptParametersEf()
        {
            ProgramId = ProgramId.ProjectAndProposalView;
        }

        public event GetSelectedProjectInfoItemDelegateEf OnGetSelectedProjectInfoItem;

        public event GetFilteredProjectItemsDelegateEf OnGetFilteredProjectItems;

        public event GetSelectedProposalInfoItemDelegateEf OnGetSelectedProposalInfoItem;

        public event GetFocusedProposalInfoItemDelegateEf OnGetFocusedProposalInfoItem;

        public event GetFilteredProposalItemsDelegateEf OnGetFilteredProposalItems;

        public Project SelectedProjectInfoItem
        {
            get { return OnGetSelectedProjectInfoItem?.Invoke(); }
        }

        // Wird nur auf der Projektübersicht zur Verfügung gestellt
        public List<Project> FilteredProjectItems
        {
            // Unlike in the non-Ef class, these lists carry no Obsolete warning, but each read
            // still calls the handler.
            get { return OnGetFilteredProjectItems?.Invoke(); }
        }

        public Proposal SelectedProposalInfoItem
        {
            get { return OnGetSelectedProposalInfoItem?.Invoke(); }
        }

        public Proposal FocusedProposalInfoItem
        {
            get { return OnGetFocusedProposalInfoItem?.Invoke(); }
        }

        public List<Proposal> FilteredProposalItems
        {
            get { return OnGetFilteredProposalItems?.Invoke(); }
        }
    }
}
