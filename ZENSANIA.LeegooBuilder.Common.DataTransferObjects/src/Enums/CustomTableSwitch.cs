namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	/// <summary>
	/// DataRelevantType is defined in this file; ConfigurationData is implicitly 2.
	/// </summary>
	public enum DataRelevantType
	{
		BaseData = 1,
		ConfigurationData
	}

	[Flags]
	public enum CustomTableSwitch
	{
		/// <summary>
		/// The default:  -> CustomTableCategory.Other
		/// </summary>
		None = 0,

		/// <summary>
		/// A value that indicates if the datasource of this object is dynamic entity relevant (syncable for calculations server farms)
		/// </summary>
		IsDynamicEntityRelevant = 1
	}
}
