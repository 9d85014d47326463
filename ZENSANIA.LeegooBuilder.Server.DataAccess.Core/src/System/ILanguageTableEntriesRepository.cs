/*
 * Lists language table entries under a header ID, creates a new entry for a given header, and
 * loads or saves entries by primary key, singly or as a list.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ILanguageTableEntriesRepository : IBaseRepository
	{
		LanguageTableEntries GetByHeaderID(Guid headerID);

		LanguageTableEntry NewLanguageTableEntry(Guid headerID);


		LanguageTableEntry LoadByPrimaryKey(Guid primaryKey);
		LanguageTableEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(LanguageTableEntry languageTableEntry);
		CoreErrorInfo Save(IList<LanguageTableEntry> languageTableEntry);
	}
}
