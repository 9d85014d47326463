namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Detail levels of the document generator messages (DocumentShowMessages): 0 passes only errors and warnings,
/// a higher level passes every message whose level is at most that high.
/// </summary>
public static class DocumentGeneratorOfDetailMessagesEnums
{
    public enum OfDetails
    {
        FEHLER = 0,
        ErrorDetails = 1,
        CallingMethodsDetails = 2,
        AllDetails = 3,
        RepetitionAreaDetails = 4,
        UserGenerateDetails = 5,
        OnlyTextControlDetails = 6,
        DocumentGeneratorMessages = 7,
        DokumentGeneratorDetails = 8,
        TemplateProcessing = 9,
        LevelImportant = 1,
        Low = 2,
        Med = 3,
        OFDETAIL_4 = 4,
        verbose = 8,
        LevelDebug = 9
    }
}
