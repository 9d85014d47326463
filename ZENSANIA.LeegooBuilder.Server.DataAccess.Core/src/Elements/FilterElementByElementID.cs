/*
 * Filters elements by ElementID: the FilterQueryClause attribute ties the property to the MATNR
 * column with an equality comparison and no table name. The property is virtual, so derived
 * filters may override it, and every option of FilterElementBase comes along.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region gen_filter_query_clazz file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryClass.t4 clazzname:FilterElementByElementID baseclass:FilterElementBase
	[DataContract]
	public class FilterElementByElementID : FilterElementBase
	{
		#region gen_filter_query_members file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryMembers.t4 
		private string _elementID;
		#endregion
		#region gen_filter_query_props file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryProps.t4

		[DataMember]
		[FilterQueryClause(DbField = "MATNR", DbTable = "", EqualityOperator = EqualityOperatorType.Equal)]
		public virtual string ElementID
		{
			get { return _elementID; }
			set { _elementID = value;}
		}

		#endregion
	
    }
	#endregion
}
