/*
 * Loads and saves LBUsergroupAssignment records, all of them or by primary key, singly or as a
 * list, and declares an LBUsergroupAssignmentChanged event that callers can subscribe to.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ILBUsergroupAssignmentsRepository : IBaseRepository
	{
		event EventHandler LBUsergroupAssignmentChanged;

		LBUsergroupAssignments Load();

 
		LBUsergroupAssignment LoadByPrimaryKey(Guid primaryKey);
		LBUsergroupAssignment LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(LBUsergroupAssignment lBUsergroupAssignment);
		CoreErrorInfo Save(IList<LBUsergroupAssignment> lBUsergroupAssignment);
	}
}
