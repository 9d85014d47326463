/*
 * Serializable choice of how imported scripts combine with the existing ones.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public enum ImportScriptsType
    {
        /// <summary>
        /// The values are explicit and skip 1. The aliases reuse 0, 3 and 4, while
        /// UpdateScriptsVersionSelected (6) and AddSelectedScripts (7) are new values.
        /// </summary>
        AddNoneExistingScriptsAndVersions = 0,
        OverwriteAllExisting = 2,
        ClearAllExistingFirst = 3,
        AddNoneExistingScriptsAndVersionsToSelected = 4,
        OverwriteAllExistingSelected = 5,
        // names ImportExportService uses
        UpdateScriptsVersion = AddNoneExistingScriptsAndVersions,
        ReplaceScriptsStammbase = ClearAllExistingFirst,
        UpdateSelectedScriptsVersion = AddNoneExistingScriptsAndVersionsToSelected,
        UpdateScriptsVersionSelected = 6,
        AddSelectedScripts = 7
    }
}
