#region Using Directives


#endregion Using Directives

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    /// <summary>
    /// Enumerates within TravelModeLogEvent class.
    /// </summary>
    public enum TravelModeLogEvent
    {
        /// <summary>
        /// Informations
        /// </summary>
        Information,
        /// <summary>
        /// Warnings
        /// </summary>
        Warning,
        /// <summary>
        /// Errors
        /// </summary>
        Error
    }

}
