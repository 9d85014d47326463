namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Used to represent key field value and parent field value of objects to be rendered in parent/child hierarchy
    /// </summary>
    public interface ITreeStructureData
    {
		#region Properties

		/// <summary>
		/// Represents key field value. In DB: "PrimaryKeyField"
		/// </summary>
		object? KeyFieldValue { get; }

        /// <summary>
        /// Represents parent field value. In DB: "ParentField"
        /// </summary>
        object? ParentFieldValue { get; }

		#endregion
    }
}
