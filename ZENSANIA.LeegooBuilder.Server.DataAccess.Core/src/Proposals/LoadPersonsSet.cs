namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;

    /// <summary>
    /// Specifies which persons should be loaded.
    /// </summary>
    [Flags]
    public enum LoadPersonsSet
    {
        /// <summary>
        /// The person1ID field
        /// </summary>
        Person1 = 0x1,

        /// <summary>
        /// The person2ID field
        /// </summary>
        Person2 = 0x2,

        /// <summary>
        /// The person3ID field
        /// </summary>
        Person3 = 0x4,

        /// <summary>
        /// The person4ID field
        /// </summary>
        Person4 = 0x8,

        /// <summary>
        /// The person1SignatureID field
        /// </summary>
        PersonSignature1 = 0x10,

        /// <summary>
        /// The person2SignatureID field
        /// </summary>
        PersonSignature2 = 0x20,

        /// <summary>
        /// The RepresentativePersonID field
        /// </summary>
        RepresentativePerson = 0x40,

        /// <summary>
        /// Load all person IDs
        /// </summary>
        All = Person1 | Person2 | Person3 | Person4 | PersonSignature1 | PersonSignature2 | RepresentativePerson,
    }
}
