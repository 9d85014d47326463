/*
 * Gives callers a single place to create a new random id.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    public static class GuidExtensions
    {
        /// <summary>A new random id.</summary>
        public static Guid New() => Guid.NewGuid();
    }
}
