namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System;
using System.Runtime.Serialization;

/// <summary>
/// Has DataContract but no DataMember, so contract serialization carries none of these properties.
/// </summary>
[DataContract]
public class TemplateSetEntry
{
    public Guid Id { get; set; }

    public Boolean InIndex { get; set; }

    public Boolean Locking { get; set; }

    public Nullable<int> Position { get; set; }

    public Guid SetId { get; set; }

    public Nullable<Guid> TemplateId { get; set; }

    public string Language { get; set; }

    public string Title { get; set; }

    public string Remark { get; set; }

    public Nullable<Guid> ParentId { get; set; }

    /// <summary>
    /// Can return null when no title is set.
    /// </summary>
    public override string ToString()
    {
        return Title;
    }

}
