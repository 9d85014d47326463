/*
 * Loads group rights, either all of them or by user group ID, loads single items by primary key
 * with control fields as an option, and saves one or many items.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface IGroupRightsRepository : IBaseRepository
	{
		GroupRights LoadByUserGroupID(Guid usergroupID);   
		GroupRights Load();

 
		GroupRightItem LoadByPrimaryKey(Guid primaryKey);
		GroupRightItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(GroupRightItem groupRightItem);
		CoreErrorInfo Save(IList<GroupRightItem> groupRightItem);
	}
}
