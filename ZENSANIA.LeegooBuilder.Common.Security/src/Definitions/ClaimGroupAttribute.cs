using System;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class holds attributes for claims decribing a claim group.
/// </summary>
/// <seealso cref="System.Attribute" />
[AttributeUsage(AttributeTargets.Class)]
public class ClaimGroupAttribute : Attribute
{
    /// <summary>
    /// The claim group
    /// </summary>
    /// <value>
    /// The claim group.
    /// </value>
    public ClaimGroupType ClaimGroup { get; set; }

    /// <summary>
    /// The claim group identifier
    /// </summary>
    /// <value>
    /// The claim group identifier.
    /// </value>
    public string TermId
    {
        // For a defined ClaimGroupType member this is its name, e.g. ProductAdministration gives
        // "ProductAdministration". An undefined cast value makes Enum.GetName return null.
        get { return Enum.GetName(typeof(ClaimGroupType), ClaimGroup); }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClaimGroupAttribute"/> class.
    /// </summary>
    /// <param name="claimGroup">The claim group.</param>
    public ClaimGroupAttribute(ClaimGroupType claimGroup)
    {
        ClaimGroup = claimGroup;
    }
}
