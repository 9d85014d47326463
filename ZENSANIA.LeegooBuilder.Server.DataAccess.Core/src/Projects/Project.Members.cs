namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
	/// <summary>
	/// Members the filters and views name beside the mapped columns.
	/// </summary>
	public partial class Project
	{
		/// <summary>
		/// Lower bound of the project date in a project filter.
		/// </summary>
		public DateTime? ProjectDateFrom { get; set; }

		/// <summary>
		/// Upper bound of the project date in a project filter.
		/// </summary>
		public DateTime? ProjectDateUntil { get; set; }

		/// <summary>
		/// The custom definition values by their property name ("Project.CustomDefinition.Name"), built anew on each read.
		/// </summary>
		public Dictionary<string, object> CustomDefinition
		{
			get
			{
				var result = new Dictionary<string, object>();
				if (ProjectCustomDefinitionValues != null)
					foreach (var item in ProjectCustomDefinitionValues)
						if (!string.IsNullOrEmpty(item?.CustomPropertyName))
							result[item.CustomPropertyName] = item.ValueInfo.Value;
				return result;
			}
		}
	}
}
