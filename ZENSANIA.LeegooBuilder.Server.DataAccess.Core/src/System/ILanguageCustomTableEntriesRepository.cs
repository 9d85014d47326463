/*
 * Handles entries of language custom tables: it lists the entries under a header ID, fetches one
 * by term ID and language, creates entries for a header, and loads or saves entries by primary
 * key.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ILanguageCustomTableEntriesRepository : IBaseRepository
	{
		LanguageCustomTableEntries GetByHeaderID(Guid headerID);

		LanguageCustomTableEntry GetEntry(string termID,
		string language);

		LanguageCustomTableEntry NewLanguageCustomTableEntry(Guid headerID);


		LanguageCustomTableEntry LoadByPrimaryKey(Guid primaryKey);
		LanguageCustomTableEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(LanguageCustomTableEntry languageCustomTableEntry);
		CoreErrorInfo Save(IList<LanguageCustomTableEntry> languageCustomTableEntry);
	}
}
