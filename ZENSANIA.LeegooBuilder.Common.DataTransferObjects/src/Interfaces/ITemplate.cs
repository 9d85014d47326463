using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	/// <summary>
	/// Interface definiert ein Templates für alle Dokumentenarten (AK, BK, BV, etc.).
	/// <list type="bullet">
	/// <item>es ist immer in der TemplateSet-Tabelle gespeichert</item>
	/// <item>TemplateSets definieren welche Dokumentenarten gemeinsam genutzt werden</item>
	/// <item>DocumentType gibt die Dokumentenart (AK, BK, BV, VzA, GzA, etc) an</item>
	/// </list>
	/// </summary>
	public interface ITemplate : ICreatorModifier, ILBEntity
	{
		/// <summary>
		/// Id der Vorlage (PK)
		/// </summary>
		Guid ID { get; set; }

		/// <summary>
		/// Name der Vorlage
		/// </summary>
		string Title { get; set; }

		/// <summary>
		/// Sprache der Vorlage
		/// </summary>
		string Language { get; set; }

		/// <summary>
		/// LongDescription des Datenmodells (TemplateDescription)
		/// </summary>
		IList<TemplateDescription> Descriptions { get; set; }

		/// <summary>
		/// Thumbnail des Datenmodells als Preview (Image)
		/// </summary>
		Image Thumbnail { get; set; }

		/// <summary>
		/// Art der Dokumentenvorlage. (AK/BK/BV/VBA, GzA/VzA, etc.)
		/// </summary>
		Int32? DocumentType { get; set; }

		/// <summary>
		/// Identifies a Template as subsequent Template in a template set.
		/// e.g. BV is subsequent to BA (subsequent is BV with next iteration)
		/// </summary>
		bool IsSubsequent { get; set; }
	}
}
