/*
 * Loads all system protocols as SystemProtocols and single SystemProtocolFields by primary key,
 * and saves one or many SystemProtocolFields items.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ISystemProtocolsRepository : IBaseRepository
	{
		SystemProtocols Load();


		SystemProtocolFields LoadByPrimaryKey(Guid primaryKey);
		SystemProtocolFields LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(SystemProtocolFields systemProtocolFields);
		CoreErrorInfo Save(IList<SystemProtocolFields> systemProtocolFields);
	}
}
