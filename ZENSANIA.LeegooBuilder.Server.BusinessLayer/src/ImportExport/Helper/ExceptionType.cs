namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper
{
    /// <summary>
    /// Die entsprechenden Fehlertypen dieser Anwendung.
    /// </summary>
    public enum ExceptionType
    {
        /// <summary>
        /// Klassenelement (NET) Fehler beim Speichern
        /// </summary>
        EntityValidationException
    }
}
