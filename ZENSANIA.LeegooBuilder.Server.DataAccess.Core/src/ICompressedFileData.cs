namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// File data that can be stored compressed; Compressed records the compression method used.
	/// </summary>
	public interface ICompressedFileData : IObjectWithChangeTracker
    {
		#region Properties

		/// <summary>
		/// Gets or sets the compression type of the file data. Currently supported but not enabled for data access server library: 1 = lz4hc compression.
		/// </summary>
		int? Compressed { get; set; }

		/// <summary>
		/// Gets or sets the file data used to save the file to physical data.
		/// </summary>
		byte[]? FileData { get; set; }

		/// <summary>
		/// Returns the name of the correct property
		/// </summary>
		string FileDataPropertyName { get; }

		#endregion
    }
}
