/*
 * A string-keyed dictionary of SysCodeItem values; its CollectionDataContract renames the
 * serialized collection, entries, keys and values, with the key labelled Language.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    [CollectionDataContract(Name="SysCodesDictionary", ItemName = "SysCodes", KeyName = "Language", ValueName = "SysCodeItem")]
    [IsScriptRelevant]
    public class SystemCodesDictionary : Dictionary<string, SysCodeItem>
    {
        /// <summary>
        /// Create an empty instance of SystemCodesDictionary.
        /// </summary>
        public SystemCodesDictionary() : base() { }
    }
}
