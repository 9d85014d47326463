/*
 * Declares the data contract for a project record: its scalar columns, nullable foreign keys with
 * matching reference objects, child lists, custom-value access and change events. ID properties
 * such as Company1ID, OwnerID and ParentID sit beside Company1, Owner and Parent, so code that
 * sets one side may also need to set the other.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using ZENSANIA.DataTransfer.DTO.DynamicCollection;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

	public interface IProject : ICreatorModifier
	{
		/// <summary>
		/// Uses the ProjectId
		/// </summary>
		string ToString();

		#region ISupportsCustomValues implementation
		/// <summary>
		/// Same members as ISupportsCustomValues, but IProject does not inherit that interface, so
		/// an IProject reference cannot be passed where that interface is required.
		/// </summary>
		string CustomDefinitionIdPropertyName { get; }

		Dictionary<string, SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary { get; }

		/// <summary>
		/// Typed on the concrete Project class, not on IProject.
		/// </summary>
		CustomValue<Project> CustomValue { get; }
		#endregion

		/// <summary>
		/// if this flag is set then this project was made for sale force
		/// </summary>
		bool IsFavorite { get; set; }

		#region ICreatorModifier implementation

		/// <summary>
		/// Typed ILBUser, whereas ILBEntity uses LBUser; IProject does not extend ILBEntity.
		/// </summary>
		ILBUser Creator { get; set; }

		ILBUser Modifier { get; set; }
		#endregion

		#region Property

		Guid InternalProjectID { get; set; }

		String Lfdnr { get; set; }

		String ProjectID { get; set; }

		String Description { get; set; }

		DateTime? ProjectDate { get; set; }

		Int32? BusinessField { get; set; }

		Guid? ParentID { get; set; }

		Int32? ProjectType { get; set; }

		String Note { get; set; }

		String ProjectCode { get; set; }

		Guid? Company2ID { get; set; }

		Guid? Company1ID { get; set; }

		Guid? OwnerID { get; set; }

		Int32? InstallationCountry { get; set; }

		Boolean? IsInvalide { get; set; }

		Boolean? IsCustomerDefault { get; set; }

		String Description2 { get; set; }

		Int32? SFPhase { get; set; }

		Int32? SFNoProposal { get; set; }

		Int32? SFNoReport { get; set; }

		Int32? SFPriority { get; set; }

		Int32? SFProjectExit { get; set; }

		Int32? SFProjectWon { get; set; }

		Byte[] FileData { get; set; }

		Boolean? Compressed { get; set; }

		String ExternalId { get; set; }

		IList<IFavoriteProject> FavoriteProject { get; set; }
		
		IList<ProjectCustomValues> CustomDefinitions { get; set; }

		IList<ProjectText> ProjectText { get; set; }

		ProjectData LongTitle { get; set; }

		/// <summary>
		/// A list of IProject, separate from the single Parent and ParentID.
		/// </summary>
		IList<IProject> Parents { get; set; }
		#endregion

		#region References

		IProject Parent { get; set; }

		ICompanyItem Company1 { get; set; }

		ICompanyItem Company2 { get; set; }

		ILBUser Owner { get; set; }
		#endregion

		#region Events
		/// <summary>
		/// Both events are declared so listeners can react before and after a property changes.
		/// </summary>
		event PropertyChangingEventHandler PropertyChanging;

		event PropertyChangedEventHandler PropertyChanged;
		#endregion
	}
}
