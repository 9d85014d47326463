/*
 * Looks up LBUser records by login name, Windows login, user group, person or primary key, and
 * saves one or many.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ILBUsersRepository : IBaseRepository
	{
		LBUser LoadByLoginName(string loginName);   
		/// <summary>
		/// Returns a single user, while LoadAllByWindowsLogin returns a collection for the same
		/// login.
		/// </summary>
		LBUser LoadByWindowsLogin(string windowsLogin);   
		LBUsers LoadAllByWindowsLogin(string windowsLogin); 
		LBUsers LoadLBUsers();   
		LBUsers LoadByUsergroupID(Guid lbUsergroupID);   
		LBUsers LoadAllUsers();

 
		LBUsers LoadByPersonID(Guid personID, bool isQueryControlFields = false);

		LBUser LoadByPrimaryKey(Guid primaryKey);
		LBUser LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(LBUser lBUser);
		CoreErrorInfo Save(IList<LBUser> lBUser);
	}
}
