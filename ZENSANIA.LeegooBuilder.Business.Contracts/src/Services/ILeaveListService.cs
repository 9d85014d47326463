namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>The LeaveList service the proposal index adapter is handed; the adapter calls no member of it.</summary>
    public interface ILeaveListService
    {
    }
}
