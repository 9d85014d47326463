/*
 * Loads system event logs by event name or by primary key, with control fields as an option, and
 * saves one or many log entries.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ISystemEventLogsRepository : IBaseRepository
	{
		SystemEventLogs LoadByEventName(string eventName);


		SystemEventLog LoadByPrimaryKey(Guid primaryKey);
		SystemEventLog LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(SystemEventLog systemEventLog);
		CoreErrorInfo Save(IList<SystemEventLog> systemEventLog);
	}
}
