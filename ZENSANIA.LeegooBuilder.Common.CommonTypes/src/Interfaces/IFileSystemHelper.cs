namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Interface for the file system helper
    /// </summary>
    public interface IFileSystemHelper
    {
        /// <summary>
        /// Creates a new temporary path.
        /// </summary>
        ITemporaryPath NewTemporaryPath();
        
        /// <summary>
        /// If doNotDelete is true, the path is kept.
        /// </summary>
        ITemporaryPath NewTemporaryPath(bool doNotDelete);
    }
}
