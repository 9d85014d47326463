namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Progress of a long export or import: percent done (0..100) and a message; TranslationTerm
    /// lets a client show the message in its own language.
    /// </summary>
    public class ProgressUpdate
    {
        public ProgressUpdate(int percent, string message)
        {
            Percent = percent;
            Message = message;
        }

        public int Percent { get; }

        public string Message { get; }

        public TranslationTerm TranslationTerm { get; set; }
    }
}
