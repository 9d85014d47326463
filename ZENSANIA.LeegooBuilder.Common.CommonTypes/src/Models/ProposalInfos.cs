// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Runtime.Serialization;

/// <summary>
/// A list of ProposalInfo items that also carries a CoreErrorInfo, which starts out null.
/// </summary>
[DataContract]
public class ProposalInfos : List<ProposalInfo>
{

    public CoreErrorInfo CoreErrorInfo
    {
        get;
        set;
    }

}
