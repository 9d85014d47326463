/*
 * Custom definition values as a name-to-value dictionary plus their key property name; IProject
 * and IProposal repeat both members without inheriting this.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using System.Collections.Generic;
	using ZENSANIA.DataTransfer.DTO.DynamicCollection;

	public interface ISupportsCustomValues
	{
		Dictionary<string, SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary { get; }

		/// <summary>
		/// Liefert die Schlüsselspalte - Abhängig von Projekt/Angebot
		/// </summary>
		string CustomDefinitionIdPropertyName { get; }
	}
}
