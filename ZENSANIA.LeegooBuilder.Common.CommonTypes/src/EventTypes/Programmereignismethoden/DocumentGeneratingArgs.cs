/*
 * Holds the template type, proposal, language options, template set and template of a document
 * generation; the alias binds Proposal to the server Proposals type.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class DocumentGeneratingArgs
{
    public TemplateType TemplateType { get; set; }
    public Proposal Proposal { get; set; }

    public LanguageOptions LanguageOptions { get; set; }
    public TemplateSet TemplateSet { get; set; }
    public Template Template { get; set; }
}
