using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Tab items
/// 
/// - Template
/// - SetTemplate
/// - ProposalDocument
/// 
/// </summary>
public static class DocumentGeneratorTabItemEnums
{
    /// <summary>
    /// Tab items index
    /// </summary>
    [Flags]
    public enum TabItemsIndex
    {
        /// <summary>
        /// Template
        /// </summary>
        Template,
        /// <summary>
        /// Set template
        /// </summary>
        SetTemplate,
        /// <summary>
        ///  Proposal document
        /// </summary>
        ProposalDocument
    }
}
