namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    /// <summary>
    /// Scope von Uservariablen.
    /// </summary>
    public enum UserVariablesScope
    {
        /// <summary>
        /// die nicht dauerhaft gespeicherten aktuellen Werte.
        /// </summary>
        NonPermanent,

        /// <summary>
        /// die in der Datenbank gespeicherten aktuellen Werte.
        /// </summary>
        StoreInDatabase
    }
}
