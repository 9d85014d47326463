// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System.Runtime.Serialization;

/// <summary>
/// Pairs a ClaimInfo with a RelatedClaimMode; both are data members, so both travel in contract
/// serialization.
/// </summary>
[DataContract]
public class RelatedClaimInfo
{
    [DataMember]
    public ClaimInfo Claim
    {
        get;
        set;
    }

    [DataMember]
    public RelatedClaimMode Mode
    {
        get;
        set;
    }

}
