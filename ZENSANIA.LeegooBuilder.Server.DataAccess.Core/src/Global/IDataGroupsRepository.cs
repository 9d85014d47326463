using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    /// <summary>
    /// Repository for data groups, both built-in and custom ones.
    /// </summary>
    public interface IDataGroupsRepository : IBaseRepository
    {
        DataGroups GetDataGroups();
        /// <summary>
        /// Creates a new custom data group.
        /// </summary>
        DataGroupItem NewCustomDataGroup();

        /// <summary>
        /// Gets a DataGroupItem based on the DataGroupName and flag bit IsCustomDataGroup
        /// if no object could be found it returns null
        /// </summary>
        /// <param name="dataGroupName">Name</param>
        /// <param name="isCustomDataGroup">bit</param>
        /// <returns>DataGroupItem or null</returns>
        DataGroupItem LoadByName(string dataGroupName, bool isCustomDataGroup);

		/// <summary>
		/// Looks up a single data group by its Guid key.
		/// </summary>
		DataGroupItem LoadByPrimaryKey(Guid primaryKey);
		DataGroupItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(DataGroupItem dataGroupItem);
		CoreErrorInfo Save(IList<DataGroupItem> dataGroupItem);
	}
}
