/*
 * Contract for element var fields, with one query method taking where and orderby text plus a
 * callback, next to the usual lookup and saving.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    public interface IElementVarFieldsRepository : IBaseRepository
    {
        /// <summary>
        /// doForAll is typed to act on one ElementVarField at a time.
        /// </summary>
        ElementVarFields SelectElementVarFields(string where, string orderby, Action<ElementVarField> doForAll);

		ElementVarField LoadByPrimaryKey(Guid primaryKey);
		ElementVarField LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementVarField elementVarField);
		CoreErrorInfo Save(IList<ElementVarField> elementVarField);
	}
}
