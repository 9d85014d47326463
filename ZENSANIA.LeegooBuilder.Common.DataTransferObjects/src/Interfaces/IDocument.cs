namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using System;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

	/// <summary>
	/// the basic interface for a template document
	/// </summary>
	public interface IDocument : ICreatorModifier, ILBEntity
	{
		/// <summary>
		/// Classification of template documents as 'template', 'generatedTemplate', 'document'
		/// </summary>
		DocumentCategory Category { get; set; }

		/// <summary>
		/// document type
		/// </summary>
		int? DocumentType { get; set; }

		/// <summary>
		/// document extension e. g. '.docx','.xlsx','.pdf'
		/// </summary>
		string Extension { get; set; }

		/// <summary>
		/// Type of file Word etc.
		/// </summary>
		DocumentFileType FileType { get; set; }

		/// <summary>
		/// database field Id
		/// </summary>
		Guid ID { get; set; }

		/// <summary>
		/// Language of a template document (only a few may be used)
		/// </summary>
		string Language { get; set; }

		/// <summary>
		/// Parent of template document
		/// </summary>
		Guid? ParentID { get; set; }

		/// <summary>
		/// name of the template
		/// </summary>
		string Title { get; set; }
	}
}
