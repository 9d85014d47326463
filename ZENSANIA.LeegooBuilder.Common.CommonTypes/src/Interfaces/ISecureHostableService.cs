namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Marks a hosted service whose calls need an authenticated identity.
    /// </summary>
    public interface ISecureHostableService : IHostableService
    {
    }
}
