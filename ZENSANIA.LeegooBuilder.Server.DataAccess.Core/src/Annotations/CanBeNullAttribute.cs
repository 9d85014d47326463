using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations
{
    /// <summary>
    /// Marks an element whose value may be null, so it must be checked before use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Delegate)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
