/*
 * Declares an internal enum naming the insert, update and delete trigger kinds for travel mode.
 */
#region Using Directives

using System.Linq.Expressions;

using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using Z.EntityFramework.Extensions;

#endregion Using Directives

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    internal enum TravelModeTriggers
    {
        InsertTrigger,
        UpdateTrigger,
        /// <summary>
        /// Pinned to 3, so the values are 0, 1 and 3, and no member has the value 2.
        /// </summary>
        DeleteTrigger = 3
    }
}
