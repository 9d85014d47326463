namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;

    ///<summary>
    ///Indicates which functions for users exist
    ///</summary>
    [Flags]
    public enum LoadLBUsersSet
    {
        /// <summary>
        /// The ProjectManager field
        /// </summary>
        Owner1 = 0x1,       
     
        /// <summary>
        /// The Distributor field
        /// </summary>
        Owner2 = 0x2,       
 
        /// <summary>
        /// The ProductManager field
        /// </summary>
        Owner3 = 0x4,

        /// <summary>
        /// Load all definde lb users
        /// </summary>
        All = Owner1 | Owner2 | Owner3,
        Owner1ID = Owner1, Owner2ID = Owner2, Owner3ID = Owner3
    }
}
