/*
 * Data contract carrying the proposal and SendEmailArgs of a document mail; DataMember Order puts
 * Proposal before MailArgs, and the parameterless constructor leaves both null.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[DataContract]
public class DocumentEmailSendingArgs
{
    [DataMember(Order = 10)]
    public Proposal Proposal { get; set; }

    [DataMember(Order = 20)]
    public SendEmailArgs MailArgs { get; set; }
    public DocumentEmailSendingArgs(Proposal proposal)
    {
        Proposal = proposal;
    }

    public DocumentEmailSendingArgs()
    {
    }
}
