namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// The variables of one user, read and set by name.
    /// </summary>
    public interface IUserVariables : IList<IUserVariable>
    {
        object this[string name] { get; set; }
    }
}
