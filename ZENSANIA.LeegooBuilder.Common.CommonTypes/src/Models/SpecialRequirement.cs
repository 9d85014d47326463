/*
 * Carries one special requirement as a data contract. Every stored property is a DataMember, so
 * contract serialization carries each of them. IsAOSelect has no attribute and no setter: it is
 * computed from AOSelect on each read, so it is not serialized.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System.Runtime.Serialization;
using Constants;

/// <summary>
/// One special requirement row, serialized with its position and metadata.
/// </summary>
[DataContract]
public class SpecialRequirement
{
    [DataMember]
    public Int32 Number { get; set; }

    [DataMember]
    public String Position { get; set; }

    [DataMember]
    public String AOSelect { get; set; }
    /// <summary>
    /// Derived from AOSelect; any non-empty value counts as selected.
    /// </summary>
    public bool IsAOSelect
    {
        get
        {
            // A null or empty string counts as not selected; a whitespace-only value such as a
            // single space still counts as selected.
            return !string.IsNullOrEmpty(this.AOSelect);
        }
    }

    [DataMember]
    public String Description { get; set; }

    [DataMember]
    public String Text { get; set; }

    [DataMember]
    public String Information1 { get; set; }

    [DataMember]
    public String Information2 { get; set; }

    [DataMember]
    public String Information3 { get; set; }

    [DataMember]
    public String Information4 { get; set; }

    [DataMember]
    public String Information5 { get; set; }

    [DataMember]
    public String Modifier { get; set; }

    [DataMember]
    public DateTime ModifyDate { get; set; }

    [DataMember]
    public SpecialRequirementType Type { get; set; }

    [DataMember]
    public String Category { get; set; }

    [DataMember]
    public Guid ComponentId { get; set; }

}
