/*
 * Declares parameterless delegate types, each returning one current item or a filtered set of
 * projects, proposals, configuration items, elements, documents or companies. The aliases pin
 * CompanyItem, PersonItem, ConfigurationItem and Element to the data access types.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using CompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools
{
    // Handlers through which a screen hands its current selection to the script parameter objects.
    public delegate Project GetSelectedProjectInfoItemDelegate();
    /// <summary>
    /// Same filtered projects once as a tree and once, below, as a flat list of tree items.
    /// </summary>
    public delegate TreeStructure<Project> GetFilteredProjectItemsStructureDelegate();
    public delegate List<TreeStructureItem<Project>> GetFilteredProjectItemsDelegate();
    public delegate Proposal GetSelectedProposalInfoItemDelegate();
    public delegate Proposal GetFocusedProposalInfoItemDelegate();
    public delegate List<Proposal> GetFilteredProposalItemsDelegate();

    /// <summary>
    /// The Ef variants mirror the shapes above, but as distinct delegate types they do not convert
    /// to each other; a handler must be wrapped anew to pass it as the other type.
    /// </summary>
    public delegate Project GetSelectedProjectInfoItemDelegateEf();
    public delegate List<Project> GetFilteredProjectItemsDelegateEf();
    public delegate Proposal GetSelectedProposalInfoItemDelegateEf();
    public delegate Proposal GetFocusedProposalInfoItemDelegateEf();
    public delegate List<Proposal> GetFilteredProposalItemsDelegateEf();

    /// <summary>
    /// Current configuration item, or all current ones as an enumerable.
    /// </summary>
    public delegate TreeStructureItem<ConfigurationItem> GetCurrentConfigurationItemDelegate();
    public delegate IEnumerable<TreeStructureItem<ConfigurationItem>> GetCurrentConfigurationItemsDelegate();
    /// <summary>
    /// Fully qualified to the Proposals namespace, which none of the usings import.
    /// </summary>
    public delegate Server.DataAccess.Core.Proposals.Proposal GetSourceProposalDelegate();
    public delegate TreeStructureItem<ConfigurationItem> GetSelectedConfigurationTreeItemDelegate();

    public delegate Element GetCurrentElementDelegate();
    /// <summary>
    /// Returns the Elements collection, not a list of Element.
    /// </summary>
    public delegate Elements GetFilteredElementsDelegate();

    public delegate ProposalDocumentInfo GetSelectedProposalDocumentInfoDelegate();

    /// <summary>
    /// Returns the DocumentsViewMode declared in this namespace.
    /// </summary>
    public delegate DocumentsViewMode GetDocumentsViewModeDelegate();
    /// <summary>
    /// These document types are named by full path although their namespace is imported.
    /// </summary>
    public delegate Server.DataAccess.Core.Documents.ProjectDocument GetSelectedProjectDocumenttDelegate();
    public delegate Server.DataAccess.Core.Documents.ProposalDocument GetGetSelectedProposalDocumentsDelegate();

    public delegate CompanyItem GetSelectedCompanyItemDelegate();
    public delegate PersonItem GetSelectedPersonItemDelegate();
    public delegate CompanyType GetSelectedCompanyTypeDelegate();
}
