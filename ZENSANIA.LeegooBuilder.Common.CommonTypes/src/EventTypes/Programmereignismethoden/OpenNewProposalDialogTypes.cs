using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System.Runtime.Serialization;



namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[DataContract]
public class OpenNewProposalDialogArgs
{
    [DataMember]
    public Project DestinationProject { get; set; }
}

[DataContract]
public class OpenNewProposalDialogReturnArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OpenNewProposalDialogReturnArgs"/> class.
    /// </summary>
    public OpenNewProposalDialogReturnArgs()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenNewProposalDialogReturnArgs"/> class.
    /// </summary>
    /// <param name="handled">if set to <c>true</c> [handled].</param>
    public OpenNewProposalDialogReturnArgs(bool handled)
    {
        Handled = handled;
        IsModal = false;
    }

    [DataMember]
    public bool Handled { get; set; }

    [DataMember]
    public bool IsModal { get; set; }
}
