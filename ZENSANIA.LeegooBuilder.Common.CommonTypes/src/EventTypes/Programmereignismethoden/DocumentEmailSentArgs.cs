/*
 * Data contract carrying the proposal of a sent document mail; the parameterless constructor
 * leaves Proposal null.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[DataContract]
public class DocumentEmailSentArgs
{
    [DataMember]
    public Proposal Proposal { get; set; }

    public DocumentEmailSentArgs(Proposal proposal)
    {
        Proposal = proposal;
    }

    public DocumentEmailSentArgs()
    {
    }
}
