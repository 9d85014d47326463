/*
 * Collects the distinct, non-empty creator and modifier IDs from a list of entities and loads the
 * matching LBUser rows. When a property list is given, it narrows the users to those fields first,
 * then indexes them by UserID.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using static System.Linq.Queryable;

namespace ZENSANIA.LeegooBuilder.Server.Entities.Helpers;

public static class SubsequentPropertyLoader
{
	public static void AddCreatorAndModifierInstances<T>(Entity context, List<T> result, List<string>? userPropertiesToSelect = null) where T:ILBEntity
	{
		// Null IDs and Guid.Empty are dropped, so a list with no real user references queries with
		// an empty ID set.
		var users = result.Select(p => p.CreatorID).Union(result.Select(p => p.ModifierID)).Where(p => p.HasValue).Select(p => p!.Value).Where(p => p != Guid.Empty).Distinct().ToList();
		var queryable = context.LBUser.Where(u => users.Contains( u.UserID ));
		if ( userPropertiesToSelect != null )
		{
			queryable = queryable.Select<LBUser>(userPropertiesToSelect);
		}

		var usersDictionary = queryable.ToDictionary(x => x.UserID, y => y);
		result.ForEach(p => {
			
		});
	}
}
