using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Document type
/// 
/// Project, Proposal, ConfigurationItem, Element
/// </summary>
public enum DocumentType
{
    /// <summary>
    /// Project
    /// </summary>
    Project,
    /// <summary>
    /// Proposal
    /// </summary>
    Proposal,
    /// <summary>
    /// Configuration item
    /// </summary>
    ConfigurationItem,
    /// <summary>
    /// Element
    /// </summary>
    Element,
    Longtext
}

/// <summary>
/// Document source
/// 
/// - ConfigurationEditorViewModel
/// - ElementsViewModel
/// - ProposalEditorViewModel
/// - ProjectEditorViewModel
/// - DocumentgeneratorViewModel
/// - SpecializeLongtextInDocumentgeneratorViewModel
/// - ProductFinder
/// </summary>
public static class DocumentSourceEnums
{
    /// <summary>
    /// Document source
    /// </summary>
    [Flags]
    public enum DocumentSource
    {
        /// <summary>
        /// Configuration
        /// </summary>
        ConfigurationEditorViewModel = 1,
        /// <summary>
        /// Element
        /// </summary>
        ElementsViewModel,
        /// <summary>
        /// Proposal
        /// </summary>
        ProposalEditorViewModel,
        /// <summary>
        /// Project editor
        /// </summary>
        ProjectEditorViewModel,
        /// <summary>
        /// Document generator
        /// </summary>
        DocumentgeneratorViewModel,
        /// <summary>
        /// Specialize Longtext in Document generator
        /// </summary>
        SpecializeLongtextInDocumentgeneratorViewModel,
        /// <summary>
        /// Product finder
        /// </summary>
        ProductFinder
    }
}
