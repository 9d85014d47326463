namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models
{
	using ProtoBuf;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

	/// <summary>
	/// Describes the intended method of saving data in a SaveData request.
	/// </summary>
	[ProtoContract]
	public enum SaveDataMode
	{
		/// <summary>
		/// SaveData decides autonomously about the SaveDataMode
		/// </summary>
		[ProtoEnum]
		Auto = 0,
		/// <summary>
		/// Data must be saved as new data sets without an associated checkout
		/// <remarks>For server-side use</remarks>
		/// </summary>
		[ProtoEnum]
		Insert = 10,

		/// <summary>
		/// Data must be saved as the update of an existing record with checkout
		/// <remarks>For client use</remarks>
		/// </summary>
		[ProtoEnum]
		Update = 20,
		Default = Auto,
		InsertNew = Insert, UpdateExisting = Update
	}
}
