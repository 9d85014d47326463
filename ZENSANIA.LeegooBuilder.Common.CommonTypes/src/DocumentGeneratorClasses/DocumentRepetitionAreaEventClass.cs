/*
 * Pairs an arbitrary event payload object with an optional document type string.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentRepetitionAreaEventClass
    {
        public object? EventObject { get; set; }
        public string? documentType { get; set; }
    }
}
