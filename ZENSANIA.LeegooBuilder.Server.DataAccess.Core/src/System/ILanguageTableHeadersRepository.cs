/*
 * Handles language table headers: localization strings per language, lookup by term ID, creation,
 * an emptiness check, imports from an XML file or a LocalizationExport, and load or save by
 * primary key.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.LB;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ILanguageTableHeadersRepository : IBaseRepository
	{
		IDictionary<string, string> GetLocalizationStrings(string language);

		LanguageTableHeaderItem GetByTermID(string termID);

		LanguageTableHeaderItem NewLanguageTableHeader();


		/// <summary>
		/// Returns the operation status and passes the emptiness answer through the out parameter.
		/// </summary>
		OperationResult CheckIfLanguageTableIsEmpty(out bool empty);

		void ImportTableFromXml(string destinationTableName, string sourceXmlFile);

		OperationResult ImportTableLocalizationFile(LocalizationExport localizationExport);


		LanguageTableHeaderItem LoadByPrimaryKey(Guid primaryKey);
		LanguageTableHeaderItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(LanguageTableHeaderItem languageTableHeaderItem);
		CoreErrorInfo Save(IList<LanguageTableHeaderItem> languageTableHeaderItem);
	}
}
