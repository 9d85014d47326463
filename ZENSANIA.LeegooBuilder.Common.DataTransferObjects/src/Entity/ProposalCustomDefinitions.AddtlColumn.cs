using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  public partial class ProposalCustomDefinitions
  {
    /// <summary>
    /// Index 0 to 3 of the proposal's additional column slot (A to D) this definition is shown in;
    /// null when it is in none.
    /// </summary>
    [Column("ADDTLCOLUMN"), DataMember]
    public virtual int? AddtlColumn { get; set; }
  }
}
