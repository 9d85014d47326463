using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Business.Contracts.Definitions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Result of importing changed scripts: the imported <see cref="CustomScriptDto"/> list
    /// and the updated client-side script index.
    /// </summary>
    public class ImportChangedScriptsResult
    {
        /// <summary>Imported script DTOs.</summary>
        public List<CustomScriptDto> ChangedScripts { get; set; } = new List<CustomScriptDto>();

        /// <summary>Updated client-side script index; empty by default.</summary>
        public byte[] UpdatedScriptIndexJson { get; set; } = Array.Empty<byte>();
    }
}
