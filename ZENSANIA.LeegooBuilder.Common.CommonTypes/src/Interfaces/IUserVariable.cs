/*
 * Describes a named value of any type that is held for one user's Guid.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface IUserVariable
    {
        string Name { get; set; }
        object Value { get; set; }
        Guid UserId { get; set; }
    }
}
