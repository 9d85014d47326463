namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    /// <summary>
    /// Art der Verschachtelung eines Dokuments.
    /// </summary>
    public enum DocumentNestingKind
    {
        /// <summary>
        /// Explicit numbers keep stored values stable.
        /// </summary>
        Template = 0,
        SerialPrint = 1,
        ComponentText = 2,
        PreserveText = 3
    }
}
