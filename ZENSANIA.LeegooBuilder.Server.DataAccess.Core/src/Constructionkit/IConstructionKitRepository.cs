/*
 * Defines the data access for the items of a construction kit. Callers can load a whole kit by
 * master structure ID or into an existing header, create, load and delete items, and save an item,
 * a sequence of items or a whole kit.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
	/// <summary>
	/// The repository that SqlConstructionKitRepository implements.
	/// </summary>
	public interface IConstructionKitRepository : IBaseRepository
	{
		ConstructionKit LoadConstructionKit(Guid masterStructureID);
		void LoadConstructionKitToKitHeader(ConstructionKitHeader kitHeader);
		CoreErrorInfo Save(IEnumerable<ConstructionKitItem> items);
		ConstructionKitItem NewConstructionKitItem();
		/// <summary>
		/// Besides the key, the call takes checkRuleHeader and the set of modifiedItems, and
		/// returns a CoreErrorInfo.
		/// </summary>
		CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, bool checkRuleHeader, IEnumerable<ConstructionKitItem> modifiedItems);
		ConstructionKitItem LoadByPrimaryKey(Guid primaryKeyValue);
		ConstructionKitItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConstructionKitItem constructionKitItem);
		CoreErrorInfo Save(ConstructionKit constructionKit);
		/// <summary>
		/// The only Save that takes a TransactionManager and returns void, so the caller owns the
		/// transaction and no CoreErrorInfo comes back.
		/// </summary>
		void Save(TransactionManager trm, ConstructionKit constructionKit);
	}
}
