/*
 * Contract for the custom tools dictionary: one parameterless load of the whole dictionary, plus
 * single-entry lookup by Guid and saving of one entry or a list of them.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public interface ICustomToolsDictionaryRepository : IBaseRepository
    {
        CustomToolsDictionary LoadDictionary();

		CustomToolsDictionaryEntry LoadByPrimaryKey(Guid primaryKey);
		CustomToolsDictionaryEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(CustomToolsDictionaryEntry customToolsDictionaryEntry);
		CoreErrorInfo Save(IList<CustomToolsDictionaryEntry> customToolsDictionaryEntry);
	}
}
