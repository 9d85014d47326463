using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Base of the filters: properties marked with the filter clause attributes become the WHERE
	/// clause of a query; order and row limit come along.
	/// </summary>
	[DataContract]
	public class FilterQuery : INotifyPropertyChanged
	{
		private static readonly DataProvider SharedDataProvider = new DataProvider();
		private static readonly FilterBaseFormatter SharedFormatter = new FilterBaseFormatter();

		public event PropertyChangedEventHandler PropertyChanged;

		[DataMember]
		public string OrderBy { get; set; }

		/// <summary>
		/// The most rows a query returns; -1 (or NotCheckMaxRowNumber) means no limit.
		/// </summary>
		[DataMember]
		public int MaxRowNumber { get; set; } = -1;

		[DataMember]
		public bool NotCheckMaxRowNumber { get; set; }

		/// <summary>
		/// True when results within the row limit may be loaded without asking.
		/// </summary>
		[DataMember]
		public bool LessOrEqualMaxRowNumberAutoLoad { get; set; } = true;

		public bool MaxRowNumberUnlimited => NotCheckMaxRowNumber || MaxRowNumber < 0;

		[IgnoreDataMember]
		public DataProvider DataProvider => SharedDataProvider;

		[IgnoreDataMember]
		public FilterBaseFormatter FilterBaseFormatter => SharedFormatter;

		/// <summary>
		/// Takes over the settings and the filter clause properties that both filters have.
		/// </summary>
		public virtual void Assign(FilterQuery source)
		{
			if (source == null)
				return;
			OrderBy = source.OrderBy;
			MaxRowNumber = source.MaxRowNumber;
			NotCheckMaxRowNumber = source.NotCheckMaxRowNumber;
			LessOrEqualMaxRowNumberAutoLoad = source.LessOrEqualMaxRowNumberAutoLoad;
			foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanWrite && p.GetCustomAttribute<FilterQueryClauseAttributeBase>(true) != null))
			{
				var sourceProperty = source.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
				if (sourceProperty != null && sourceProperty.CanRead && property.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
					property.SetValue(this, sourceProperty.GetValue(source));
			}
		}

		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
