/*
 * Contract for text repetition areas: load all or by description, fetch one by Guid with an
 * optional isQueryControlFields switch, and save one area or a list.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface ITextRepetitionAreasRepository : IBaseRepository
    {
        TextRepetitionAreas Load();
        TextRepetitionAreas LoadByDescription(string Description);

		TextRepetitionAreaItem LoadByPrimaryKey(Guid primaryKey);
		TextRepetitionAreaItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(TextRepetitionAreaItem textRepetitionAreaItem);
		CoreErrorInfo Save(IList<TextRepetitionAreaItem> textRepetitionAreaItem);
	}
}
