namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using System.Collections.Generic;

	/// <summary>
	/// Checksum covers the values returned by GetProtectedFields; a change to either one
	/// invalidates the other.
	/// </summary>
	public interface IChecksumProtected
	{
		/// <summary>
		/// ChecksumProtected
		/// </summary>
		string Checksum { get; set; }

		/// <summary>
		/// CheckChecksum
		/// </summary>
		object[] GetProtectedFields();

		/// <summary>
		/// Serverside checksum additions
		/// </summary>
		List<string> AdditionalChecksums { get; }
	}
}
