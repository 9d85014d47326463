namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using global::System;

    /// <summary>
    /// The Basic Addresses proposal status enumeration
    /// </summary>
    [IsScriptRelevant]
    public static class ProposalStatusBAEnums
    {
        /// <summary>
        /// The Basic Addresses proposal status.
        /// </summary>
        [Flags]
        [IsScriptRelevant]
        public enum StatusBA
        {
            /// <summary>
            /// Although the enum is marked Flags, Inactive and Released are not single bits.
            /// Created | Inactive is 1 | 998, which equals 999, the same as Released.
            /// HasFlag(Created) is also true for Released, because 999 is odd. Compare these values
            /// with equality, not with bit tests.
            /// </summary>
            Unused = 0,

            /// <summary>
            /// A configuration can use this status valueIndicates how long a specific proposal can be requested.
            /// </summary>
            Created = 1,

            /// <summary>
            /// Value of Inactive-StatusSystem
            /// DO NOT CHANGE THIS VALUE!!!!!!!!!!!!!!!
            /// </summary>
            Inactive = 998,

            /// <summary>
            /// Value of Release-StatusSystem
            /// DO NOT CHANGE THIS VALUE!!!!!!!!!!!!!!!
            /// </summary>
            Released = 999,

        }
    }
}
