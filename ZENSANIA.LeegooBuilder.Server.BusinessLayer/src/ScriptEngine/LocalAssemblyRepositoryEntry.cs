/*
 * Mutable record describing one script assembly kept locally: its ids, name, version, script type,
 * two hash strings, the file location, and whether it can be compiled.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class LocalAssemblyRepositoryEntry
    {
        public Guid ScriptId { get; set; }
        public Guid ScriptsKpId { get; set; }
        public string Name { get; set; }
        public int Version { get; set; }
        public CustomScriptType CustomScriptType { get; set; }
        public string HashCode { get; set; }
        public string HashCodeWithoutVersion { get; set; }
        public string AssemblyLocation { get; set; }
        public bool CanCompile { get; set; }
    }
}
