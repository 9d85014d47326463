/*
 * Reads view column definitions, view names and view definitions for a user and module, with an
 * optional web mode flag that defaults to false, and manages SystemView rows under a header ID: it
 * creates, copies and saves them and replaces field names.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ISystemViewsRepository : IBaseRepository
	{
		IList<ViewColumnDefinition> GetViewColumnDefinitions(string moduleName, string viewName, string language, Guid userID, bool webMode = false);
		IList<string> GetViewNames(Guid userID, string moduleName, bool webMode = false);

		IDictionary<Guid, string> GetViewDefinitions(Guid userID, string moduleName);


		SystemViews LoadByHeaderID(Guid headerID);

		SystemView NewSystemView(
			Guid headerID,
			ViewItem viewItem);

		/// <summary>
		/// Copying needs both the old and the new header IDs, along with the module name and the
		/// old and new view names.
		/// </summary>
		CopySystemViewResponse CopySystemView(
			Guid oldHeaderID,
			Guid newHeaderID,
			string moduleName,
			string oldViewName,
			string newViewName);

		int GetLastNumberOfTitleLine();

		bool ViewPositionExists(IList<string> fieldNames);

		CoreErrorInfo ReplaceFieldName(string Prefix, string newValue, string oldValue);


		SystemView LoadByPrimaryKey(Guid primaryKey);
		SystemView LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(SystemView systemView);
		CoreErrorInfo Save(IList<SystemView> systemView);
	}
}
