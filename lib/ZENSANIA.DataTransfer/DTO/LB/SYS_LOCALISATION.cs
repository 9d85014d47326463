using System;

namespace ZENSANIA.DataTransfer.DTO.LB
{
    /// <summary>
    /// One text of a term in one language (a row of SYS_LOCALISATION) as it travels in a <see cref="LocalizationExport"/>.
    /// Property names are the column names: the import bulk-copies by name.
    /// </summary>
    [Serializable]
    public class SYS_LOCALISATION
    {
        public Guid SYS_LOCALISATION_ID { get; set; }
        public Guid SYS_LOCALISATIONKP_ID { get; set; }
        public string SPRACHE { get; set; }
        public string TERM { get; set; }
        public int? STATUS { get; set; }
        public DateTime? REC_DATE { get; set; }
        public DateTime? CHG_DATE { get; set; }
        public Guid? REC_USER { get; set; }
        public Guid? CHG_USER { get; set; }
    }
}
