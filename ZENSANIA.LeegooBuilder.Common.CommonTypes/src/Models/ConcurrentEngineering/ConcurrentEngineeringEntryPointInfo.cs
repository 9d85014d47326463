using ZENSANIA.LeegooBuilder.Common.CommonTypes.Annotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;

/// <summary>
/// Class to store entry point and related checkout informations
/// </summary>
[DataContract]
public class ConcurrentEngineeringEntryPointInfo : INotifyPropertyChanged
{
	#region Properties

	/// <summary>
	/// Store the conent item for this entry point
	/// </summary>
	[DataMember]
	public ConfigurationItem? ConfigurationItem { get; set; }

	/// <summary>
	/// Read through the configuration item and null when no item is set; the same holds for Posi,
	/// ElementID, ParentComponentID and IconIndex.
	/// </summary>
	public Guid? ComponentID => ConfigurationItem?.ComponentID;

	/// <summary>
	/// Gets or sets the component description.
	/// </summary>
	/// <value>
	/// The component description.
	/// </value>
	[DataMember]
	public string? ComponentDescription { get; set; }

	/// <summary>
	/// Get the content slot position
	/// </summary>
	[DataMember]
	public int? Posi
	{
		get => ConfigurationItem?.Posi;
		// The value is derived from ConfigurationItem; a setter is needed only by the serializer.
		private set { }
	}

	public string? ElementID => ConfigurationItem?.ElementID;

	/// <summary>
	/// Get the parent component id of the entry point
	/// </summary>
	public Guid? ParentComponentID => ConfigurationItem?.ParentID;

	/// <summary>
	/// Gets or sets a value indicating whether this instance is for static entry point. If <see langword="false" /> instance is for dynamic entry point.
	/// </summary>
	public bool IsStaticEntryPoint { get; set; }

	private ObservableCollection<ConcurrentEngineeringCheckoutInfo>? _checkoutInfos;

	/// <summary>
	/// Gets or sets the checkout information of the entry point. ConcurrentEngineeringCheckoutInfo
	/// </summary>
	[DataMember]
	public ObservableCollection<ConcurrentEngineeringCheckoutInfo>? CheckoutInfos
	{
		get => _checkoutInfos;
		set
		{
			// Replacing the collection does not clear the cached active checkout, so the checkout
			// getters may still reflect the old collection until AddOrUpdateCheckoutInfo runs.
			_checkoutInfos = value;
			OnPropertyChanged();
		}
	}

	/// <summary>
	/// Gets or sets the position. Maps string to <see cref="XbtControlEditor.LocationEnum"/>
	/// </summary>
	public string? Position { get; set; }

	/// <summary>
	/// Gets the type of the record.
	/// </summary>
	/// <value>
	/// The type of the record.
	/// </value>
	public int? IconIndex => ConfigurationItem?.IconIndex;

	public override string ToString() => ComponentDescription ?? base.ToString();
	#endregion Properties


	#region Methods

	private ConcurrentEngineeringCheckoutInfo? _activeCheckoutInfo;
	private CheckoutStatus _checkoutStatus;
	private CheckoutStatus? _checkoutStatusInherited;

	/// <summary>
	/// Picks the login user's checkout first, then any other active checkout (full or view-only),
	/// and caches the pick. With no active entry it returns null and caches nothing, so each read
	/// searches again.
	/// </summary>
	private ConcurrentEngineeringCheckoutInfo? ActiveCheckoutInfo
	{
			get
			{
				if (_activeCheckoutInfo != null)
				{
					return _activeCheckoutInfo;
				}

				var checkoutInfos = CheckoutInfos?.Where(item=> item.IsCheckedout || item.IsCheckedoutViewOnly).ToList();

				_activeCheckoutInfo = checkoutInfos?.FirstOrDefault(item => item.IsLoginUserCheckout);

				if (_activeCheckoutInfo != null)
				{
					return _activeCheckoutInfo;
				}

				return _activeCheckoutInfo ??= CheckoutInfos?.FirstOrDefault(item=> item.IsCheckedout || item.IsCheckedoutViewOnly);
			}
		}

