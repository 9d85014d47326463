/*
 * Carries a document attached to a component: FileData as raw bytes, together with language,
 * description, document type and edit status. Compressed is a nullable int stored next to
 * FileData; the contract itself does not transform the bytes.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IComponentDocument : ICreatorModifier
    {
        System.Guid? ComponentID { get; set; }

        System.Guid ComponentTextID { get; set; }

        int? Compressed { get; set; }

        string Description { get; set; }

        int? DocumentType { get; set; }

        int? EditStatus { get; set; }

        byte[] FileData { get; set; }

        string Language { get; set; }
    }
}
