namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    /// <summary>
    /// Formate für den Export von Übersetzungen.
    /// </summary>
    public enum LocalizationExportType
    {
        /// <summary>
        /// Numbered in groups of ten by format family.
        /// </summary>
        LeegooBuilderLocex = 10,
        LeegooBuilderLocexBinary = 11,
        TxTranslationTxd = 20,
        ExcelXlsx = 30,
        Web = 40
    }
}
