/*
 * Data contract holding only the destination project for a new-proposal dialog.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;



namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[DataContract]
public class OpenNewProposalDialogArgsEf
{
    [DataMember]
    public Project DestinationProject { get; set; }
}
