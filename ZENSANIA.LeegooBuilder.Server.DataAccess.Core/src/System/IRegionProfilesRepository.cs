/*
 * Loads region profiles, either all of them or by name, loads single profiles through two
 * separately named primary key lookups, and saves one or many.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface IRegionProfilesRepository : IBaseRepository
	{
		RegionProfiles LoadRegionProfiles();   
		RegionProfiles LoadByName(string name);

		RegionProfile LoadRegionProfileByPrimaryKey(Guid profileID);
		
		RegionProfile LoadByPrimaryKey(Guid primaryKey);
		RegionProfile LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(RegionProfile regionProfile);
		CoreErrorInfo Save(IList<RegionProfile> regionProfile);
	}
}
