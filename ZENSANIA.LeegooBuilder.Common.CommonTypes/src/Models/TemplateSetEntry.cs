/*
 * Record for one entry of a template set, tying it to a set by SetId and holding an optional
 * template id, position and parent id along with a language, title and remark. It has no logic
 * beyond ToString.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System;
using System.Runtime.Serialization;

/// <summary>
/// Has DataContract with DataMember on each property, so contract serialization carries these properties.
/// </summary>
[DataContract]
public class TemplateSetEntry
{
    [DataMember]
    public Guid Id { get; set; }

    [DataMember]
    public Boolean InIndex { get; set; }

    [DataMember]
    public Boolean Locking { get; set; }

    [DataMember]
    public Nullable<int> Position { get; set; }

    [DataMember]
    public Guid SetId { get; set; }

    [DataMember]
    public Nullable<Guid> TemplateId { get; set; }

    [DataMember]
    public string Language { get; set; }

    [DataMember]
    public string Title { get; set; }

    [DataMember]
    public string Remark { get; set; }

    [DataMember]
    public Nullable<Guid> ParentId { get; set; }

    public override string ToString()
    {
        // Shows the title, which may be null.
        return Title;
    }

}
