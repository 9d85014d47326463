using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects
{
    /// <summary>
    /// Marks an enum or class as a value that will be used in a script.
    /// This is important for proper translation by GenerateScriptHelperForClient.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class)]
    public class IsScriptRelevantAttribute : Attribute
    {
    }
}
