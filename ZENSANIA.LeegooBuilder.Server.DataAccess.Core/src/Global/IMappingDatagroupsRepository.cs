/*
 * Contract for mapping data groups: load all mappings at once, fetch one by Guid, and save one
 * mapping or a list of them.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public interface IMappingDatagroupsRepository : IBaseRepository
    {
        MappingDatagroups GetMappingDatagroups();

		MappingDatagroup LoadByPrimaryKey(Guid primaryKey);
		MappingDatagroup LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(MappingDatagroup mappingDatagroup);
		CoreErrorInfo Save(IList<MappingDatagroup> mappingDatagroup);
	}
}
