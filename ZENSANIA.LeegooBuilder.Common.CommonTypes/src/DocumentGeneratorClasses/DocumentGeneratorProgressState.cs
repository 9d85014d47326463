namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// Progress step reported while a document is generated.
    /// </summary>
    public enum DocumentGeneratorProgressState
    {
        StartedPhase,
        FinishedPhase,
        RepetitionAreaBegin,
        RepetitionAreaEnd
    }
}
