/*
 * Collects element IDs, an optional list of document types and an ExcludeContent flag. Type stays
 * null unless the two-argument constructor wraps a single type in a list.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class GetElementExternalDocumentsParameter
    {
        /// <summary>
        /// Get-only and created empty, so callers add IDs to this list rather than replacing it.
        /// </summary>
        public List<Guid> ElementIDs { get; } = new List<Guid>();

        public List<ElementExternalDocument.DocumentType> Type { get; set; }

        public bool ExcludeContent { get; set; }

        public GetElementExternalDocumentsParameter()
        {
        }

        /// <summary>
        /// AddRange appends the IDs in order; passing no IDs gives an empty list, and an explicit
        /// null array throws ArgumentNullException.
        /// </summary>
        public GetElementExternalDocumentsParameter(params Guid[] elementIDs)
        {
            ElementIDs.AddRange(elementIDs);
        }

        public GetElementExternalDocumentsParameter(ElementExternalDocument.DocumentType type, params Guid[] elementIDs)
        {
            Type = new List<ElementExternalDocument.DocumentType>() { type };

            ElementIDs.AddRange(elementIDs);
        }
    }
}
