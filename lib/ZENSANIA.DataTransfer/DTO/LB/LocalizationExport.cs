using System;
using System.Collections.Generic;

namespace ZENSANIA.DataTransfer.DTO.LB
{
    /// <summary>
    /// A language table export: the terms (Definitions) and their texts (Texts, linked by SYS_LOCALISATIONKP_ID).
    /// Prefix names the plugin whose terms it holds; it is empty for the core language table.
    /// </summary>
    [Serializable]
    public class LocalizationExport
    {
        public DateTime Created { get; set; }
        public string Prefix { get; set; }
        public List<SYS_LOCALISATIONKP> Definitions { get; set; } = new List<SYS_LOCALISATIONKP>();
        public List<SYS_LOCALISATION> Texts { get; set; } = new List<SYS_LOCALISATION>();
    }
}
