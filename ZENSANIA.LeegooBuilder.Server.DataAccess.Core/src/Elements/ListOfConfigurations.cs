/*
 * Declares two observable collections marked IsScriptRelevant, one of CrossReferenceConfiguration
 * and one of CrossReferenceConstructionKitHeader, with no members of their own.
 */
using System.Collections.ObjectModel;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	[IsScriptRelevant]
	public class ListOfConfigurations : ObservableCollection<CrossReferenceConfiguration>
	{

	}

	[IsScriptRelevant]
	public class ListOfConstructionKitHeader : ObservableCollection<CrossReferenceConstructionKitHeader>
	{
	}
}
