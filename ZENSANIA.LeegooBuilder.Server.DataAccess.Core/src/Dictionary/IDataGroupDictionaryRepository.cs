/*
 * Contract for data group dictionary entries, with no bulk load: entries are created for a data
 * group, fetched by Guid, and saved singly or as a list.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public interface IDataGroupDictionaryRepository : IBaseRepository
    {
        DataGroupDictionaryEntry NewDictionaryEntry(Guid dataGroupID);

		DataGroupDictionaryEntry LoadByPrimaryKey(Guid primaryKey);
		DataGroupDictionaryEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(DataGroupDictionaryEntry dataGroupDictionaryEntry);
		CoreErrorInfo Save(IList<DataGroupDictionaryEntry> dataGroupDictionaryEntry);
	}
}
