/*
 * Script import modes with explicit numbers 0 and 2 to 5; no member uses 1.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public enum ImportScriptsType
    {
        AddNoneExistingScriptsAndVersions = 0,

        OverwriteAllExisting = 2,

        ClearAllExistingFirst = 3,

        AddNoneExistingScriptsAndVersionsToSelected = 4,

        OverwriteAllExistingSelected = 5

    }
}
