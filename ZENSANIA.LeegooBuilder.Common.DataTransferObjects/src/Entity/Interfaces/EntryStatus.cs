namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

/// <summary>
/// Check-out state stored in a configuration entry's Status field.
/// </summary>
public enum EntryStatus
{
	CHECKEDIN = 0,
	CHECKEDOUT = 1,
	CHECKEDOUTVIEWONLY = 2,
}
