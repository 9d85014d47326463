/*
 * Declares observable collections of UnusedInfo and of WithoutDescriptionInfo, adding no members
 * of their own.
 */
using System.Collections.ObjectModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	public class ListOfUnusedInfo : ObservableCollection<UnusedInfo>
	{
	}

	public class ListOfWithoutDescriptionInfo : ObservableCollection<WithoutDescriptionInfo>
	{
	}
}
