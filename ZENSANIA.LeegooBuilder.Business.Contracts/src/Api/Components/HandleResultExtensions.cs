using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Api.Components
{
    /// <summary>
    /// Wraps values in the Result types of ZENSANIA.DataTransfer.
    /// </summary>
    public static class HandleResultExtensions
    {
        /// <summary>
        /// A successful result carrying the given value.
        /// </summary>
        public static Result<T> CreateOk<T>(T value)
        {
            return new Ok<T>(value);
        }
    }
}
