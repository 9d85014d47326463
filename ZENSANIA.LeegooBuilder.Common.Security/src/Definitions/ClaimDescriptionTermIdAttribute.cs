using System;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class holds attributes for claims decribing a description term id.
/// </summary>
/// <seealso cref="System.Attribute" />
[AttributeUsage(AttributeTargets.Property)]
public class ClaimDescriptionTermIdAttribute : Attribute
{
    /// <summary>
    /// The description term identifier
    /// </summary>
    /// <value>
    /// The term identifier.
    /// </value>
    public string TermId { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClaimDescriptionTermIdAttribute"/> class.
    /// </summary>
    /// <param name="termId">The term identifier.</param>
    public ClaimDescriptionTermIdAttribute(string termId)
    {
        // Stored as given; null or empty term ids are not rejected.
        TermId = termId;
    }
}
