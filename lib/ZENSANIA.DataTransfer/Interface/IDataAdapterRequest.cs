using ZENSANIA.DataTransfer.DTO.DynamicQuery;

namespace ZENSANIA.DataTransfer.Interface
{
    /// <summary>A request for rows of <typeparamref name="T"/> shaped by query settings.</summary>
    public interface IDataAdapterRequest<T>
    {
        QuerySettings QuerySettings { get; set; }
    }
}
