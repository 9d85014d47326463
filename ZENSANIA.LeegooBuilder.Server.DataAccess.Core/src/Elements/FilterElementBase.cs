/*
 * Carries filter options for element queries as a data contract: a mode, three where-clause
 * strings and an optional query filter ID. Only FilterMode raises a change notification through
 * the base RaisePropertyChanged, and it does so on every assignment, even when the value is
 * unchanged; the other members are plain auto-properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region gen_filter_query_clazz file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryClass.t4 clazzname:FilterElementBase baseclass:FilterQuery
	[DataContract]
	public class FilterElementBase : FilterQuery
	{
		#region gen_filter_query_members file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryMembers.t4 
		private ElementsFilterMode _filterMode;
		#endregion
		#region gen_filter_query_props file:\Templates\gentool\templates\CodeGenerationEngine\FilterQueryProps.t4

        [DataMember]
        public ElementsFilterMode FilterMode
        {
            get { return _filterMode; }
            set
            {
                _filterMode = value;
                RaisePropertyChanged("FilterMode");
            }
        }

        [DataMember]
        public string AdvancedWhere { get; set; }
        [DataMember]
        public string XmlWhere { get; set; }
        [DataMember]
        public string AdvancedFilterString { get; set; }
        [DataMember]
        public Guid? QueryFilterID { get; set; }

		#endregion
	}
	#endregion
}
