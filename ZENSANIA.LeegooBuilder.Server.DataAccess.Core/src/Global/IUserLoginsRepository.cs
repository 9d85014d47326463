/*
 * Contract for user logins offering only lookup by Guid, optionally with isQueryControlFields, and
 * saving one login or a list.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public interface IUserLoginsRepository : IBaseRepository
    {
		UserLogin LoadByPrimaryKey(Guid primaryKey);
		UserLogin LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(UserLogin userLogin);
		CoreErrorInfo Save(IList<UserLogin> userLogin);
	}
}
