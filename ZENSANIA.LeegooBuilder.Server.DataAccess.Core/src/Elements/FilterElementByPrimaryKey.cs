/*
 * Filters elements by STAMM_BASE_ID, the same column ElementVarField maps as InternalElementID,
 * using an equality clause with no table name. Unlike that nullable field, InternalElementID here
 * is a plain Guid, so the filter holds a value even when never set.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region gen_filter_query_clazz file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryClass.t4 clazzname:FilterElementByPrimaryKey baseclass:FilterElementBase
	[DataContract]
	public class FilterElementByPrimaryKey : FilterElementBase
	{
		#region gen_filter_query_members file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryMembers.t4 
		private Guid _internalElementID;
		#endregion
		#region gen_filter_query_props file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryProps.t4

		[DataMember]
		[FilterQueryClause(DbField = "STAMM_BASE_ID", DbTable = "", EqualityOperator = EqualityOperatorType.Equal)]
		public Guid InternalElementID
		{
			get { return _internalElementID; }
			set { _internalElementID = value;}
		}

		#endregion
	}
	#endregion
}
