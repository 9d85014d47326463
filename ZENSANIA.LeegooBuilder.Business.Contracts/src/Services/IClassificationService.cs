namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>The Classification service the proposal index adapter is handed; the adapter calls no member of it.</summary>
    public interface IClassificationService
    {
    }
}
