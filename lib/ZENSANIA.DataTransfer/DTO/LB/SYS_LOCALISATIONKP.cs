using System;

namespace ZENSANIA.DataTransfer.DTO.LB
{
    /// <summary>
    /// One term of the language table (a row of SYS_LOCALISATIONKP) as it travels in a <see cref="LocalizationExport"/>.
    /// Property names are the column names: the import bulk-copies by name.
    /// </summary>
    [Serializable]
    public class SYS_LOCALISATIONKP
    {
        public Guid SYS_LOCALISATIONKP_ID { get; set; }
        public string TERM_ID { get; set; }
        public string OBJ_TYP { get; set; }
        public string PROPERTY { get; set; }
        public int? TRANSLATE_NOT { get; set; }
        public int? FUNCTION_NO { get; set; }
        public DateTime? REC_DATE { get; set; }
        public DateTime? CHG_DATE { get; set; }
        public Guid? REC_USER { get; set; }
        public Guid? CHG_USER { get; set; }
    }
}
