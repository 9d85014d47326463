namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Marks a service that the server hosts for clients.
    /// </summary>
    public interface IHostableService
    {
    }
}
