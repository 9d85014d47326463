/*
 * Edit access in travel mode; the default value 0 is FullAccess.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;

[IsScriptRelevant]
public enum TravelModeEditMode 
{
	FullAccess = 0,
	ReadOnly = 1,
	Skip = 2
}
