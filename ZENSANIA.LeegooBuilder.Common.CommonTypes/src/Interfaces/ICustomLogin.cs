using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Interface which could be implement in the Backend.Services project
    /// </summary>
    public interface ICustomLogin
    {
        /// <summary>
        /// Reports success or failure as OperationResult; implementations must assign
        /// returnParameter on every path, since it is an out parameter.
        /// </summary>
        OperationResult CustomLogin(CustomLoginParameter parameter, out CustomLoginReturnParameter returnParameter);
    }
}
