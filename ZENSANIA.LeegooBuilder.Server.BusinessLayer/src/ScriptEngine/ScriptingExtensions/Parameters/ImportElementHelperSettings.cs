/*
 * Settings object for an element import, with its defaults set in the constructor; InfoLog stays
 * null until a caller assigns it.
 */
using System;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters;

[IsScriptRelevant]
public class ImportElementHelperSettings
{
    public int ElementIdColumn { get; set; }

    public int ElementIdLength { get; set; }

    public int StartRow { get; set; }

    public string SysCodeLanguage { get; set; }

    public ImportElementDefaultValues DefaultValues { get; set; }

    public Action<LogEntry> InfoLog { get; set; }

    public ImportElementHelperSettings()
    {
        this.StartRow         = 2;
        this.SysCodeLanguage  = "de-DE";
        this.ElementIdColumn  = 2;
        this.ElementIdLength  = 8;
        // Each settings instance gets its own DefaultValues object, so changing one import's
        // defaults does not touch another's.
        this.DefaultValues    = new ImportElementDefaultValues();
    }
}
