/*
 * Replaces each STAMM_DGTEXTWDH.OPTION1 text with the LFD number of the EINSTIEGSKOMPONENTEN code
 * whose DEVAL equals it, falling back to "999". For example, a code with DEVAL "Start" and LFD 3
 * turns "Start" into "3", while an unknown "Other" becomes "999".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
    public class Script_004_FixRepetitionAreaEntryPoints : IStartupScript
    {
        private const string DefaultCode = "999";
        private const string DataGroup = "EINSTIEGSKOMPONENTEN";
        private const string BaseLanguage = "DEFAULTLANGUAGE";

        public OperationResult Migrate(Entity context)
        {
            try
            {
                var sysCodes = context.SYS_CODES
                    .AsNoTracking()
                    .Where(x => x.DATAGRP == DataGroup);
                var sysCodesDict = new Dictionary<string, int?>();

                foreach (var sysCode in sysCodes)
                {
                    // The first row read for a DEVAL wins and later duplicates are ignored. Keys
                    // compare case-sensitively.
                    if (sysCode.DEVAL != null && !sysCodesDict.ContainsKey(sysCode.DEVAL))
                    {
                        sysCodesDict.Add(sysCode.DEVAL, sysCode.LFD);
                    }
                }

                foreach (var stammDgtextwdh in context.STAMM_DGTEXTWDH)
                {
                    if (!string.IsNullOrEmpty(stammDgtextwdh.OPTION1))
                    {
                        // A match with a null LFD sets OPTION1 to null. Each run remaps the
                        // current text, so an already converted "3" becomes "999" unless some
                        // DEVAL is "3".
                        stammDgtextwdh.OPTION1 = sysCodesDict.TryGetValue(stammDgtextwdh.OPTION1, out int? value)
                                ? value?.ToString()
                                : DefaultCode;
                    }
                }

                context.BulkSaveChanges();

                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(new StartupScriptException(GetType().Name, "Startup script execution error", ex));
            }
        }
    }
}
