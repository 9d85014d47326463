using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// A test import: unlike a real import it names the proposal and project to import into.
    /// </summary>
    [DataContract]
    public class TestImportCrmDataParameters : ImportCrmDataParameters
    {
        [DataMember]
        public Guid InternalProjectId { get; set; }

        [DataMember]
        public Guid InternalProposalId { get; set; }
    }
}
