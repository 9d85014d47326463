/*
 * Filters elements on the FREEITEM column: the attribute makes IsFreeItem an equality clause with
 * no table name. The value is a nullable int rather than a bool, and every option of
 * FilterElementBase comes along with it.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region gen_filter_query_clazz file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryClass.t4 clazzname:FilterElementByIsFreeItem baseclass:FilterElementBase
	[DataContract]
	public class FilterElementByIsFreeItem : FilterElementBase
	{
		#region gen_filter_query_members file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryMembers.t4 
		private int? _isFreeItem;
		#endregion
		#region gen_filter_query_props file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryProps.t4

		[DataMember]
		[FilterQueryClause(DbField = "FREEITEM", DbTable = "", EqualityOperator = EqualityOperatorType.Equal)]
		public int? IsFreeItem
		{
			get { return _isFreeItem; }
			set { _isFreeItem = value;}
		}

		#endregion
	}
	#endregion
}
