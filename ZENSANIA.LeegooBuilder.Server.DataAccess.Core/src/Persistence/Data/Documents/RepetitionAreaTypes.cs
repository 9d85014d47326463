namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Documents
{
    /// <summary>
    /// Stored type of a repetition area (TextRepetitionAreaItem.Type): 1 global attributes, 2 configuration, 3 table of contents.
    /// </summary>
    public enum RepetitionAreaTypes
    {
        Attribute = 1,
        Konfiguration = 2,
        InhaltsVerzeichnis = 3
    }
}
