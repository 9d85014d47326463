/*
 * Defines the data access for construction kit headers. Callers can load headers (all of them, by
 * language, or one by master structure ID and language), filter them, fill a header's kit, check
 * for name clashes, copy, delete, create, and save with or without options. Most write members
 * return a CoreErrorInfo, and Copy returns a ConstructionKitHeadersResponse.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
	/// <summary>
	/// The repository that SqlConstructionKitHeadersRepository implements.
	/// </summary>
	public interface IConstructionKitHeadersRepository : IBaseRepository
	{
		ConstructionKitHeaders Load();
		ConstructionKitHeader Load(Guid? masterStructureID, string language);
		ConstructionKitHeaders Load(string language);
		ConstructionKitHeaders GetHeadersWithFilter(FilterQuery filter);
		/// <summary>
		/// Returns nothing; the result goes into the kitHeader that is passed in.
		/// </summary>
		void LoadConstructionKit(ConstructionKitHeader kitHeader);
		/// <summary>
		/// primaryKeyExclude lets the check leave one row out by its key, for example the header
		/// being saved under its own name.
		/// </summary>
		bool IsNameExists(string name, Guid primaryKeyExclude);
		CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue);
		ConstructionKitHeader NewConstructionKitHeader();
		ConstructionKitHeadersResponse Copy(Guid copyFromMasterStructureID, string newName, int newTypeOfMasterStructure, Guid newRootInternalElementID);
		/// <summary>
		/// This Save overload takes SaveConstructionKitHeaderSettings; the two other Save overloads
		/// take no options.
		/// </summary>
		CoreErrorInfo Save(ConstructionKitHeader kitHeader, SaveConstructionKitHeaderSettings options);
		ConstructionKitHeader LoadByPrimaryKey(Guid primaryKeyValue);
		ConstructionKitHeader LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConstructionKitHeader constructionKitHeader);
		CoreErrorInfo Save(IList<ConstructionKitHeader> constructionKitHeaders);
	}
}
