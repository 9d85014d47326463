/*
 * A serializable claim model made of group, resource and action text, with an optional id, a
 * description and a list of related claims. Selection, enablement and the related-claims list
 * raise PropertyChanged when set, so bound views can refresh. A claim counts as custom exactly
 * when CustomClaimId holds a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;


[DataContract]
public class ClaimInfo : INotifyPropertyChanged
{
	public event PropertyChangedEventHandler PropertyChanged;
	private bool _isSelected;
	
	private IList<RelatedClaimInfo> _relatedClaims;

	private bool _isEnabled;

	public ClaimInfo()
	{
		// Instances built in code start enabled.
		IsEnabled = true;
	}

	[DataMember]
	public Guid? CustomClaimId { get; set; }
	/// <summary>
	/// True only when CustomClaimId is set, whatever the other fields hold.
	/// </summary>
	public bool IsCustomClaim => CustomClaimId.HasValue;

	[DataMember]
	public string Group { get; set; }
	[DataMember]
	public string Resource { get; set; }
	[DataMember]
	public string Action { get; set; }
	[DataMember]
	public bool IsSelected
	{
		get => _isSelected;
		// The event fires on every assignment, even when the value does not change.
		set { _isSelected = value; SendPropertyChanged(nameof(IsSelected)); }
	}

	[DataMember]
	public int? Id { get; set; }
	[DataMember]
	public string Description { get; set; }

	protected virtual void SendPropertyChanged(String propertyName)
	{
		// The handler goes into a local first, so an unsubscribe between the null check and the
		// call cannot make the invoke hit null.
		var handler = PropertyChanged;
		handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	/// <summary>
	/// This has no DataMember, so it is not part of the serialized contract.
	/// </summary>
	public int GroupPosition { get; set; }
	[DataMember]
	public IList<RelatedClaimInfo> RelatedClaims
	{
		get => _relatedClaims;
		set { _relatedClaims = value; SendPropertyChanged(nameof(RelatedClaims)); }
	}

	[DataMember]
	public bool IsEnabled
	{
		get => _isEnabled;
		set { _isEnabled = value; SendPropertyChanged(nameof(IsEnabled)); }
	}

	/// <summary>
	/// Resource "Orders" with Action "Edit" gives "Orders - Edit".
	/// </summary>
	public override string ToString() => $"{Resource} - {Action}";
}