	/// <summary>
	/// Gets the checkout date of the component.
	/// </summary>
	/// <value>
	/// The checkout date.
	/// </value>
	public DateTime? CheckoutDate => ActiveCheckoutInfo?.CheckoutDate;

	/// <summary>
	/// Gets description of the active checkout for current entry point.
	/// </summary>
	/// <value>
	/// The description.
	/// </value>
	public string? CheckoutDescription => ActiveCheckoutInfo?.Description;

	/// <summary>
	/// Gets or sets a value indicating status of the component or one of the nested component.
	/// </summary>
	/// <value>
	/// Status of the component or one of the nested component.
	/// </value>
	public CheckoutStatus CheckoutStatus
	{
		get => _checkoutStatus;
		set
		{
			_checkoutStatus = value;
			OnPropertyChanged();
		}
	}

	/// <summary>
	/// Gets or sets the inherited checkout status.
	/// </summary>
	/// <value>The inherited checkout status.</value>
	public CheckoutStatus? CheckoutStatusInherited
	{
		get => _checkoutStatusInherited;
		set
		{
			_checkoutStatusInherited = value;
			OnPropertyChanged();
		}
	}

	/// <summary>
	/// Get the user id of the checkout user if there is a checkout
	/// </summary>
	public Guid? CheckoutUserID => ActiveCheckoutInfo?.UserID;

	/// <summary>
	/// Adds or updates the checkout information.
	/// </summary>
	/// <param name="newCheckoutInfo">The new checkout information.</param>
	public void AddOrUpdateCheckoutInfo(ConcurrentEngineeringCheckoutInfo newCheckoutInfo)
	{
		// Entries are matched by EntryID, so one entry point holds at most one checkout info per
		// EntryID and an update replaces the old object instead of changing it.
		var checkoutInfo = CheckoutInfos?.FirstOrDefault(item => item.EntryID == newCheckoutInfo.EntryID);

		if (checkoutInfo != null)
		{
			CheckoutInfos?.Remove(checkoutInfo);
		}

		CheckoutInfos ??= new ObservableCollection<ConcurrentEngineeringCheckoutInfo>();

		CheckoutInfos.Add(newCheckoutInfo);

		// Clears the cache so the checkout chosen below reflects the new entry.
		_activeCheckoutInfo = null;

		// No user on the active checkout, or no active checkout at all, means no checkout.
		if(!CheckoutUserID.HasValue)
		{
			CheckoutStatus = CheckoutStatus.None;
		}
		else if (ActiveCheckoutInfo != null)
		{
			if (ActiveCheckoutInfo.IsLoginUserCheckout)
			{
				CheckoutStatus = ActiveCheckoutInfo.IsCheckedoutViewOnly ? CheckoutStatus.OwnCheckedOutViewOnly : CheckoutStatus.OwnCheckout;
			}
			else if (!ActiveCheckoutInfo.IsCheckedoutViewOnly)
			{
				CheckoutStatus = CheckoutStatus.ByOtherUser;
			}
		}

		// These values are derived from the active checkout and have no setters, so bound views
		// must be told about them explicitly.
		OnPropertyChanged(nameof(CheckoutUserID));
		OnPropertyChanged(nameof(CheckoutDate));
		OnPropertyChanged(nameof(CheckoutDescription));
	}

	#endregion Methods

	#region Interface Implementations

	#region INotifyPropertyChanged

	/// <summary>
	/// Occurs when a property value changes.
	/// </summary>
	public event PropertyChangedEventHandler? PropertyChanged;

	/// <summary>
	/// Called when [property changed].
	/// </summary>
	/// <param name="propertyName">Name of the property.</param>
	[NotifyPropertyChangedInvocator]
	protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
	{
		// Raised on the caller's thread; views bound through a UI framework may need it raised on
		// their own thread.
		PropertyChanged?.Invoke(sender: this, new PropertyChangedEventArgs(propertyName));
	}

	#endregion INotifyPropertyChanged

	#endregion Interface Implementations
}
