using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;

/// <summary>
/// Class to store checkout informations of a single entry point
/// </summary>
[DataContract]
public class ConcurrentEngineeringCheckoutInfo
{
	#region Properties

	/// <summary>
	/// Gets or sets the checkout date of the entry point content.
	/// </summary>
	/// <value>
	/// The checkout date.
	/// </value>
	[DataMember]
	public DateTime? CheckoutDate { get; set; }

	/// <summary>
	/// Gets or sets the identifier of the user who checked out an entry point. Possible values:
	/// GUID - User ID.
	/// null - Not checked out.
	/// </summary>
	/// <value>
	/// The user identifier.
	/// </value>
	[DataMember]
	public Guid? UserID { get; set; }

	/// <summary>
	/// Gets or sets the description of the checkout description for passed entry point.
	/// </summary>
	/// <value>
	/// The description.
	/// </value>
	[DataMember]
	public string? Description { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether an entry point is checked out.
	/// </summary>
	/// <value><c>true</c> if this instance is checked out; otherwise, <c>false</c>.</value>
	[DataMember]
	public bool IsCheckedout { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether this component is checked out for copy only.
	/// </summary>
	/// <value>
	/// <c>true</c> if this component is checked out  for copy only; otherwise, <c>false</c>.
	/// </value>
	[DataMember]
	public bool IsCheckedoutViewOnly { get; set; }

	/// <summary>
	/// Gets or sets the entry point identifier.
	/// </summary>
	/// <value>
	/// The entry point identifier.
	/// </value>
	[DataMember]
	public Guid EntryID { get; set; }

	/// <summary>
	/// Gets or sets the component ID.
	/// </summary>
	/// <value>
	/// The component ID.
	/// </value>
	[DataMember]
	public Guid? ComponentID { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether the component is the root configuration item.
	/// </summary>
	/// <value><c>true</c> if this instance is the root configuration item; otherwise, <c>false</c>.</value>
	public bool IsRootConfigurationItem { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether checkout user is the login user
	/// </summary>
	/// <value><c>true</c> if this instance is login user checkout; otherwise, <c>false</c>.</value>
	public bool IsLoginUserCheckout { get; set; }

	#endregion Properties
}
