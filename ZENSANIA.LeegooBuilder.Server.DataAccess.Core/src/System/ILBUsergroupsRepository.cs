/*
 * Loads LBUsergroup records, all of them or by user ID or primary key, creates and deletes them,
 * and saves one or many, reporting failures as CoreErrorInfo.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ILBUsergroupsRepository : IBaseRepository
	{
		LBUsergroups LoadByUserID(Guid userID);   
		LBUsergroups Load();

		LBUsergroup NewLBUserGroup();
		
		
		CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue);
 
		LBUsergroup LoadByPrimaryKey(Guid primaryKey);
		LBUsergroup LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(LBUsergroup lBUsergroup);
		CoreErrorInfo Save(IList<LBUsergroup> lBUsergroup);
	}
}
