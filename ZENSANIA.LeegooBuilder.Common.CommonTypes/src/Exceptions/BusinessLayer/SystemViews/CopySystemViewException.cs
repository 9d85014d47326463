/*
 * Business-layer core exception built solely from a CoreErrorInfo, which lands in the inherited
 * ErrorInfo while Message stays the default.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.SystemViews;

public class CopySystemViewException : BusinessLayerCoreException
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="info"></param>
    public CopySystemViewException(CoreErrorInfo info) : base(info)
    {

    }
}
