/*
 * Handles language custom table headers: it builds a string dictionary of localization strings for
 * a language, finds a header by term ID, creates new headers, and loads or saves headers by
 * primary key.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ILanguageCustomTableHeadersRepository : IBaseRepository
	{
		IDictionary<string, string> GetLocalizationStrings(string language);

		LanguageCustomTableHeaderItem GetByTermID(string termID);

		LanguageCustomTableHeaderItem NewLanguageCustomTableHeader();


		LanguageCustomTableHeaderItem LoadByPrimaryKey(Guid primaryKey);
		LanguageCustomTableHeaderItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(LanguageCustomTableHeaderItem languageCustomTableHeaderItem);
		CoreErrorInfo Save(IList<LanguageCustomTableHeaderItem> languageCustomTableHeaderItem);
	}
}
