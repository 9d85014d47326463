namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// A translator term id with the values to put into its placeholders.
    /// </summary>
    public class TranslationTerm
    {
        public TranslationTerm(string termId, params object[] arguments)
        {
            TermId = termId;
            Arguments = arguments;
        }

        public string TermId { get; }

        public object[] Arguments { get; }
    }
}
