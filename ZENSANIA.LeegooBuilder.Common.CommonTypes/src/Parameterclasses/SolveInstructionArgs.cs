/*
 * Carries what is needed to solve a document instruction: the instruction, the proposal id, an
 * optional configuration item, generation options and language options. Members marked required
 * must be set when the object is created, and generation options default to a new instance.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class SolveInstructionArgs
    {
        [DataMember(Order = 10)]
        public required Instruction Instruction { get; set; }

        [DataMember(Order = 20)]
        public required Guid ProposalID { get; set; }

        [DataMember(Order = 30)]
        public IConfigurationItem ConfigurationItem { get; set; }

        [DataMember(Order = 40)]
        public GenerationOptions GenerationOptions { get; set; } = new();

        [DataMember(Order = 50)]
        public required LanguageOptions LanguageOptions { get; set; }
    }
}
