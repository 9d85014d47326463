using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using PrismCompatibility;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;

/// <summary>
/// Entry that contains a proposal plus information if the proposal has edit case after traveling.
/// </summary>
[DataContract]
public class TravelModeProposalEntry : BindableBase
{
    private TravelModeEditMode _editMode;

    /// <summary>
    /// A proposal that already holds a travel lock starts as read-only; all others start with full
    /// access.
    /// </summary>
    public TravelModeProposalEntry(Proposal proposal)
    {
        IsAlreadyCheckedOutForTraveling = proposal.TravelModeLockID.HasValue;
        EditMode = IsAlreadyCheckedOutForTraveling
            ? TravelModeEditMode.ReadOnly
            : TravelModeEditMode.FullAccess;
        Proposal = proposal;
    }

    /// <summary>
    /// True when this proposal/project is already checked out for travel mode
    /// </summary>
    [DataMember]
    public bool IsAlreadyCheckedOutForTraveling { get; set; }

    /// <summary>
    /// Gets or sets the edit mode in which this proposal shall be checked out for travel mode.
    /// </summary>
    [DataMember]
    public TravelModeEditMode EditMode
    {
        get => _editMode;
        // The three bool views derive from EditMode, so they are notified here; renaming them
        // requires changing these strings.
        set
        {
            SetProperty(ref _editMode, value);
            OnPropertyChanged("IsFullAccess");
            OnPropertyChanged("IsViewOnly");
            OnPropertyChanged("IsSkip");
        }
    }

    /// <summary>
    /// Radio-style flags: setting any one to true or false selects its mode, so false is never a
    /// way to clear it.
    /// </summary>
    public bool IsFullAccess
    {
        get => EditMode == TravelModeEditMode.FullAccess;
        set => EditMode = TravelModeEditMode.FullAccess;
    }

    public bool IsViewOnly
    {
        get => EditMode == TravelModeEditMode.ReadOnly;
        set => EditMode = TravelModeEditMode.ReadOnly;
    }

    public bool IsSkip
    {
        get => EditMode == TravelModeEditMode.Skip;
        set => EditMode = TravelModeEditMode.Skip;
    }

    /// <summary>
    /// The proposal
    /// </summary>
    [DataMember]
    public IProposal Proposal { get; set; }

    public LockStatus LockStatus
    {
        // Checks are ordered by priority and the first match wins, for example a copy in progress
        // reports Corrupt even if the proposal is also locked.
        get
        {
            if (Proposal.CopyProcessUserID != null)
            {
                return LockStatus.Corrupt;
            }

            if (Proposal.StatusLK != null)
            {
                return LockStatus.Locked;
            }

            if (Proposal.TravelModeLockState == DataTransferObjects.Enums.TravelModeLockState.LockedAsViewOnly)
            {
                return LockStatus.TravelModeLockedAsViewOnly;
            }

            if (Proposal.TravelModeLockState == DataTransferObjects.Enums.TravelModeLockState.UnSynced)
            {
                return LockStatus.TravelModeUnSynced;
            }

            if (Proposal.TravelModeLockState == DataTransferObjects.Enums.TravelModeLockState.LockedByOtherUser)
            {
                return LockStatus.TravelModeLockedByOtherUser;
            }

            if (Proposal.ArchiveStatus == ArchiveStatus.MarkedForArchiving)
            {
                return LockStatus.MarkedForAchiving;
            }

            if (Proposal.ArchiveStatus == ArchiveStatus.Archiving)
            {
                return LockStatus.Achiving;
            }

            //nur wenn schon ausgecheckte CEs vorhanden sind(Behandlung in Outliner?)
            if (HasConcurrentEngineeringCheckedoutComponents)
            {
                return LockStatus.CheckedoutComponents;
            }

            return LockStatus.NotLocked;
        }
    }

    /// <summary>
    /// Fixed placeholder text, whatever the lock status.
    /// </summary>
    public string LockStatusHint => "test";

    [DataMember]
    public string ProjectId { get; set; }

    [DataMember]
    public LBUserInfo Owner1 { get; set; }

    /// <summary>
    /// True, if the proposal has Concurrent Engineering checkedout components
    /// </summary>
    [DataMember]
    public bool HasConcurrentEngineeringCheckedoutComponents { get; set; }

    /// <summary>
    /// True, if it's safe to export and import this proposal with the FullAccess mode
    /// </summary>
    public bool CanUseFullAccess => !IsAlreadyCheckedOutForTraveling && !HasConcurrentEngineeringCheckedoutComponents;

    public string InstallationCountry { get; set; }
}
