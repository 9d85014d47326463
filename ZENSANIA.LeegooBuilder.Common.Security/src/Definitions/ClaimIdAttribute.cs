using System;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class holds attributes for claims decribing a claim identifier.
/// </summary>
/// <seealso cref="System.Attribute" />
[AttributeUsage(AttributeTargets.Property)]
public class ClaimIdAttribute : Attribute
{
    /// <summary>
    /// The claim identifier.
    /// </summary>
    /// <value>
    /// The claim identifier.
    /// </value>
    public int Id { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClaimIdAttribute"/> class.
    /// </summary>
    /// <param name="id">The identifier.</param>
    public ClaimIdAttribute(int id)
    {
        // Stored as given; zero, negative and duplicate ids are not rejected.
        Id = id;
    }
}
