/*
 * Defines list types for project and proposal details from the master database; each list type is
 * just a List of its detail type with no members of its own. A project detail carries only a
 * project number, while a proposal detail carries an ID, two string fields and an optional
 * integer.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;

[DataContract]
public class MasterDatabaseProjectDetails : List<MasterDatabaseProjectDetail>
{
}

[DataContract]
public class MasterDatabaseProjectDetail
{
    /// <summary>
    /// The parameterless constructor lets serializers create the object before filling PrjNum.
    /// </summary>
    public MasterDatabaseProjectDetail()
    {
    }

    public MasterDatabaseProjectDetail(string prjNum)
    {
        PrjNum = prjNum;
    }

    [DataMember]
    public string PrjNum { get; set; }
}

[DataContract]
public class MasterDatabaseProposalDetails : List<MasterDatabaseProposalDetail>
{
}

[DataContract]
public class MasterDatabaseProposalDetail
{
    public MasterDatabaseProposalDetail()
    {
    }

    public MasterDatabaseProposalDetail(string proposalId, string belHn, string belNn, int? belTn)
    {
        ProposalId = proposalId;
        BelHn = belHn;
        BelNn = belNn;
        BelTn = belTn;
    }

    public string ProposalId { get; set; }
    public string BelHn { get; set; }
    public string BelNn { get; set; }
    public int? BelTn { get; set; }
}
