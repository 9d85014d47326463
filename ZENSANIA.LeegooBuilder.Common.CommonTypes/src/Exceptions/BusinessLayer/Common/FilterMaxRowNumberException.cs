/*
 * Business-layer core exception built only from a CoreErrorInfo, so it has the default message and
 * whatever ErrorInfo the caller passes.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;

public class FilterMaxRowNumberException : BusinessLayerCoreException
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="info"></param>
    public FilterMaxRowNumberException(CoreErrorInfo info) : base(info)
    {

    }
}
