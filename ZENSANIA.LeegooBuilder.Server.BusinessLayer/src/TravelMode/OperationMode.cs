namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    /// <summary>
    /// Betriebsart des Reisemodus.
    /// </summary>
    public enum OperationMode
    {
        /// <summary>
        /// Explicit values keep stored settings stable.
        /// </summary>
        InMemory = 0,
        UseFiles = 1
    }
}
