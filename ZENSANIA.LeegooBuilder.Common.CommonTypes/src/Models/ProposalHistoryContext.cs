/*
 * Context for proposal history, naming editors and tools. Unknown has value 0, so it is the
 * default.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum ProposalHistoryContext
    {
        Unknown,
        ConfigurationEditor,
        Configurator,
        Documentgenerator,
        ProposalEditor,
        Editor
    }
}
