using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
	/// <summary>
	/// Attribute definition of a planning image, identified by the configurator and attribute name.
	/// </summary>
	[DataContract]
	public class AppliedImageAttrDef
    {
		#region Members

		[DataMember]
		public string ConfiguratorDescription { get; set; }

		[DataMember]
		public string ConfiguratorName { get; set; }

		[DataMember]
		public string Name { get; set; } 
		#endregion
	}

	/// <summary>
	/// Same identifying fields as AppliedImageAttrDef plus the value set for that attribute.
	/// </summary>
	[DataContract]
	public class AppliedImageAttrVal
    {
		#region Members

		[DataMember]
		public string ConfiguratorDescription { get; set; }

		[DataMember]
		public string ConfiguratorName { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string AttributeValue { get; set; }

		#endregion
	}

	/// <summary>
	/// Used both for GUI definitions (options) and for custom drawing tools, since both lists hold
	/// this type.
	/// </summary>
	[DataContract]
	public class AppliedImageGuiDef
    {
		#region Members

		[DataMember]
		public string ConfiguratorDescription { get; set; }

		[DataMember]
		public string ConfiguratorName { get; set; }

		[DataMember]
		public string Version { get; set; }

		[DataMember]
		public string ObjectName { get; set; } 
		#endregion
	}

	/// <summary>
	/// Kapselt das Planungsbild inklusive aller Attribute, Optionen und Zeichnungselemente
	/// </summary>
	[DataContract]
	public class AppliedImageInfo
    {
		#region Members

		/// <summary>
		/// None of these lists is created in a constructor, so each stays null unless set by the
		/// caller or by deserialization.
		/// </summary>
		[DataMember]
		public ListOfAttributeDefinitions ListOfAttributeDefinitions { get; set; }

		[DataMember]
		public ListOfAttributeValues ListOfAttributeValues { get; set; }

		/// <summary>
		/// The summary below is placed after the attribute, so documentation tools do not attach it
		/// to the property.
		/// </summary>
		[DataMember]
		/// <summary>
		/// Liste der GUI-Definitionen im verwendeten Planungsbild
		/// </summary>
		public ListOfGUIDefinitions ListOfGUIDefinitions { get; set; }

		[DataMember]
		public ListOfCustomTools ListOfCustomTools { get; set; } 
		#endregion
	}

	/// <summary>
	/// Liste der Attributsdefinitionen im verwendeten Planungsbild
	/// </summary>
	public class ListOfAttributeDefinitions : ObservableCollection<AppliedImageAttrDef> { }


	/// <summary>
	/// Liste der Attributswerte im verwendeten Planungsbild
	/// </summary>
	public class ListOfAttributeValues : ObservableCollection<AppliedImageAttrVal> { }


	/// <summary>
	/// Liste der Optionen im verwendeten Planungsbild
	/// </summary>
	public class ListOfGUIDefinitions : ObservableCollection<AppliedImageGuiDef> { }


	/// <summary>
	/// Liste der Zeichnungselemente im verwendeten Planungsbild
	/// </summary>
	public class ListOfCustomTools : ObservableCollection<AppliedImageGuiDef> { }
}
