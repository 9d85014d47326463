using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// Four additional column slots A to D: each names a custom field and the custom definition
    /// it belongs to, so the proposal list can filter on custom fields.
    /// </summary>
    public partial class Proposal
    {
        [Column("ADDTLCOLUMNA"), DataMember]
        public virtual string AddtlColumnA { get; set; }

        [Column("ADDTLCOLUMNB"), DataMember]
        public virtual string AddtlColumnB { get; set; }

        [Column("ADDTLCOLUMNC"), DataMember]
        public virtual string AddtlColumnC { get; set; }

        [Column("ADDTLCOLUMND"), DataMember]
        public virtual string AddtlColumnD { get; set; }

        [Column("KONFIG_BELEG_CUSTOMDEFINITION_IDA"), DataMember]
        public virtual Guid? ProposalCustomDefinitionIDA { get; set; }

        [Column("KONFIG_BELEG_CUSTOMDEFINITION_IDB"), DataMember]
        public virtual Guid? ProposalCustomDefinitionIDB { get; set; }

        [Column("KONFIG_BELEG_CUSTOMDEFINITION_IDC"), DataMember]
        public virtual Guid? ProposalCustomDefinitionIDC { get; set; }

        [Column("KONFIG_BELEG_CUSTOMDEFINITION_IDD"), DataMember]
        public virtual Guid? ProposalCustomDefinitionIDD { get; set; }
    }
}
