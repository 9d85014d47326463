/*
 * Holds the inputs for creating a new attribute definition as a data contract that bindings can
 * observe. Name, Description, BusinessField and Department store through BindableBase.SetProperty,
 * so writes go through the base class's notifying setter. SourceAttributeDefinitionID is a plain
 * auto-property. Only members marked DataMember take part in serialization, so the backing fields
 * are carried only through their properties.
 */
using PrismCompatibility;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
	/// <summary>
	/// Settings for the creation of new definitions.
	/// </summary>
	[DataContract]
	public class AttributeDefinitionCreationSettings : BindableBase
	{

		#region Fields

		private string _name;
		private string _description;
		private int? _businessField;
		private int? _department;

		#endregion

       
        [DataMember]
		  public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
        
        [DataMember]
		  public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        [DataMember]
		  public int? BusinessField
        {
            get { return _businessField; }
            set { SetProperty(ref _businessField, value); }
        }

        [DataMember]
		  public int? Department
        {
            get { return _department; }
            set { SetProperty(ref _department, value); }
        }

        /// <summary>
        /// Unlike the other four properties, this auto-property does not call SetProperty, so no
        /// change notification is sent when it is set.
        /// </summary>
        [DataMember]
		  public Guid? SourceAttributeDefinitionID { get; set; }
	}
}
