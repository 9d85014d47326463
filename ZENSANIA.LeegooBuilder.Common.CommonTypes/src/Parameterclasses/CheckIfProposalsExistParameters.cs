/*
 * Carries a list of exported proposal infos as a data contract; instances built through the
 * constructor start with an empty list, so callers can add to it without a null check.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// parameter check if exist proposals
    /// </summary>
    [DataContract]
    public class CheckIfProposalsExistParameters
    {
        [DataMember]
        public List<ExportedProposalInfo> ExportedProposalInfos { get; set; } = new();
    }
}
