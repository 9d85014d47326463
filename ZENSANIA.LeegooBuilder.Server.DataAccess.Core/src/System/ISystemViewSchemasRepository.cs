/*
 * Loads system view schema headers, either all of them or by type, finds schemas by name, creates,
 * deletes and copies them, and loads or saves them by primary key.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ISystemViewSchemasRepository : IBaseRepository
	{
		SystemViewSchemas LoadSystemViewSchemaHeaders();
		SystemViewSchemas LoadSystemViewSchemaHeaders(string viewSchemaType);   
		SystemViewSchema LoadByName(string name);

		SystemViewSchema NewSystemViewSchema();
		CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Copying takes the source header ID together with the new name and type.
		/// </summary>
		SystemViewSchemaResponse CopySystemSchema(Guid headerID, string newName, string newType);


		SystemViewSchema LoadByPrimaryKey(Guid primaryKey);
		SystemViewSchema LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(SystemViewSchema systemViewSchema);
		CoreErrorInfo Save(IList<SystemViewSchema> systemViewSchema);
	}
}
